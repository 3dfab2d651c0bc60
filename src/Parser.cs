/*
 * Loads the TextAsset "Book" from Resources and parses it as XML. ReadXMLBook fills
 * GlobalVariables.storyBook, which must already exist, with actor emotions, avatar options,
 * chapters and scenes. ReadStoryItems loads and parses the whole book again on every call, then
 * fills one scene's items in the current language, using helpers that build lines, choices and
 * actions.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Cita knjigu price iz Resources/Book.xml u GlobalVariables.storyBook.
/// </summary>
public class Parser
{
    private static XmlElement LoadBook()
    {
        XmlDocument xml = new XmlDocument();
        // Resources.Load returns null for a missing asset, and LoadXml throws XmlException on
        // malformed text.
        xml.LoadXml(Resources.Load<TextAsset>("Book").text);
        return xml.DocumentElement;
    }

    /// <summary>
    /// Chapteri i njihove scene, emocije actora i liste za avatar, redom kao u knjizi.
    /// Story itemi scene se citaju tek kada zatrebaju (ReadStoryItems).
    /// </summary>
    public static void ReadXMLBook()
    {
        StoryBook book = GlobalVariables.storyBook;
        XmlElement root = LoadBook();

        foreach (XmlElement actor in root.SelectNodes("actors/actor"))
        {
            ActorData actorData = new ActorData();
            foreach (XmlElement emotion in actor.SelectNodes("emotion"))
            {
                // The layers attribute is split on '#', so "Smile#JoyEyes" gives ["Smile",
                // "JoyEyes"]. A duplicate emotion name makes Add throw ArgumentException.
                actorData.dicEmoParameter.Add(emotion.GetAttribute("name"), new List<string>(emotion.GetAttribute("layers").Split('#')));
            }
            // Actor names, and the ids in the lists below, must be unique, or Add throws.
            book.dicActorsData.Add(actor.GetAttribute("name"), actorData);
        }
        foreach (XmlElement e in root.SelectNodes("hairTypes/hair"))
        {
            book.dicHairType.Add(e.GetAttribute("id"), new HairType(e.GetAttribute("id"), e.GetAttribute("back"), e.GetAttribute("front"), e.GetAttribute("side")));
        }
        foreach (XmlElement e in root.SelectNodes("hairColors/color"))
        {
            book.dicColorHair.Add(e.GetAttribute("id"), ReadColor(e));
        }
        foreach (XmlElement e in root.SelectNodes("eyeColors/color"))
        {
            book.dicColorEye.Add(e.GetAttribute("id"), ReadColor(e));
        }
        foreach (XmlElement e in root.SelectNodes("clothes/outfit"))
        {
            book.dicClothesType.Add(e.GetAttribute("id"), new ClothesType(e.GetAttribute("id"), e.GetAttribute("name")));
        }
        foreach (XmlElement e in root.SelectNodes("accessories/accessory"))
        {
            book.dicHairAccessories.Add(e.GetAttribute("id"), new HairAccessories(e.GetAttribute("id"), e.GetAttribute("name")));
        }

        // Chapters and scenes keep their XML order. ReadStoryItems finds a scene by these same
        // positions, so the indices match.
        foreach (XmlElement c in root.SelectNodes("chapter"))
        {
            StoryChapter chapter = new StoryChapter();
            chapter.name = c.GetAttribute("name");
            chapter.linkios = c.GetAttribute("linkios");
            chapter.linkgp = c.GetAttribute("linkgp");
            foreach (XmlElement title in c.SelectNodes("title"))
            {
                chapter.dicNameLanguages.Add(title.GetAttribute("lang"), title.InnerText);
            }
            foreach (XmlElement s in c.SelectNodes("scene"))
            {
                StoryScene scene = new StoryScene();
                scene.nameChapter = chapter.name;
                scene.nameScene = s.GetAttribute("name");
                // Only the exact text "true" sets the flag, so "True" or a missing attribute gives
                // false.
                scene.isReal = s.GetAttribute("isReal") == "true";
                scene.isLast = s.GetAttribute("isLast") == "true";
                chapter.listStoryScene.Add(scene);
            }
            book.listChapter.Add(chapter);
        }
    }

    /// <summary>
    /// Story itemi scene na jeziku GlobalVariables.strMyLanguage.
    /// </summary>
    public static void ReadStoryItems(StoryScene scene, int chapter, int sceneIndex)
    {
        // Picks the scene by position, e.g. chapter 1, scene 2 is the third scene of the second
        // chapter element.
        XmlNode s = LoadBook().SelectNodes("chapter")[chapter].SelectNodes("scene")[sceneIndex];
        // Selects every child element of the text elements whose lang matches the current
        // language, in document order. Element names not in the switch are skipped.
        foreach (XmlElement e in s.SelectNodes("text[@lang='" + GlobalVariables.strMyLanguage + "']/*"))
        {
            switch (e.Name)
            {
                case "narator":
                    Narator narator = new Narator();
                    narator.listLines = ReadLines(e);
                    scene.listStoryItems.Add(narator);
                    break;
                case "storyLine":
                    StoryLine storyLine = new StoryLine();
                    storyLine.listLines = ReadLines(e);
                    scene.listStoryItems.Add(storyLine);
                    break;
                case "choices":
                    scene.listStoryItems.Add(ReadChoices(e));
                    break;
                case "theEnd":
                    scene.listStoryItems.Add(new StoryItem(GlobalEnum.StoryItemType.TheEnd));
                    break;
            }
        }
    }

    private static Choices ReadChoices(XmlElement e)
    {
        Choices choices = new Choices();
        choices.question = ReadLine((XmlElement)e.SelectSingleNode("question"));
        foreach (XmlElement a in e.SelectNodes("answer"))
        {
            Answer answer = new Answer();
            answer.textAnswer = a.InnerText;
            // A missing or non-numeric idResponse makes int.Parse throw FormatException.
            answer.idResponse = int.Parse(a.GetAttribute("idResponse"));
            answer.actions = ReadActions(a.GetAttribute("action"));
            choices.listAnswers.Add(answer);
        }
        foreach (XmlElement r in e.SelectNodes("response"))
        {
            Response response = new Response();
            // Each response's index is its position: the first is 0, the second 1.
            response.index = choices.listResponses.Count;
            response.listLines = ReadLines(r);
            choices.listResponses.Add(response);
        }
        return choices;
    }

    private static List<Line> ReadLines(XmlElement e)
    {
        List<Line> lines = new List<Line>();
        foreach (XmlElement l in e.SelectNodes("line"))
        {
            lines.Add(ReadLine(l));
        }
        return lines;
    }

    private static Line ReadLine(XmlElement e)
    {
        Line line = new Line();
        line.actor = e.GetAttribute("actor");
        line.emotion = (GlobalEnum.ActorEmotion)ActorControl.GetEnumType(e.GetAttribute("emotion"), typeof(GlobalEnum.ActorEmotion));
        line.textLine = e.InnerText;
        line.actions = ReadActions(e.GetAttribute("action"));
        return line;
    }

    /// <summary>
    /// "a_b#c_d" daje dve akcije.
    /// </summary>
    private static List<ActionStory> ReadActions(string actions)
    {
        List<ActionStory> list = new List<ActionStory>();
        // GetAttribute returns an empty string for a missing attribute, which gives an empty
        // action list.
        if (actions != string.Empty)
        {
            foreach (string action in actions.Split('#'))
            {
                list.Add(new ActionStory(action));
            }
        }
        return list;
    }

    private static MyColor ReadColor(XmlElement e)
    {
        // The r, g and b attributes must parse as integers, or int.Parse throws FormatException.
        return new MyColor(e.GetAttribute("id"), int.Parse(e.GetAttribute("r")), int.Parse(e.GetAttribute("g")),
            int.Parse(e.GetAttribute("b")), e.GetAttribute("shader"));
    }
}
