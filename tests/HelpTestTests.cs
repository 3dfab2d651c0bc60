/*
 * Exercises the HelpTest tools used while testing the game. These tools clear saved prefs, save a
 * screenshot, add the scroll script to sliders and scrollbars, find faulty renderers and spring
 * managers in a rig, jump to a chapter, scene or story item from the test menu panels, and build
 * action markup for the clipboard. Tests that touch saved state start with Play.Launch, and
 * Launch(true) reopens the app with what was saved to show what persisted.
 */
using System.IO;
using System.Linq;
using UnityChan;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HelpTestTests
{
    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    [Fact]
    public void ResetPlayerPrefs()
    {
        Play.Launch();
        GlobalVariables.SetMyName("Mika");
        // Resetting removes the saved keys, so the relaunch finds an empty name.
        HelpTest.ResetPlayerPrefs();
        Assert.False(PlayerPrefs.HasKey("strMyName"));
        Play.Launch(true);
        Assert.Equal("", GlobalVariables.strMyName);
        Assert.Contains("!!!Unlock All!!!", Play.Output(HelpTest.UnlockAll));
        Assert.Contains("!!! DailyRewardsAll !!!", Play.Output(HelpTest.DailyRewardAllFinished));
    }

    [Fact]
    public void SaveScreenShoot()
    {
        string output = Play.Output(HelpTest.SaveScreenShoot);
        // The printed path begins at the app's data folder, and any text before it is cut away.
        string path = output.Substring(output.IndexOf(Application.dataPath)).Trim();
        Assert.StartsWith(Application.dataPath + "/DataSave/scr_", path);
        // The first four bytes match the PNG signature, so the file holds a PNG image.
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(path).Take(4));
    }

    [Fact]
    public void RigAndGuiChecks()
    {
        Play.Launch();
        GameObject root = new GameObject("Root");
        root.AddComponent<Button>();
        GameObject slider = Child(root, "Slider");
        slider.AddComponent<Slider>();
        Child(slider, "Bar").AddComponent<Scrollbar>();
        Child(root, "Label").AddComponent<Text>();
        // Only the objects carrying a Slider or Scrollbar get the script, including the nested
        // one; the Button and the Text do not.
        HelpTest.AddScirptToGuiELements(root);
        Assert.Equal(new[] { false, true, true, false }, new[] { root, slider, Scenes.Find("Root/Slider/Bar"), Scenes.Find("Root/Label") }
            .Select(g => g.GetComponent<ScrollBarDisableRotOfModel>() != null));

        GameObject rig = new GameObject("Rig");
        GameObject leg = Child(rig, "Leg");
        leg.AddComponent<SkinnedMeshRenderer>();
        leg.AddComponent<SpringManager>().actorPosition = rig.transform;
        // With one renderer and its manager's actor position set, neither check finds anything, so
        // both return null.
        Assert.Null(HelpTest.CheckInfinityError(rig));
        Assert.Null(HelpTest.CheckSpringManager(rig));
        GameObject foot = Child(leg, "Foot");
        foot.AddComponent<SkinnedMeshRenderer>().bounds.center.x = float.NaN;
        foot.AddComponent<SpringManager>();
        // Both checks return Foot, which has NaN in its bounds centre and a manager whose actor
        // position is unset.
        Assert.Same(foot, HelpTest.CheckInfinityError(rig));
        Assert.Same(foot, HelpTest.CheckSpringManager(rig));

        SpringBone bust = Child(foot, "Bust").AddComponent<SpringBone>();
        bust.stiffnessForce = 0.5f;
        // The bone below the rig has its stiffness negated, so 0.5 becomes -0.5.
        HelpTest.ChangeStiffnessForce(rig.transform);
        Assert.Equal(-0.5f, bust.stiffnessForce);
    }

    [Fact]
    public void Jumps()
    {
        Play.Launch();
        HelpTest help = Play.Get<HelpTest>("Aplikacija");
        // The button object's name, 1, is the scene; with the panel on chapter index 1 at launch
        // this sets chapter 1, scene 1, and the relaunch shows it was saved.
        help.SetNextSceneParam(Scenes.Find("Canvas/MainMenu/TestCoshka/1"));
        Assert.Equal(new[] { 1, 1 }, new[] { GlobalVariables.storyBook.GetCurrentChapterIndex(), GlobalVariables.storyBook.GetCurrentSceneIndex() });
        Play.Launch(true);
        Assert.Equal(new[] { 1, 1 }, new[] { GlobalVariables.storyBook.GetCurrentChapterIndex(), GlobalVariables.storyBook.GetCurrentSceneIndex() });

        help = Play.Get<HelpTest>("Aplikacija");
        // SetNextSceneIndex moves to scene 1 of chapter 0, resets the line to 0 and saves the
        // chapter.
        GlobalVariables.storyBook.SetCurrentLine(2);
        help.SetNextSceneIndex(1);
        Assert.Equal(new[] { 0, 1, 0 }, new[] { GlobalVariables.storyBook.GetCurrentChapterIndex(), GlobalVariables.storyBook.GetCurrentSceneIndex(), GlobalVariables.storyBook.GetCurrentLineIndex() });
        Assert.Equal(0, PlayerPrefs.GetInt("currentChapter"));
        // The story item index is read from the object's name, here 2, and saved as well.
        help.SetNextStoryItemIndex(new GameObject("2"));
        Assert.Equal(2, GlobalVariables.storyBook.GetCurrentStoryItemIndex());
        Assert.Equal(2, PlayerPrefs.GetInt("currentStoryItem"));
    }

    static string[] Shown(string panel)
    {
        return Scenes.Find(panel).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name + ":" + t.GetChild(0).GetComponent<Text>().text).ToArray();
    }

    [Fact]
    public void TestChapterPanel()
    {
        Play.Launch();
        // The panel opens on chapter index 1, listing scene_10 and scene_11 by their numbers;
        // SetChapNum switches it to chapter index 0.
        Assert.Equal("Chapter 2", Play.Get<Text>("Canvas/MainMenu/TestChapter/Text").text);
        Assert.Equal(new[] { "0:10", "1:11" }, Shown("Canvas/MainMenu/TestCoshka"));
        Play.Send("Aplikacija", "SetChapNum");
        Assert.Equal("Chapter 1", Play.Get<Text>("Canvas/MainMenu/TestChapter/Text").text);
        Assert.Equal(new[] { "0:1", "1:9" }, Shown("Canvas/MainMenu/TestCoshka"));

        // scene_9 has story items to pick: its button shows five of them and stays in the menu.
        string output = Play.Output(() => Play.Get<Button>("Canvas/MainMenu/TestCoshka/1").onClick.Invoke());
        Assert.Equal("Play sound: ClickChoiceser", output.Trim());
        Assert.Equal(5, Shown("Canvas/MainMenu/TestCoshkaItems").Length);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // The scene_1 button instead plays the interface sound and loads UnityChan at scene index
        // 0.
        Assert.Contains("Play sound: ClickInterface", Play.Output(() => Play.Get<Button>("Canvas/MainMenu/TestCoshka/0").onClick.Invoke()));
        Assert.Equal("UnityChan", SceneManager.GetActiveScene().name);
        Assert.Equal(0, GlobalVariables.storyBook.GetCurrentSceneIndex());
    }

    [Fact]
    public void CheckTestOnBtn()
    {
        Play.Launch();
        GlobalVariables.SetMyName("QaPlayer");
        // The TestON button is shown for the name QaPlayer and hidden for the other name tried.
        HelpTest.CheckTestOnBtn();
        Assert.True(Scenes.Find("Canvas/MainMenu/TestON").activeSelf);
        GlobalVariables.SetMyName("Mika");
        HelpTest.CheckTestOnBtn();
        Assert.False(Scenes.Find("Canvas/MainMenu/TestON").activeSelf);
    }

    [Fact]
    public void ActionToClipBoard()
    {
        // Each action is written as function_parameter, with pairs joined by #, inside an action
        // attribute; the Empty variant wraps this in a line tag for the Empty actor with the
        // Neutral emotion.
        HelpTest.ActionToClipBoard("Move", "2");
        Assert.Equal(" action=\"Move_2\"", ClipboardHelper.clipBoard);
        HelpTest.ActionToClipBoard("Move", "2", "Sound", "Bell");
        Assert.Equal(" action=\"Move_2#Sound_Bell\"", ClipboardHelper.clipBoard);
        HelpTest.ActionToClipBoardEmpty("Move", "2");
        Assert.Equal("<line actor=\"Empty\" emotion=\"Neutral\" action=\"Move_2\"></line>", ClipboardHelper.clipBoard);
        HelpTest.ActionToClipBoardEmpty("Move", "2", "Sound", "Bell");
        Assert.Equal("<line actor=\"Empty\" emotion=\"Neutral\" action=\"Move_2#Sound_Bell\"></line>", ClipboardHelper.clipBoard);
    }
}
