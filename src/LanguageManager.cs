/*
 * Creates one shared instance on first use. Its one method saves the chosen language code to
 * GlobalVariables.strMyLanguage and to PlayerPrefs.
 */
using UnityEngine;

/// <summary>
/// Jezik igre; pravi se pri prvoj upotrebi.
/// </summary>
public class LanguageManager
{
    private static LanguageManager instance;

    public static LanguageManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LanguageManager();
            }
            return instance;
        }
    }

    public void SetChangeLanguageSceneMenu(string language)
    {
        GlobalVariables.strMyLanguage = language;
        PlayerPrefs.SetString("strMyLanguage", language);
        // Saves at once.
        PlayerPrefs.Save();
    }
}
