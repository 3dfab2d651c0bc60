using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// TextBox scene price: ispisuje linije knjige jednu po jednu u svoj Text.
/// </summary>
public class TextBox : MonoBehaviour
{
    public Text textLine;

    /// <summary>
    /// Ispisuje trenutnu liniju i pomera mesto za jednu liniju. Posle linija story itema prelazi na sledeci item;
    /// na kraju scene (ili na TheEnd) ne ispisuje nista, vec postavlja isNextScene: 2 posle poslednje scene, inace 1.
    /// </summary>
    public void Next()
    {
        StoryBook book = GlobalVariables.storyBook;
        List<Line> lines = book.GetCurrentLines();
        if (book.GetCurrentLineIndex() >= lines.Count)
        {
            book.SetCurrentStoryItem(book.GetCurrentStoryItemIndex() + 1);
            book.SetCurrentLine(0);
            book.SetCurrentAnswerIndex(-1);
        }

        StoryItem item = book.GetCurrentStoryItem();
        if (item == null || item.type == GlobalEnum.StoryItemType.TheEnd)
        {
            GlobalVariables.isNextScene = book.GetCurrentStoryScene().isLast ? 2 : 1;
            return;
        }

        textLine.text = book.GetCurrentLine().textLine;
        book.SetCurrentLine(book.GetCurrentLineIndex() + 1);
    }

    public void SetPosition(Transform t)
    {
        transform.position = t.position;
    }

    /// <summary>
    /// Actor je izasao i TextBox je zavrsio skaliranje: prica ide dalje.
    /// </summary>
    public void AnimScaleFinish()
    {
        Next();
    }
}
