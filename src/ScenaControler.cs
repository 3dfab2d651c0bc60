using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Prelazi izmedju scena posle animacija.
/// </summary>
public class ScenaControler : MonoBehaviour
{
    public void GoToEditorCharacterAfterAnim()
    {
        SceneManager.LoadScene("EditorCharacter");
    }

    public void GoToEndMenuAfterAnim()
    {
        SceneManager.LoadScene("EndMenu");
    }

    public void GoToHomeAfterAnim()
    {
        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// Knjiga prelazi na sledecu scenu chaptera (posle poslednje na prvu scenu sledeceg chaptera) i scena price
    /// se ponovo ucitava.
    /// </summary>
    public void GoToNextSceneAfterAnima()
    {
        StoryBook book = GlobalVariables.storyBook;
        int scene = book.GetCurrentSceneIndex() + 1;
        if (scene >= book.listChapter[book.GetCurrentChapterIndex()].listStoryScene.Count)
        {
            book.SetCurrentChapter(book.GetCurrentChapterIndex() + 1);
            scene = 0;
        }
        book.SetCurrentScene(scene);
        book.SetCurrentStoryItem(0);
        book.SetCurrentLine(0);
        book.SetCurrentAnswerIndex(-1);
        SceneManager.LoadScene("UnityChan");
    }
}
