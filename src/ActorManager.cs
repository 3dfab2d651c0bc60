using UnityEngine;

/// <summary>
/// Actori scene price: prikazuje actora trenutne linije.
/// </summary>
public class ActorManager : MonoBehaviour
{
    /// <summary>
    /// Prikazuje ili sakriva "Actors/Actor_&lt;actor trenutne linije&gt;"; bez takvog actora (npr. "Empty") nista.
    /// </summary>
    public void ShowCurrentActor(bool show)
    {
        Line line = GlobalVariables.storyBook.GetCurrentLine();
        if (line == null)
        {
            return;
        }
        Transform actor = GameObject.Find("Actors").transform.Find("Actor_" + line.actor);
        if (actor != null)
        {
            actor.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// Kada je animacija Choiceser-a gotova (isChoserAnima 0), actor se ponovo prikazuje.
    /// </summary>
    public void CheckFinishChoiceser()
    {
        if (GlobalVariables.isChoserAnima == 0)
        {
            ShowCurrentActor(true);
        }
    }
}
