using UnityEngine;

/// <summary>
/// Zvuci igre; zvuk je ukljucen dok se ne iskljuci, i stanje se cuva.
/// </summary>
public class SoundManager
{
    public static bool soundOn = PlayerPrefs.GetInt("soundOn", 1) == 1;

    public static void SoundOn()
    {
        soundOn = true;
        PlayerPrefs.SetInt("soundOn", 1);
        PlayerPrefs.Save();
    }

    public static void SoundOff()
    {
        soundOn = false;
        PlayerPrefs.SetInt("soundOn", 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Pusta zvuk "Sounds/&lt;clip&gt;" iz Resources, samo kada je zvuk ukljucen.
    /// </summary>
    public static void SoundAction(string clip)
    {
        if (soundOn)
        {
            AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Sounds/" + clip), Vector3.zero);
        }
    }

    public static void PlayClickInterface()
    {
        SoundAction("ClickInterface");
    }

    public static void PlayClickChoiceser()
    {
        SoundAction("ClickChoiceser");
    }

    public static void PlayClickNext()
    {
        SoundAction("ClickNext");
    }
}
