/*
 * xUnit tests that drive the UnityChan story scene through its animation-event handlers. Each test
 * uses StoryAt to place the global story book at a story item and line, loads the scene, and sends
 * handler names as messages to scene objects. It then checks the talk box text, which objects are
 * active, their positions, the book's indices and the active scene name. GlobalVariables holds the
 * book and the isNextScene and actorToShow flags, which outlive a scene load, so a test sets them
 * before it sends the message that reads them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StorySceneTests
{
    /// <summary>
    /// The text the talk box is displaying at the moment of the call.
    /// </summary>
    static string Shown { get { return Play.Get<Text>("Canvas/Panel/Talk/TextBox").text; } }
    static StoryBook Book { get { return GlobalVariables.storyBook; } }

    // The story scene at chapter 0, scene 0, story item `item`.
    static void StoryAt(int item, int line = 0)
    {
        // Item and line are set after the launch and before the load, so the scene opens at that
        // position.
        Play.Launch();
        Book.SetCurrentStoryItem(item);
        Book.SetCurrentLine(line);
        Play.Load("UnityChan");
    }

    [Fact]
    public void AnimationEventControllerStart()
    {
        StoryAt(0);
        // Each of these four objects carries its own AnimationEventController, and each must
        // reference the same managers on Aplikacija and Canvas.
        foreach (string path in new[] { "Canvas", "Actors/Actor_Me", "Actors/Actor_Hiroki", "Actors/Choiceser" })
        {
            AnimationEventController events = Play.Get<AnimationEventController>(path);
            Assert.Same(Play.Get<StoryManager>("Aplikacija"), Field(events, "_storyManager"));
            Assert.Same(Play.Get<ActorManager>("Aplikacija"), Field(events, "_actorManager"));
            Assert.Same(Play.Get<ScenaControler>("Canvas"), Field(events, "_scenaControler"));
        }
    }

    static object Field(object o, string name)
    {
        // Reads a private instance field; a misspelled name makes GetField return null and
        // GetValue throw.
        return o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);
    }

    [Fact]
    public void GoToNextScene()
    {
        StoryAt(0);
        // Each pair maps an isNextScene value to the scene it leads to: 3 to EditorCharacter, 2 to
        // EndMenu, 0 to MainMenu and 1 back to UnityChan.
        foreach (var step in new[] { (3, "EditorCharacter"), (2, "EndMenu"), (0, "MainMenu"), (1, "UnityChan") })
        {
            // The previous step left another scene active, so UnityChan is reloaded before each
            // send.
            Play.Load("UnityChan");
            GlobalVariables.isNextScene = step.Item1;
            Play.Send("Canvas", "GoToNextScene");
            Assert.Equal(step.Item2, SceneManager.GetActiveScene().name);
        }
        // StoryAt started the book at scene 0; after the sequence the index is 1.
        Assert.Equal(1, Book.GetCurrentSceneIndex());
    }

    [Fact]
    public void ActorExits()
    {
        StoryAt(0);
        // The left-to-right finish moves the text box off to x = -200.
        Play.Send("Actors/Actor_Me", "ActorFinishLeftToRigh");
        Assert.Equal(new Vector3(-200f, 0f, 0f), Scenes.Find("Canvas/Panel/Talk/TextBox").transform.position);
        Play.Send("Actors/Choiceser", "ActorFinishRightToLeft");
        Play.Send("Actors/Actor_Me", "ActorFinishRightToLeft");
        // After these two exits the box is still empty; only Hiroki's exit below shows the item's
        // first line.
        Assert.Equal("", Shown);
        Play.Send("Actors/Actor_Hiroki", "ActorFinishRightToLeft");
        Assert.Equal("Spring comes to the academy.", Shown);
    }

    [Fact]
    public void ChoiceEvents()
    {
        // The chooser's animation hides the speaker; its end shows the speaker again once the flag is 0.
        StoryAt(1, 1);
        Play.Send("Canvas", "SetActiveCurrentActor", 0);
        Play.Send("Canvas", "ChoiserAnima", 1);
        Play.Send("Canvas", "ChoiceserFinish");
        Assert.False(Scenes.Find("Actors/Actor_Hiroki").activeSelf);
        Play.Send("Canvas", "ChoiserAnima", 0);
        Play.Send("Canvas", "ChoiceserFinish");
        Assert.True(Scenes.Find("Actors/Actor_Hiroki").activeSelf);

        StoryAt(2, 1);
        ((Choices)Book.GetCurrentStoryItem()).SetAnswer(1);
        Play.Send("Canvas", "AnswerShow", 1);
        Assert.Equal("Then we study together.", Shown);
        Assert.Equal(1, Book.GetCurrentAnswerIndex());

        // With 0 the answer is not confirmed: the next line comes at once.
        StoryAt(1);
        Play.Send("Canvas", "AnswerShow", 0);
        Assert.Equal("Good morning, Hiroki!", Shown);
    }

    [Fact]
    public void SetActiveCurrentActor()
    {
        StoryAt(1, 1);
        Play.Send("Canvas", "SetActiveCurrentActor", 0);
        Assert.False(Scenes.Find("Actors/Actor_Hiroki").activeSelf);
        Play.Send("Canvas", "SetActiveCurrentActor", 1);
        Assert.True(Scenes.Find("Actors/Actor_Hiroki").activeSelf);
    }

    [Fact]
    public void KissAnimationFinish()
    {
        StoryAt(1);
        Play.Send("Canvas", "KissAnimationFinish");
        Play.Send("Canvas", "KissAnimationFinish");
        Assert.Equal("Morning. Ready for the test?", Shown);
        Assert.Equal(2, Book.GetCurrentLineIndex());
    }

    [Fact]
    public void CameraOutActor()
    {
        StoryAt(0);
        CanvasGroup actorText = Play.Get<CanvasGroup>("Canvas/Panel/Talk/Actor_Text");
        // The caption starts hidden and inert so the asserts below show that CameraOutActor
        // restores it.
        actorText.alpha = 0;
        actorText.interactable = false;
        // Names the actor to bring to the origin while the current one moves up 50.
        GlobalVariables.actorToShow = "Actor_Hiroki";
        Play.Send("Actors/Actor_Me", "CameraOutActor");
        Assert.Equal(new Vector3(0f, 50f, 0f), Scenes.Find("Actors/Actor_Me").transform.localPosition);
        Assert.Equal(Vector3.zero, Scenes.Find("Actors/Actor_Hiroki").transform.localPosition);
        Assert.Equal(actorText.transform.position, Scenes.Find("Canvas/Panel/Talk/TextBox").transform.position);
        Assert.Equal(1, actorText.alpha);
        Assert.True(actorText.interactable && actorText.blocksRaycasts);
    }

    [Fact]
    public void PrologFinished()
    {
        StoryAt(0);
        // Ends the prologue: its background and the chapter name are hidden and the first line
        // appears.
        Play.Send("Canvas", "PrologFinished");
        Assert.False(Scenes.Find("Canvas/Panel/Talk/BackgroundProlog").activeSelf);
        Assert.False(Scenes.Find("Canvas/Panel/Talk/ChapterName").activeSelf);
        Assert.Equal("Spring comes to the academy.", Shown);
    }

    [Fact]
    public void StoryPlace_AcrossItemsAnswersAndScenesToTheEnd()
    {
        StoryAt(0);
        string[] lines = { "Spring comes to the academy.", "Good morning, Hiroki!", "Morning. Ready for the test?", "What do I answer?" };
        foreach (string line in lines)
        {
            // Each Next shows one line and moves on, crossing from item to item.
            Play.Send("Canvas/Panel/Talk/TextBox", "Next");
            Assert.Equal(line, Shown);
        }
        ((Choices)Book.GetCurrentStoryItem()).SetAnswer(0);
        Play.Send("Canvas", "AnswerShow", 1);
        Assert.Equal("Great, let's go.", Shown);
        Play.Send("Canvas/Panel/Talk/TextBox", "Next");
        Assert.Equal("Let's go!", Shown);
        // Once the answer's lines are done, the answer index returns to -1.
        Assert.Equal(-1, Book.GetCurrentAnswerIndex());

        // The end of a scene: the next scene, then the next chapter, then the end menu after the last scene.
        foreach (string first in new[] { "Evening falls.", "A year has passed.", "We made it." })
        {
            Play.Send("Canvas/Panel/Talk/TextBox", "Next");
            // At a scene's last line, Next raises isNextScene to 1 instead of showing text.
            Assert.Equal(1, GlobalVariables.isNextScene);
            Play.Send("Canvas", "GoToNextScene");
            // One frame passes so the reloaded scene is ready before the next Next.
            Play.Frames(1);
            Play.Send("Canvas/Panel/Talk/TextBox", "Next");
            Assert.Equal(first, Shown);
        }
        Play.Send("Canvas/Panel/Talk/TextBox", "Next");
        Assert.Equal("We made it.", Shown);
        // After the last scene, Next leaves the last line in place and sets the flag to 2, which
        // leads to EndMenu.
        Assert.Equal(2, GlobalVariables.isNextScene);
        Play.Send("Canvas", "GoToNextScene");
        Assert.Equal("EndMenu", SceneManager.GetActiveScene().name);
    }
}
