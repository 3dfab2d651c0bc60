using UnityEngine;

/// <summary>
/// Otvara menije editora animacijom.
/// </summary>
public class MenuManager : MonoBehaviour
{
    public void PlayOpenAnimation(Animator anim)
    {
        anim.gameObject.SetActive(true);
        anim.SetTrigger("Open");
    }
}
