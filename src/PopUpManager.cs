using UnityEngine;

/// <summary>
/// PopUp u glavnom meniju, sakriven dok ne zatreba.
/// </summary>
public class PopUpManager : MonoBehaviour
{
    public void ShowUpdate()
    {
        gameObject.SetActive(true);
    }
}
