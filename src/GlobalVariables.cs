/*
 * Holds global static state: the story book, two animation flags, the name of the actor to show,
 * and the player's name, avatar name and language, which are read from PlayerPrefs when the class
 * is first used. Each setter updates its field or key and saves PlayerPrefs at once. SetStoryBook
 * must run before the avatar getters, since they read the lists from storyBook. The place in the
 * story is five ints that SetStoryBook restores and SaveCurrentProgress writes back.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Globalno stanje igre: knjiga price, zastavice animacija i sacuvani podaci igraca (PlayerPrefs).
/// </summary>
public class GlobalVariables
{
    /// <summary>
    /// storyBook is null until SetStoryBook creates it.
    /// </summary>
    public static StoryBook storyBook;

    // 3 editor, 2 end menu, 1 sledeca scena, ostalo pocetak (AnimationEventController.GoToNextScene)
    public static int isNextScene = 0;
    /// <summary>
    /// A value of 0 tells ActorManager.CheckFinishChoiceser to show the current actor again.
    /// </summary>
    public static int isChoserAnima = 0;
    // Dete objekta "Actors" koje CameraOutActor vraca na scenu
    public static string actorToShow = "Actor_Me";

    /// <summary>
    /// These initializers read PlayerPrefs once, on first use of the class. The language falls back
    /// to "en".
    /// </summary>
    public static string strMyLanguage = PlayerPrefs.GetString("strMyLanguage", "en");
    public static string strMyName = PlayerPrefs.GetString("strMyName", "");
    public static string strMyAvatarName = PlayerPrefs.GetString("strMyAvatarName", "");

    public static void SetMyName(string name)
    {
        strMyName = name;
        PlayerPrefs.SetString("strMyName", name);
        PlayerPrefs.Save();
    }

    public static void SetMyAvatartName(string name)
    {
        strMyAvatarName = name;
        PlayerPrefs.SetString("strMyAvatarName", name);
        PlayerPrefs.Save();
    }

    public static bool ShowStartSetAvatarName()
    {
        // Stays true until SetMyAvatartName first runs, even when that call saves an empty name.
        return !PlayerPrefs.HasKey("strMyAvatarName");
    }

    /// <summary>
    /// Pravi knjigu price i vraca sacuvano mesto u prici.
    /// </summary>
    public static void SetStoryBook()
    {
        // The book must be assigned before parsing, because Parser.ReadXMLBook fills
        // GlobalVariables.storyBook.
        storyBook = new StoryBook();
        Parser.ReadXMLBook();
        storyBook.SetCurrentChapter(PlayerPrefs.GetInt("currentChapter", 0));
        storyBook.SetCurrentScene(PlayerPrefs.GetInt("currentScene", 0));
        storyBook.SetCurrentStoryItem(PlayerPrefs.GetInt("currentStoryItem", 0));
        storyBook.SetCurrentAnswerIndex(PlayerPrefs.GetInt("currentAnswer", -1));
        storyBook.SetCurrentLine(PlayerPrefs.GetInt("currentLine", 0));
    }

    /// <summary>
    /// Writes the same five keys that SetStoryBook reads.
    /// </summary>
    public static void SaveCurrentProgress()
    {
        PlayerPrefs.SetInt("currentChapter", storyBook.GetCurrentChapterIndex());
        PlayerPrefs.SetInt("currentScene", storyBook.GetCurrentSceneIndex());
        PlayerPrefs.SetInt("currentStoryItem", storyBook.GetCurrentStoryItemIndex());
        PlayerPrefs.SetInt("currentAnswer", storyBook.GetCurrentAnswerIndex());
        PlayerPrefs.SetInt("currentLine", storyBook.GetCurrentLineIndex());
        PlayerPrefs.Save();
    }

    // AVATAR: sacuvan kljuc svakog dela, ili prvi kljuc liste dok nijedan nije sacuvan.

    private static string GetAvatartKey<T>(string prefsKey, Dictionary<string, T> dic)
    {
        // Without a saved key, this falls back to the first key the dictionary enumerates. An
        // empty dictionary makes First throw InvalidOperationException.
        return PlayerPrefs.GetString(prefsKey, dic.Keys.First());
    }

    private static void SetAvatartKey(string prefsKey, string key)
    {
        PlayerPrefs.SetString(prefsKey, key);
        PlayerPrefs.Save();
    }

    public static string GetAvatartHairTypeKey() { return GetAvatartKey("avatarHairType", storyBook.dicHairType); }
    public static string GetAvatartHairColorKey() { return GetAvatartKey("avatarHairColor", storyBook.dicColorHair); }
    public static string GetAvatartEyeColorKey() { return GetAvatartKey("avatarEyeColor", storyBook.dicColorEye); }
    public static string GetAvatartClothesTypeKey() { return GetAvatartKey("avatarClothesType", storyBook.dicClothesType); }
    public static string GetAvatartHairAccessoriesKey() { return GetAvatartKey("avatarHairAccessories", storyBook.dicHairAccessories); }

    /// <summary>
    /// A saved key that the book no longer contains makes the dictionary indexer throw
    /// KeyNotFoundException.
    /// </summary>
    public static HairType GetAvatartHairType() { return storyBook.GetHairType(GetAvatartHairTypeKey()); }
    public static MyColor GetAvatartHairColor() { return storyBook.GetHairColor(GetAvatartHairColorKey()); }
    public static MyColor GetAvatartEyeColor() { return storyBook.GetEyeColor(GetAvatartEyeColorKey()); }
    public static ClothesType GetAvatartClothesType() { return storyBook.GetClothesType(GetAvatartClothesTypeKey()); }
    public static HairAccessories GetAvatartHairAccessories() { return storyBook.GetHairAccessories(GetAvatartHairAccessoriesKey()); }

    /// <summary>
    /// The setters store any key without checking it against the book's lists.
    /// </summary>
    public static void SetAvatartHairType(string key) { SetAvatartKey("avatarHairType", key); }
    public static void SetAvatartHairColor(string key) { SetAvatartKey("avatarHairColor", key); }
    public static void SetAvatartEyeColor(string key) { SetAvatartKey("avatarEyeColor", key); }
    public static void SetAvatartClothesType(string key) { SetAvatartKey("avatarClothesType", key); }
    public static void SetAvatartHairAccessories(string key) { SetAvatartKey("avatarHairAccessories", key); }
}
