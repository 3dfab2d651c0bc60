/*
 * Checks the story book that Play.Launch loads. It covers how action strings split into a function
 * and parameters, how a choice tracks and restores its selected answer, and what the book file
 * yields for chapters, scenes, actors, looks and story items. Each test starts with Play.Launch so
 * the book and saved prefs are fresh, and it reaches the book through the global at every use.
 */
using System.Linq;
using Xunit;

public class BookTests
{
    /// <summary>
    /// Read through the global on each access, because every Launch builds a new book and a stored
    /// reference would still point at the old one.
    /// </summary>
    static StoryBook Book { get { return GlobalVariables.storyBook; } }

    [Fact]
    public void ActionStoryAndChoices()
    {
        Play.Launch();
        // The first underscore-separated part becomes the function and the rest become the
        // parameters, so Move_Me_Left gives Move with Me and Left.
        ActionStory move = new ActionStory("Move_Me_Left");
        Assert.Equal("Move", move.function);
        Assert.Equal(new[] { "Me", "Left" }, move.listParameter);
        ActionStory bare = null;
        // With no parameters the constructor prints an error but still sets the function, while
        // the empty string prints only its own error.
        Assert.Contains("Error: Action bez parametara: Wave", Play.Output(() => bare = new ActionStory("Wave")));
        Assert.Equal("Wave", bare.function);
        Assert.Contains("Error: Action prazana string.", Play.Output(() => new ActionStory(string.Empty)));

        // Item 2 of the first scene is the choice, as the item types checked in BookFile show.
        Book.SetCurrentStoryItem(2);
        Choices choices = (Choices)Book.GetCurrentStoryItem();
        Assert.Equal("What do I answer?", choices.GetQuestion().textLine);
        Assert.Null(choices.GetAnswerSelected());
        Assert.Equal(-1, choices.GetAnswerIndex());
        // Setting answer 1 selects the response whose index matches that answer.
        choices.SetAnswer(1);
        Assert.Equal(1, choices.GetAnswerIndex());
        Assert.Equal(1, choices.GetResponse().index);

        // A saved answer is restored on a choice read anew.
        Book.ClearAllStoryItems();
        // Clearing drops the built items, so the next read builds the choice again and applies the
        // stored answer index 0 to it.
        Book.SetCurrentAnswerIndex(0);
        Choices again = (Choices)Book.GetCurrentStoryItem();
        Assert.Same(again.listAnswers[0], again.GetAnswerSelected());
        Assert.Equal("Great, let's go.", again.GetResponse().listLines[0].textLine);
    }

    [Fact]
    public void BookFile()
    {
        Play.Launch();
        // Chapter 0 holds scene_1 and scene_9, and chapter 1 holds scene_10 and scene_11; only the
        // final scene is marked last.
        Assert.Equal(new[] { "scene_1", "scene_9", "scene_10", "scene_11" },
            Book.listChapter.SelectMany(c => c.listStoryScene).Select(s => s.nameScene));
        Assert.Equal(new[] { false, false, false, true }, Book.listChapter.SelectMany(c => c.listStoryScene).Select(s => s.isLast));
        Assert.Equal("Poslednji dan", Book.listChapter[1].dicNameLanguages["sr"]);
        Assert.Equal(new[] { "Joy", "JoyEyes" }, Book.dicActorsData["Hiroki"].dicEmoParameter["Joy"]);
        Assert.Equal("HairSide01", Book.GetHairType("1").side);
        Assert.Equal("vivid", Book.GetHairColor("1").shader);
        Assert.Equal(new UnityEngine.Color(189 / 255f, 115 / 255f, 75 / 255f), Book.GetEyeColor("0").col);
        Assert.Equal(new[] { "School", "Casual", "Crimson", "Lavander", "Turquoise", "Hazel" }, Book.dicClothesType.Values.Select(c => c.name));
        Assert.Equal("hair_front_02_hairclips", Book.GetHairAccessories("1").name);

        var items = Book.GetCurrentStoryScene().listStoryItems;
        Assert.Equal(new[] { GlobalEnum.StoryItemType.Narator, GlobalEnum.StoryItemType.StoryLine, GlobalEnum.StoryItemType.Choices, GlobalEnum.StoryItemType.StoryLine },
            items.Select(i => i.type));
        Line line = ((StoryLine)items[1]).listLines[0];
        Assert.Equal(new object[] { "Me", GlobalEnum.ActorEmotion.Smile, "Good morning, Hiroki!" }, new object[] { line.actor, line.emotion, line.textLine });
        Assert.Equal(new[] { "Move", "Sound" }, line.actions.Select(a => a.function));
        Choices choices = (Choices)items[2];
        Assert.Equal(new[] { "Of course!", "Not at all..." }, choices.listAnswers.Select(a => a.textAnswer));
        Assert.Equal(new[] { 0, 1 }, choices.listAnswers.Select(a => a.idResponse));
        Assert.Equal("Joy", choices.listAnswers[0].actions[0].listParameter[0]);
        Assert.Equal("Then we study together.", choices.listResponses[1].listLines[0].textLine);

        Book.SetCurrentChapter(1);
        Book.SetCurrentScene(1);
        Assert.Equal(GlobalEnum.StoryItemType.TheEnd, Book.GetCurrentStoryScene().listStoryItems.Last().type);
    }
}
