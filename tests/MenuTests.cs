/*
 * Checks the main menu's Aplikacija object and its options panel. This covers sound and language
 * settings, the player's name, the update popup, saved progress, store and analytics messages,
 * sounds, and moving between scenes. Most tests change something, relaunch with Play.Launch(true)
 * so that only saved prefs survive, and then check what was restored; messages the scripts print
 * are captured with Play.Output.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Looked up on each use, since each launch loads a new options panel.
    /// </summary>
    static AplicationOptionController Options { get { return Play.Get<AplicationOptionController>("Canvas/Options"); } }

    [Fact]
    public void OptionsStart()
    {
        Play.Launch();
        Assert.Equal("SoundOn", Options.soundButton.sprite.name);
        Assert.Equal("Flag_en", Options.curentlanguageImage.sprite.name);
        // Saving writes the prefs out so they outlast the relaunch that resets the scripts'
        // statics.
        PlayerPrefs.SetInt("soundOn", 0);
        PlayerPrefs.SetString("strMyLanguage", "sr");
        PlayerPrefs.Save();
        Play.Launch(true);
        Assert.Equal("SoundOff", Options.soundButton.sprite.name);
        Assert.Equal("Flag_sr", Options.curentlanguageImage.sprite.name);
    }

    [Fact]
    public void SetLanguage()
    {
        Play.Launch();
        Assert.Equal("Spring comes to the academy.", GlobalVariables.storyBook.GetCurrentLine().textLine);
        // The message receives the flag object; its name, sr, becomes the language, and the shown
        // line is reread in that language.
        Play.Send("Canvas/Options", "SetLanguage", Scenes.Find("Canvas/Options/Languages/sr"));
        Assert.Equal("Flag_sr", Options.curentlanguageImage.sprite.name);
        Assert.Equal("Proleće dolazi u akademiju.", GlobalVariables.storyBook.GetCurrentLine().textLine);
        Play.Launch(true);
        Assert.Equal("sr", GlobalVariables.strMyLanguage);
    }

    [Fact]
    public void SetSound()
    {
        Play.Launch();
        // Each SetSound call flips the setting and the button sprite, and the new value is saved.
        Play.Send("Canvas/Options", "SetSound");
        Assert.False(SoundManager.soundOn);
        Assert.Equal("SoundOff", Options.soundButton.sprite.name);
        Play.Launch(true);
        Assert.False(SoundManager.soundOn);
        Play.Send("Canvas/Options", "SetSound");
        Assert.True(SoundManager.soundOn);
        Assert.Equal("SoundOn", Options.soundButton.sprite.name);
    }

    [Fact]
    public void SetName()
    {
        Play.Launch();
        Play.Get<Text>("Canvas/Options/Name").text = "Mika";
        // SetName takes the name from the Text on the object it is sent to.
        Play.Send("Canvas/Options", "SetName", Scenes.Find("Canvas/Options/Name"));
        Play.Launch(true);
        Assert.Equal("Mika", GlobalVariables.strMyName);
    }

    [Fact]
    public void MainMenu()
    {
        Play.Launch();
        Assert.Equal(2, GlobalVariables.storyBook.numberOfStoryChapter);
        Assert.False(Scenes.Find("Canvas/PopUp").activeSelf);
        // The update popup shows on the launch after the flag is saved and is gone on the next
        // launch, so the flag is acted on once; the saved scene index is restored as well.
        PlayerPrefs.SetInt("ShowPopUpUpdate", 1);
        PlayerPrefs.SetInt("currentScene", 1);
        PlayerPrefs.Save();
        Play.Launch(true);
        Assert.True(Scenes.Find("Canvas/PopUp").activeSelf);
        Assert.Equal(1, GlobalVariables.storyBook.GetCurrentSceneIndex());
        Play.Launch(true);
        Assert.False(Scenes.Find("Canvas/PopUp").activeSelf);
    }

    [Fact]
    public void Links()
    {
        Play.Launch();
        Assert.Contains("OpenURL: market://details?id=com.example.story", Play.Output(() => Play.Send("Aplikacija", "Rate")));
        Assert.Contains("OpenURL: market://search?q=pub:ExamplePublisher", Play.Output(() => Play.Send("Aplikacija", "MoreGames")));
        Assert.Contains("OpenURL: https://www.facebook.com/ExamplePublisherPage/", Play.Output(() => Play.Send("Aplikacija", "LikeUsOnFacebook")));
    }

    [Fact]
    public void Progress()
    {
        Play.Launch();
        GlobalVariables.storyBook.SetCurrentChapter(1);
        GlobalVariables.storyBook.SetCurrentAnswerIndex(1);
        // SaveProgress stores chapter 1 and answer 1; the story item and line set afterwards are
        // not saved by a pause with false, so the relaunch reads 1, 0, 0, 1, 0.
        Play.Send("Aplikacija", "SaveProgress");
        GlobalVariables.storyBook.SetCurrentStoryItem(2);
        GlobalVariables.storyBook.SetCurrentLine(3);
        Host.ApplicationPause(false);
        Play.Launch(true);
        Assert.Equal(new[] { 1, 0, 0, 1, 0 }, Place());

        GlobalVariables.storyBook.SetCurrentStoryItem(2);
        GlobalVariables.storyBook.SetCurrentLine(3);
        Host.ApplicationPause(true);
        Play.Launch(true);
        Assert.Equal(new[] { 1, 0, 2, 1, 3 }, Place());
    }

    /// <summary>
    /// The order is chapter, scene, story item, answer, line.
    /// </summary>
    static int[] Place()
    {
        StoryBook b = GlobalVariables.storyBook;
        return new[] { b.GetCurrentChapterIndex(), b.GetCurrentSceneIndex(), b.GetCurrentStoryItemIndex(), b.GetCurrentAnswerIndex(), b.GetCurrentLineIndex() };
    }

    [Fact]
    public void PublisherServices()
    {
        Play.Launch();
        string output = Play.Output(() =>
        {
            // Each message prints its outcome: no video, unpaid unlocks, nothing to restore, and
            // the analytics event name.
            foreach (string method in new[] { "PlayVideo", "UnlockAll", "RemoveAds", "Restore" }) Play.Send("Aplikacija", method);
            Play.Send("Aplikacija", "FlurryEvent", "Options");
            Play.Send("Aplikacija", "FlurryEventFromEndMenu", "EndChapter");
        });
        Assert.Contains("no ad or video", output);
        Assert.Contains("UnlockAll not paid", output);
        Assert.Contains("RemoveAds not paid", output);
        Assert.Contains("no purchase to restore", output);
        Assert.Contains("analytics event Options" + Environment.NewLine, output);
        // The end-menu event is sent with a 1 appended to the given name.
        Assert.Contains("analytics event EndChapter1" + Environment.NewLine, output);
    }

    [Fact]
    public void Sounds()
    {
        Play.Launch();
        string output = Play.Output(() =>
        {
            foreach (string method in new[] { "SoundClick", "SoundChoiceser", "SoundNext" }) Play.Send("Aplikacija", method);
        });
        // Each sound method prints exactly one line, in the order the methods were called.
        Assert.Equal(new[] { "Play sound: ClickInterface", "Play sound: ClickChoiceser", "Play sound: ClickNext" },
            output.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));

        Play.Load("UnityChan");
        Assert.Contains("Play sound: ClickNext", Play.Output(() => Play.Send("Canvas", "SoundOn", "ClickNext")));
        // After SoundOff, the same message prints nothing.
        SoundManager.SoundOff();
        Assert.Equal("", Play.Output(() => Play.Send("Canvas", "SoundOn", "ClickNext")));
    }

    [Fact]
    public void ScenesAndPanels()
    {
        Play.Launch();
        Aplikacija first = Aplikacija.Instance;
        Assert.Same(Play.Get<Aplikacija>("Aplikacija"), first);
        // The panel's pivot is set to 0.5 across and 0.4 up.
        Play.Send("Aplikacija", "SetPivotPanel", Scenes.Find("Canvas/MainMenu"));
        Assert.Equal(new Vector2(0.5f, 0.4f), Play.Get<RectTransform>("Canvas/MainMenu").pivot);

        Play.Send("Aplikacija", "GoToEditor");
        Assert.Equal("EditorCharacter", SceneManager.GetActiveScene().name);
        // Each loaded scene brings its own Aplikacija, and Instance moves to the new one.
        Play.Load("EndMenu");
        Assert.Same(Play.Get<Aplikacija>("Aplikacija"), Aplikacija.Instance);
        Assert.NotSame(first, Aplikacija.Instance);
        Play.Send("Aplikacija", "GoToStart");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
