/*
 * Builds the avatar editor's pickers from the story book data and lets the player preview and
 * commit a look. Awake subscribes to the page-change events of three scroll snaps and fills all
 * five lists by cloning each list's Item_00 template and naming every entry after a data id. Start
 * restores the saved choices onto actorMe and, a tenth of a second later, scrolls each snap to the
 * entry whose name matches the saved id. Page changes and colour button clicks update both the
 * choose fields and the preview actor, and only SetAllParamOK writes the five choices back to
 * GlobalVariables.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class EditorChapterManager : MonoBehaviour
{
    public ScrollSnap snapHairType;
    public ScrollSnap snapHairColor;
    public ScrollSnap snapEyeColor;
    public ScrollSnap snapClothesType;
    public ScrollSnap snapHairAccessories;
    public Material hairVivid;
    public Material hairHard;
    public ActorControl actorMe;
    public Button btnReset;
    public Text textMyAvatarName;

    /// <summary>
    /// Ids of the current picks, matching the GameObject names given to list entries; they stay
    /// local until SetAllParamOK saves them.
    /// </summary>
    private string chooseHairType = "0";
    private string chooseHairColor = "0";
    private string chooseEyeColor = "0";
    private string chooseClothesType = "0";
    private string chooseHairAccessories = "0";

    /// <summary>
    /// Last page handled by each snap, so a repeated event for the same page does not reload the
    /// model.
    /// </summary>
    public int pageHairType = 0;
    private int pageClothes = 0;
    private int pageAccessories = 0;

    private void Awake()
    {
        // Subscribing before the lists are filled means every page event after Awake is routed to
        // the handlers below.
        snapHairType.onPageChange += OnScrollSnapHairType;
        snapClothesType.onPageChange += OnScrollSnapClothesType;
        snapHairAccessories.onPageChange += OnScrollSnapHairAccessories;

        LoadHairType();
        LoadHairColor();
        LoadEyeColor();
        LoadClothesType();
        LoadHairAccessories();
    }
    // Start is called before the first frame update
    private void Start()
    {
        // Applies the saved look before the emotion change and before the deferred page scrolls
        // that depend on the choose fields.
        SetStartParameter();
        actorMe.ChangeEmotion("Smile");
        btnReset.gameObject.SetActive(false);

        SetBtnMyAvatarName();

        // Opens the InsertName panel with its animation only when GlobalVariables asks for the
        // name prompt at start.
        if (GlobalVariables.ShowStartSetAvatarName())
        {
            Debug.Log("i_Show start set Avatar name!!!");
            Animator animOpenEdName = transform.Find("InsertName").GetComponent<Animator>();
            GetComponent<MenuManager>().PlayOpenAnimation(animOpenEdName);
        }
    }
    private void SetBtnMyAvatarName()
    {
        textMyAvatarName.text = GlobalVariables.strMyAvatarName;
    }
    /// <summary>
    /// Stores the typed name through GlobalVariables and then refreshes the label from the stored
    /// value, not from the input.
    /// </summary>
    public void SetMyAvatarName(Text txtName)
    {
        GlobalVariables.SetMyAvatartName(txtName.text);
        SetBtnMyAvatarName();
    }

    public void SetStartParameter()
    {
        // The keys are the ids that StartSet methods later compare against list entry names.
        chooseHairType = GlobalVariables.GetAvatartHairTypeKey();
        chooseHairColor = GlobalVariables.GetAvatartHairColorKey();
        chooseEyeColor = GlobalVariables.GetAvatartEyeColorKey();
        chooseClothesType = GlobalVariables.GetAvatartClothesTypeKey();
        chooseHairAccessories = GlobalVariables.GetAvatartHairAccessoriesKey();

        actorMe.SetHair(GlobalVariables.GetAvatartHairType());
        actorMe.SetHairColor(GlobalVariables.GetAvatartHairColor());
        actorMe.SetEyeColor(GlobalVariables.GetAvatartEyeColor().col);
        actorMe.SetClothes(GlobalVariables.GetAvatartClothesType().name);
        actorMe.SetAccessories(GlobalVariables.GetAvatartHairAccessories());

        // Invoke finds the methods by their string names, so renaming StartSetHairType,
        // StartSetClothesType or StartSetHairAccessories stops these calls without a compile
        // error.
        Invoke("StartSetHairType", 0.1f);
        Invoke("StartSetClothesType", 0.1f);
        Invoke("StartSetHairAccessories", 0.1f);
    }

    private void OnScrollSnapHairType(int page)
    {
        // Example: if the snap reports page 2 while pageHairType is 2, nothing happens; page 3
        // reads the fourth entry's name as the new id.
        if(pageHairType != page)
        {
            pageHairType = page;
            // Reads the entry under the snap's first child, which is the same parent that
            // LoadHairType clones into, so page index maps straight to an id.
            chooseHairType = snapHairType.transform.GetChild(0).GetChild(page).name;
            Debug.Log("Page: " + page);
            actorMe.SetHair(GlobalVariables.storyBook.GetHairType(chooseHairType));
        }
    }
    private void LoadHairType()
    {
        // The template becomes the first entry and clones are appended after it in key order, so
        // page n holds the n-th key of dicHairType.
        GameObject item00 = snapHairType.transform.Find("List/Item_00").gameObject;
        bool firstItem = true;
        int labelType = 1;

        foreach (string value in GlobalVariables.storyBook.dicHairType.Keys)
        {
            if (!firstItem)
            {
                GameObject listItem = Instantiate(item00, item00.transform.position,
                    item00.transform.rotation, snapHairType.transform.GetChild(0));
                // Labels are 1-based in key order: three keys give 1, 2 and 3.
                listItem.transform.GetComponentInChildren<Text>().text = labelType.ToString();
                listItem.name = GlobalVariables.storyBook.GetHairType(value).idHairType;
            }
            else
            {
                firstItem = false;
                item00.transform.GetComponentInChildren<Text>().text = labelType.ToString();
                item00.name = GlobalVariables.storyBook.GetHairType(value).idHairType;
            }
            labelType++;
        }
    }
    /// <summary>
    /// Counts children of List until the name matches, so the counter equals the page index; if no
    /// entry matches the saved id, the page is left unchanged.
    /// </summary>
    private void StartSetHairType()
    {
        int childItem = 0;
        foreach (Transform item in snapHairType.transform.Find("List"))
        {
            if (item.name == chooseHairType)
            {
                snapHairType.ChangePage(childItem);
                break;
            }
            childItem++;
        }
    }

    /// <summary>
    /// The button's name is the colour id written by LoadHairColor, so the colour is looked up
    /// again in storyBook instead of read from the swatch.
    /// </summary>
    public void ColorPickerHair(Button b)
    {
        actorMe.SetHairColor(GlobalVariables.storyBook.GetHairColor(b.name));
        chooseHairColor = b.name;
    }
    /// <summary>
    /// Each list item holds two colour buttons, so keys are consumed in pairs. With an odd key count
    /// the last item gets one key, and a cloned item then hides its second button.
    /// </summary>
    private void LoadHairColor()
    {
        GameObject item00 = snapHairColor.transform.Find("List/Item_00").gameObject;
        // Keys are copied to an array so they can be taken by index in pairs; with five keys,
        // Item_00 gets keys 0 and 1, one clone gets 2 and 3, and a second clone gets 4.
        string[] arrayKeys = new string[GlobalVariables.storyBook.dicColorHair.Keys.Count];
        GlobalVariables.storyBook.dicColorHair.Keys.CopyTo(arrayKeys, 0);

        for (int j = 0; j < arrayKeys.Length; j += 2)
        {
            if (j != 0)
            {
                GameObject listItem = Instantiate(item00, item00.transform.position,
                    item00.transform.rotation, snapHairColor.transform.GetChild(0));
                for (int i = 0; i < 2 && j + i < arrayKeys.Length; i++)
                {
                    string itemTxt = arrayKeys[j + i];
                    // The button and its Image child both take the colour id as their name, which
                    // is what ColorPickerHair reads back.
                    listItem.transform.GetChild(i).GetChild(0).GetComponent<Image>().color = GlobalVariables.storyBook.GetHairColor(itemTxt).col;
                    listItem.transform.GetChild(i).name = GlobalVariables.storyBook.GetHairColor(itemTxt).idCol;
                    listItem.transform.GetChild(i).GetChild(0).name = GlobalVariables.storyBook.GetHairColor(itemTxt).idCol;
                    if (GlobalVariables.storyBook.GetHairColor(itemTxt).shader == "vivid")
                    {
                        // Instantiate gives this swatch its own material copy, so tinting it below
                        // does not change the shared hairVivid or hairHard assets; any shader
                        // value other than "vivid" uses hairHard.
                        listItem.transform.GetChild(i).GetChild(0).GetComponent<Image>().material =
                            Instantiate(hairVivid);
                    }
                    else
                    {
                        listItem.transform.GetChild(i).GetChild(0).GetComponent<Image>().material =
                            Instantiate(hairHard);
                    }
                    listItem.transform.GetChild(i).GetChild(0).GetComponent<Image>().material.color
                        = GlobalVariables.storyBook.GetHairColor(itemTxt).col;
                }
                // True when the pair is complete: for j = 4 with five keys, 5 < 5 is false and the
                // second button is hidden.
                listItem.transform.GetChild(1).gameObject.SetActive(j + 1 < arrayKeys.Length);
            }
            else
            {
                for (int i = 0; i < 2 && j + i < arrayKeys.Length; i++)
                {
                    string itemTxt = arrayKeys[j + i];
                    // The template is filled in place rather than cloned, so it keeps whatever
                    // second button state it already has.
                    item00.transform.GetChild(i).GetChild(0).GetComponent<Image>().color = GlobalVariables.storyBook.GetHairColor(itemTxt).col;
                    item00.transform.GetChild(i).name = GlobalVariables.storyBook.GetHairColor(itemTxt).idCol;
                    item00.transform.GetChild(i).GetChild(0).name = GlobalVariables.storyBook.GetHairColor(itemTxt).idCol;
                    if (GlobalVariables.storyBook.GetHairColor(itemTxt).shader == "vivid")
                    {
                        item00.transform.GetChild(i).GetChild(0).GetComponent<Image>().material =
                            Instantiate(hairVivid);
                    }
                    else
                    {
                        item00.transform.GetChild(i).GetChild(0).GetComponent<Image>().material =
                            Instantiate(hairHard);
                    }
                    item00.transform.GetChild(i).GetChild(0).GetComponent<Image>().material.color
                        = GlobalVariables.storyBook.GetHairColor(itemTxt).col;
                }
            }
        }
    }
    /// <summary>
    /// Same paired layout as hair colours, without per-swatch materials.
    /// </summary>
    private void LoadEyeColor()
    {
        GameObject item00 = snapEyeColor.transform.Find("List/Item_00").gameObject;
        string[] arrayKeys = new string[GlobalVariables.storyBook.dicColorEye.Keys.Count];
        GlobalVariables.storyBook.dicColorEye.Keys.CopyTo(arrayKeys, 0);

        for (int j = 0; j < arrayKeys.Length; j += 2)
        {
            if (j != 0)
            {
                GameObject listItem = Instantiate(item00, item00.transform.position,
                    item00.transform.rotation, snapEyeColor.transform.GetChild(0));
                for (int i = 0; i < 2 && j + i < arrayKeys.Length; i++)
                {
                    string itemTxt = arrayKeys[j + i];
                    // Eye swatches carry only a tint and an id name, with no material.
                    listItem.transform.GetChild(i).GetChild(0).GetComponent<Image>().color = GlobalVariables.storyBook.GetEyeColor(itemTxt).col;
                    listItem.transform.GetChild(i).name = GlobalVariables.storyBook.GetEyeColor(itemTxt).idCol;
                    listItem.transform.GetChild(i).GetChild(0).name = GlobalVariables.storyBook.GetEyeColor(itemTxt).idCol;
                }
                listItem.transform.GetChild(1).gameObject.SetActive(j + 1 < arrayKeys.Length);
            }
            else
            {
                for (int i = 0; i < 2 && j + i < arrayKeys.Length; i++)
                {
                    string itemTxt = arrayKeys[j + i];
                    item00.transform.GetChild(i).GetChild(0).GetComponent<Image>().color = GlobalVariables.storyBook.GetEyeColor(itemTxt).col;
                    item00.transform.GetChild(i).name = GlobalVariables.storyBook.GetEyeColor(itemTxt).idCol;
                    item00.transform.GetChild(i).GetChild(0).name = GlobalVariables.storyBook.GetEyeColor(itemTxt).idCol;
                }
            }
        }
    }

    /// <summary>
    /// Takes the colour from the clicked button's Image, not from storyBook; the id is kept from
    /// the button name.
    /// </summary>
    public void ColorPickerEye(Button b)
    {
        actorMe.SetEyeColor(b.GetComponent<Image>().color);
        chooseEyeColor = b.name;
    }

    private void OnScrollSnapClothesType(int page)
    {
        if (pageClothes != page)
        {
            pageClothes = page;
            // Uses the clothes entry's name field, not the id, to dress the preview actor.
            chooseClothesType = snapClothesType.transform.GetChild(0).GetChild(page).name;
            Debug.Log("PageC: " + page);
            actorMe.SetClothes(GlobalVariables.storyBook.GetClothesType(chooseClothesType).name);
        }
    }
    private void LoadClothesType()
    {
        GameObject item00 = snapClothesType.transform.Find("List/Item_00").gameObject;
        bool firstItem = true;
        int labelType = 1;

        foreach (string value in GlobalVariables.storyBook.dicClothesType.Keys)
        {
            if (!firstItem)
            {
                GameObject listItem = Instantiate(item00, item00.transform.position,
                    item00.transform.rotation, snapClothesType.transform.GetChild(0));
                listItem.transform.GetComponentInChildren<Text>().text = labelType.ToString();
                listItem.name = GlobalVariables.storyBook.GetClothesType(value).idClothes;
            }
            else
            {
                firstItem = false;
                item00.transform.GetComponentInChildren<Text>().text = labelType.ToString();
                item00.name = GlobalVariables.storyBook.GetClothesType(value).idClothes;
            }
            labelType++;
        }
    }
    private void StartSetClothesType()
    {
        int childItem = 0;
        foreach (Transform item in snapClothesType.transform.Find("List"))
        {
            if (item.name == chooseClothesType)
            {
                snapClothesType.ChangePage(childItem);
                break;
            }
            childItem++;
        }
    }

    private void OnScrollSnapHairAccessories(int page)
    {
        // Same guard as hair types: only a page different from the last one handled updates the
        // choice and the actor.
        if (pageAccessories != page)
        {
            pageAccessories = page;
            chooseHairAccessories = snapHairAccessories.transform.GetChild(0).GetChild(page).name;
            Debug.Log("PageA: " + page);
            actorMe.SetAccessories(GlobalVariables.storyBook.GetHairAccessories(chooseHairAccessories));
        }
    }
    /// <summary>
    /// The first key's entry is labelled "X" and the counter only advances on clones, so keys [k0,
    /// k1, k2] are labelled X, 1 and 2.
    /// </summary>
    private void LoadHairAccessories()
    {
        GameObject item00 = snapHairAccessories.transform.Find("List/Item_00").gameObject;
        bool firstItem = true;
        int labelType = 1;

        foreach (string value in GlobalVariables.storyBook.dicHairAccessories.Keys)
        {
            if (!firstItem)
            {
                GameObject listItem = Instantiate(item00, item00.transform.position,
                    item00.transform.rotation, snapHairAccessories.transform.GetChild(0));
                listItem.transform.GetComponentInChildren<Text>().text = labelType.ToString();
                listItem.name = GlobalVariables.storyBook.GetHairAccessories(value).idAccessories;
                labelType++;
            }
            else
            {
                firstItem = false;
                item00.transform.GetComponentInChildren<Text>().text = "X";
                item00.name = GlobalVariables.storyBook.GetHairAccessories(value).idAccessories;
            }
        }
    }
    private void StartSetHairAccessories()
    {
        int childItem = 0;
        // Finds the saved accessory id among the list entries and scrolls to its index.
        foreach (Transform item in snapHairAccessories.transform.Find("List"))
        {
            if (item.name == chooseHairAccessories)
            {
                snapHairAccessories.ChangePage(childItem);
                break;
            }
            childItem++;
        }
    }

    /// <summary>
    /// Commits all five picks at once; before this, changes only alter the preview on actorMe.
    /// </summary>
    public void SetAllParamOK()
    {
        GlobalVariables.SetAvatartHairType(chooseHairType);
        GlobalVariables.SetAvatartHairColor(chooseHairColor);
        GlobalVariables.SetAvatartEyeColor(chooseEyeColor);
        GlobalVariables.SetAvatartClothesType(chooseClothesType);
        GlobalVariables.SetAvatartHairAccessories(chooseHairAccessories);
        actorMe.ChangeEmotion("Joy");
    }
}
