/*
 * Collects test and debug helpers for the main menu and the story. Static methods clear
 * PlayerPrefs, save screenshots, walk a GameObject hierarchy depth-first to add a component to UI
 * controls, find skinned meshes with NaN bounds or spring managers without an actor position, flip
 * spring bone stiffness, and put action markup on the clipboard. Instance methods drive a test
 * menu: chapNum selects a chapter, its scenes fill up to eighteen buttons, and picking a scene or
 * story item writes the position to both storyBook and PlayerPrefs.
 */
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HelpTest : MonoBehaviour
{
    /// <summary>
    /// Static, so the chosen chapter survives scene loads; -1 means not yet set, and Start then
    /// picks the last chapter.
    /// </summary>
    private static int chapNum = -1;
    public int experience;

    private Button chapBtn;
    Dictionary<string, int> dicsShowStoryItem;

    public static void ResetPlayerPrefs()
    {
        Debug.Log("ResetPlayerPrefs");
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    public static void UnlockAll()
    {
        Debug.Log("!!!Unlock All!!!");
    }

    public static void DailyRewardAllFinished()
    {
        Debug.Log("!!! DailyRewardsAll !!!");
    }

    public static void SaveScreenShoot()
    {
        // Screenshots go to a DataSave folder under Application.dataPath, created on first use.
        string folderPath = Application.dataPath + "/DataSave";

        // If folder not exists then create folder
        if (!Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);
        }
        // Built from local year, month, day, hour, minute and second without zero padding.
        string pngName = Application.dataPath + "/DataSave/scr_"
            + DateTime.Now.Year + "_"
            + DateTime.Now.Month + "_"
            + DateTime.Now.Day + "_"
            + DateTime.Now.Hour + "_"
            + DateTime.Now.Minute + "_"
            + DateTime.Now.Second + ".png";
        
        ScreenCapture.CaptureScreenshot(pngName);
        Debug.Log("--- TakeScreenShot : " + pngName);
    }

    public static void AddScirptToGuiELements(GameObject root)
    {
        // Only descendants are checked, not root itself; each call adds another component instance
        // to every matching control.
        foreach (Transform item in root.transform)
        {
            GameObject gm = item.gameObject;
            if( gm.transform.GetComponent<Button>() != null
                || gm.transform.GetComponent<Slider>() != null
                || gm.transform.GetComponent<ScrollRect>() != null
                || gm.transform.GetComponent<Scrollbar>() != null)
            {
                gm.AddComponent<ScrollBarDisableRotOfModel>();
            }
            AddScirptToGuiELements(gm);
        }
    }
    /// <summary>
    /// Returns the first descendant, depth-first, whose SkinnedMeshRenderer bounds centre has a NaN
    /// x, or null when none is found.
    /// </summary>
    public static GameObject CheckInfinityError(GameObject root)
    {
        foreach (Transform item in root.transform)
        {
            GameObject gmItem = item.gameObject;
            if (gmItem.GetComponent<SkinnedMeshRenderer>() != null)
            {
                SkinnedMeshRenderer skin = gmItem.GetComponent<SkinnedMeshRenderer>();
                if (float.IsNaN(skin.bounds.center.x))
                {
                    return gmItem;
                }
            }
            GameObject gm = CheckInfinityError(gmItem);
            if(gm != null)
            {
                return gm;
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the first descendant, depth-first, whose SpringManager has no actorPosition, or null
    /// when none is found.
    /// </summary>
    public static GameObject CheckSpringManager(GameObject root)
    {
        foreach (Transform item in root.transform)
        {
            GameObject gmItem = item.gameObject;
            if (gmItem.GetComponent<UnityChan.SpringManager>() != null)
            {
                UnityChan.SpringManager springManager = gmItem.GetComponent<UnityChan.SpringManager>();
                if (springManager.actorPosition == null)
                {
                    return gmItem;
                }
            }
            GameObject gm = CheckSpringManager(gmItem);
            if (gm != null)
            {
                return gm;
            }
        }
        return null;
    }
    public static void ChangeStiffnessForce(Transform root)
    {
        foreach (Transform item in root)
        {
            UnityChan.SpringBone springBone = item.GetComponent<UnityChan.SpringBone>();
            if (springBone != null)
            {
                // Negating flips the sign, so calling this twice restores the original values.
                springBone.stiffnessForce *= -1;
            }
            ChangeStiffnessForce(item);
        }
    }

    public void SetNextSceneParam(GameObject btnSceneIndex)
    {
        // The scene index comes from the button GameObject's name, so int.Parse throws if that
        // name is not a number.
        int index = int.Parse(btnSceneIndex.name);
        GlobalVariables.storyBook.SetCurrentChapter(chapNum);
        GlobalVariables.storyBook.SetCurrentScene(index);
        GlobalVariables.storyBook.SetCurrentStoryItem(0);
        GlobalVariables.storyBook.SetCurrentAnswerIndex(-1);
        GlobalVariables.storyBook.SetCurrentLine(0);
        PlayerPrefs.SetInt("currentChapter", chapNum);
        PlayerPrefs.SetInt("currentScene", index);
        PlayerPrefs.SetInt("currentStoryItem", 0);
        PlayerPrefs.SetInt("currentAnswer", -1);
        PlayerPrefs.SetInt("currentLine", 0);
        PlayerPrefs.Save();
        RefereshTestStoryItemBtn(index);
    }
    /// <summary>
    /// Same reset as SetNextSceneParam but always in chapter 0 and without refreshing the item
    /// buttons.
    /// </summary>
    public void SetNextSceneIndex(int index)
    {
        GlobalVariables.storyBook.SetCurrentChapter(0);
        GlobalVariables.storyBook.SetCurrentScene(index);
        GlobalVariables.storyBook.SetCurrentStoryItem(0);
        GlobalVariables.storyBook.SetCurrentAnswerIndex(-1);
        GlobalVariables.storyBook.SetCurrentLine(0);
        PlayerPrefs.SetInt("currentChapter", 0);
        PlayerPrefs.SetInt("currentScene", index);
        PlayerPrefs.SetInt("currentStoryItem", 0);
        PlayerPrefs.SetInt("currentAnswer", -1);
        PlayerPrefs.SetInt("currentLine", 0);
        PlayerPrefs.Save();
    }
    public void SetNextStoryItemIndex(GameObject btnSceneIndex)
    {
        int index = int.Parse(btnSceneIndex.name);
        // Sets only the story item and does not call PlayerPrefs.Save.
        GlobalVariables.storyBook.SetCurrentStoryItem(index);
        PlayerPrefs.SetInt("currentStoryItem", index);
    }

    public void SetChapNum()
    {
        // Advances and wraps: with three chapters, chapNum 2 becomes 0.
        chapNum = (++chapNum) % (GlobalVariables.storyBook.numberOfStoryChapter);
        chapBtn.GetComponentInChildren<Text>().text = "Chapter " + (chapNum + 1);
        RefereshTestBtnName();
    }

    void Start()
    {
        if (chapNum == -1)
        {
            chapNum = GlobalVariables.storyBook.numberOfStoryChapter - 1;
        }

        // The test buttons are only set up when the active scene is MainMenu.
        if (SceneManager.GetActiveScene().name == "MainMenu")
        {
            chapBtn = GameObject.Find("Canvas/MainMenu/TestChapter").GetComponent<Button>();
            chapBtn.transform.GetChild(0).GetComponent<Text>().text = "Chapter " + (chapNum + 1);
            RefereshTestBtnName();
        }
    }
    private void RefereshTestBtnName()
    {
        Transform parentBtn = GameObject.Find("Canvas/MainMenu/TestCoshka").transform;
        StoryChapter chapter = GlobalVariables.storyBook.listChapter[chapNum];
        // Eighteen button slots named "0" to "17"; slots past the chapter's scene count are
        // hidden.
        for (int i = 0; i <= 17; i++)
        {
            if (i >= chapter.listStoryScene.Count)
            {
                parentBtn.Find(i + "").gameObject.SetActive(false);
            }
            else
            {
                // Drops the first six characters of the scene name and uses the rest both as label
                // and as the isShowStoryItem key; a shorter name makes Substring throw.
                string txt = chapter.listStoryScene[i].nameScene.Substring(6);
                parentBtn.Find(i + "").gameObject.SetActive(true);
                parentBtn.Find(i + "/Text").GetComponent<Text>().text = txt;
                Button btn = parentBtn.Find(i + "").GetComponent<Button>();
                if (isShowStoryItem(txt))
                {
                    // Scenes listed in isShowStoryItem switch persistent listeners 1 and 2 off and
                    // listener 3 on; other scenes switch them the opposite way.
                    btn.onClick.SetPersistentListenerState(1, UnityEngine.Events.UnityEventCallState.Off);
                    btn.onClick.SetPersistentListenerState(2, UnityEngine.Events.UnityEventCallState.Off);
                    btn.onClick.SetPersistentListenerState(3, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
                }
                else
                {
                    btn.onClick.SetPersistentListenerState(1, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
                    btn.onClick.SetPersistentListenerState(2, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
                    btn.onClick.SetPersistentListenerState(3, UnityEngine.Events.UnityEventCallState.Off);
                }

            }
        }
    }
    public static void CheckTestOnBtn()
    {
        // The TestON object is shown only when the player name is exactly "QaPlayer".
        if (GlobalVariables.strMyName == "QaPlayer")
        {
            GameObject.Find("Canvas/MainMenu/TestON").SetActive(true);
        }
        else
        {
            GameObject.Find("Canvas/MainMenu/TestON").SetActive(false);
        }
    }
    public bool isShowStoryItem(string sceneName)
    {
        // Built lazily on first call; the value is how many story item buttons
        // RefereshTestStoryItemBtn shows for that scene.
        if (dicsShowStoryItem == null)
        {
            dicsShowStoryItem = new Dictionary<string, int>();
            dicsShowStoryItem.Add("9", 5);
            dicsShowStoryItem.Add("16", 5);
        }
        return dicsShowStoryItem.ContainsKey(sceneName);
    }
    private void RefereshTestStoryItemBtn(int sceneNum)
    {
        Transform parentBtn = GameObject.Find("Canvas/MainMenu/TestCoshkaItems").transform;
        StoryChapter chapter = GlobalVariables.storyBook.listChapter[chapNum];
        StoryScene scene = chapter.listStoryScene[sceneNum];
        string txt = scene.nameScene.Substring(6);
        // This call also builds the dictionary read below; for scene "9" buttons 0 to 4 are shown
        // and 5 to 17 hidden, while unlisted scenes leave the buttons as they are.
        if (isShowStoryItem(txt))
        {
            for (int i = 0; i <= 17; i++)
            {
                if (i >= dicsShowStoryItem[txt])
                {
                    parentBtn.Find(i + "").gameObject.SetActive(false);
                }
                else
                {
                    parentBtn.Find(i + "").gameObject.SetActive(true);
                }
            }
        }
    }

    public static void ActionToClipBoard(string action, string param)
    {
        // For action "Move" and param "2" this gives  action="Move_2" with a leading space.
        ClipboardHelper.clipBoard = " action=\"" + action + "_" + param + "\"";
    }
    public static void ActionToClipBoard(string action, string param, string action2, string param2)
    {
        // Two actions are joined with '#', as in  action="a_p#b_q".
        ClipboardHelper.clipBoard = " action=\"" + action + "_" + param + "#" + action2 + "_" + param2 + "\"";
    }
    public static void ActionToClipBoardEmpty(string action, string param, string action2, string param2)
    {
        // Wraps the two actions in a complete line element with actor Empty and emotion Neutral.
        ClipboardHelper.clipBoard = "<line actor=\"Empty\" emotion=\"Neutral\" action=\"" + action + "_" + param + "#" + action2 + "_" + param2 + "\"></line>";
    }
    public static void ActionToClipBoardEmpty(string action, string param)
    {
        ClipboardHelper.clipBoard = "<line actor=\"Empty\" emotion=\"Neutral\" action=\"" + action + "_" + param + "\"></line>";
    }
}
