/*
 * Holds the handlers wired to the app's buttons: opening store and social pages, playing interface
 * sounds, forwarding analytics events and purchases to the shared CMS instance, and loading the
 * main menu or character editor. In MainMenu, Awake prepares the global story book and Start shows
 * the update pop-up when the "ShowPopUpUpdate" preference exists. Pausing the app saves current
 * progress.
 */
using UnityEngine;

/// <summary>
/// Skripta za sadrzaj dugmica u aplikaciji.
/// </summary>
public class Aplikacija : MonoBehaviour
{
    // instanca singleton
    private static Aplikacija instance;

    public string rateUrlGooglePlay;
    public string rateUrlAppStore;
    public string moreGamesUrlGooglePlay;
    public string moreGamesUrlAppStore;


    /// <summary>
    /// Za dobijanje jedinstvene instance.
    /// </summary>
    public static Aplikacija Instance
    {
        get
        {
            // Found on first access and cached; the getter returns null when no Aplikacija exists
            // in the scene.
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(Aplikacija)) as Aplikacija;
            }

            return instance;
        }
    }

    private void Awake()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "MainMenu")
        {
            GlobalVariables.SetStoryBook();
        }
    }

    void Start()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "MainMenu")
        {
            if (PlayerPrefs.HasKey("ShowPopUpUpdate"))
            {
                GameObject.Find("Canvas").transform.Find("PopUp").GetComponent<PopUpManager>().ShowUpdate();
                // The key is deleted and saved at once, so the pop-up shows a single time per
                // stored flag.
                PlayerPrefs.DeleteKey("ShowPopUpUpdate");
                PlayerPrefs.Save();
            }
        }
    }

    public void Rate()
    {
        // Only the Google Play address is opened here.
        Application.OpenURL(rateUrlGooglePlay);
    }

    public void MoreGames()
    {
        Application.OpenURL(moreGamesUrlGooglePlay);
    }

    public void LikeUsOnFacebook()
    {
        Application.OpenURL("https://www.facebook.com/ExamplePublisherPage/");
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Progress is saved only when the app is paused, not when it resumes.
        if (pauseStatus)
        {
            Debug.Log("Out of game");
            SaveProgress();
        }
        else
        {
            Debug.Log("Back to game");
        }
    }

    public void SaveProgress()
    {
        Debug.Log("...Save progress..");
        GlobalVariables.SaveCurrentProgress();
    }

    public void PlayVideo()
    {
        ZenvirixCMS.Instance.StartCMSAction("Video");
    }

    public void FlurryEvent(string logEvent)
    {
        ZenvirixCMS.Instance.FlurryEvent(logEvent);
    }

    public void FlurryEventFromEndMenu(string logEvent)
    {
        // The current chapter number is appended to the event name, so "Finished" in chapter 3 is
        // sent as "Finished3".
        int numChapter = GlobalVariables.storyBook.GetCurrentNumOfChapter();
        ZenvirixCMS.Instance.FlurryEvent(logEvent + (numChapter).ToString());
    }

    public void SoundClick()
    {
        SoundManager.PlayClickInterface();
    }

    public void SoundChoiceser()
    {
        SoundManager.PlayClickChoiceser();
    }

    public void SoundNext()
    {
        SoundManager.PlayClickNext();
    }

    public void UnlockAll()
    {
        ZenvirixCMS.Instance.BuyUnlockAll();
    }

    public void RemoveAds()
    {
        ZenvirixCMS.Instance.BuyRemoveAds();
    }

    public void Restore()
    {
        ZenvirixCMS.Instance.Restore();
    }

    public void SetPivotPanel(RectTransform rect)
    {
        // A y pivot of 0.4 puts the panel's pivot slightly below its centre.
        rect.pivot = new Vector2(0.5f, 0.4f);
    }

    public void GoToStart()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
    }
    public void GoToEditor()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("EditorCharacter");
    }

}
