/*
 * Options panel of the main menu: on Start it matches the sound icon to SoundManager.soundOn and
 * selects the language button named by GlobalVariables.strMyLanguage, and its button handlers
 * toggle sound, switch language and store the player name.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sadrzai meni za opcije u glavnom meniju.
/// </summary>
public class AplicationOptionController : MonoBehaviour
{

    public Image soundButton;
    public Image curentlanguageImage;
    public Transform btnLanguageHolder;
    public Sprite sprtSoundOn;
    public Sprite sprtSoundOff;
    public Text inputName;

    private void Awake()
    {

    }
    private void Start()
    {
        // Menja Audio Ikonicu
        SetStartSound();
        // Menja za koji jezik treba
        SetStartLanguage();
    }

    /// <summary>
    /// radi promene jezika
    /// </summary>
    public void SetLanguage(GameObject button)
    {
        // The button's name is the language key; besides switching language and copying the
        // button's sprite, stored story items are cleared.
        Debug.Log("Jezik za namestanje: " + button.name);
        curentlanguageImage.sprite = button.GetComponent<Image>().sprite;
        LanguageManager.Instance.SetChangeLanguageSceneMenu(button.name);
        GlobalVariables.storyBook.ClearAllStoryItems();
    }

    void SetStartLanguage()
    {
        // Throws if no child of btnLanguageHolder carries the stored language name.
        GameObject button = btnLanguageHolder.Find(GlobalVariables.strMyLanguage).gameObject;
        SetLanguage(button);
    }

    public void SetStartSound()
    {
        if (SoundManager.soundOn == false)
        {
            SetSoundOff();
        }
        else
        {
            SetSoundOn();
        }
    }

    /// <summary>
    /// Toggles from SoundManager's state, so the icon follows the manager rather than its own flag.
    /// </summary>
    public void SetSound()
    {
        if (SoundManager.soundOn)
        {
            SetSoundOff();
        }
        else
        {
            SetSoundOn();
        }
    }

    void SetSoundOn()
    {
        SoundManager.SoundOn();
        soundButton.sprite = sprtSoundOn;
    }
    void SetSoundOff()
    {
        SoundManager.SoundOff();
        soundButton.sprite = sprtSoundOff;
    }

    public void RateApp()
    {

    }

    public void SetName(Text txtName)
    {
        GlobalVariables.SetMyName(txtName.text);
    }
}
