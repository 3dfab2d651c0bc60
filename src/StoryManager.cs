using UnityEngine;

/// <summary>
/// Vodi pricu u sceni: TextBox i potvrda odgovora na Choices.
/// </summary>
public class StoryManager : MonoBehaviour
{
    public TextBox _textBox;

    /// <summary>
    /// Sa 0 prethodni odgovor nije potvrdjen i odmah se ispisuje sledeca linija; inace knjiga pamti izabrani
    /// odgovor i ispisuje se prva linija njegovog Response-a.
    /// </summary>
    public void AnswerAnimation(int i)
    {
        if (i != 0)
        {
            Choices choices = (Choices)GlobalVariables.storyBook.GetCurrentStoryItem();
            GlobalVariables.storyBook.SetCurrentAnswerIndex(choices.GetAnswerIndex());
        }
        _textBox.Next();
    }
}
