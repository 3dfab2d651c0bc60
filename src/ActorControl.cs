/*
 * Drives one animated 2D character: it crossfades Animator layer weights between emotions, fades
 * single overlay layers such as talking in and out, and swaps outfit meshes, hair, accessories and
 * eye colour. Awake caches the Animator and start position and, for the object named "Me", sorts
 * the SpriteMeshes children into hair and accessory lists. Start then looks up this actor's
 * ActorData in the global story book, so emotion changes need Start to have run first.
 * ChangeEmotion and Talk start named coroutines that share the layer lists and the singleLayer
 * field, stopping their earlier runs first. A static test actor lets UI buttons drive one chosen
 * actor.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Anima2D;

public class ActorControl : MonoBehaviour
{

    // Character Emotions
    GlobalEnum.ActorEmotion emoCurrent;
    GlobalEnum.ActorEmotion emoToChange;
    /// <summary>
    /// Animator layer names for emoCurrent and emoToChange, taken from myActorData.dicEmoParameter;
    /// both stay null until the first emotion change that differs from the last target.
    /// </summary>
    List<string> listEmoCurrent;
    List<string> listEmoToChange;


    public bool isMan = false;
    /// <summary>
    /// Weight change per second for emotion crossfades; at 4 a full fade takes about a quarter of a
    /// second.
    /// </summary>
    public float speed = 4f;

    Animator anim;

    /// <summary>
    /// Layer faded by the single-layer coroutines; Talk and HandInPocket set it before starting
    /// them, and the coroutines read it on every frame, so changing it mid-fade redirects the
    /// running fade.
    /// </summary>
    string singleLayer = "none";
    /// <summary>
    /// Multiplier on the 0.5-per-second base rate of single-layer fades; Talk sets it to 4 and
    /// HandInPocket keeps whatever was last set.
    /// </summary>
    float singleLayerSpeed = 1f;

    Vector3 startPosition;

    // IMPORTANT FOR DATA
    public ActorData myActorData;

    // HAIR
    public Material hairVivid;
    public Material hairHard;

    /// <summary>
    /// Filled only in Awake for the object named "Me", from children of SpriteMeshes whose names
    /// start with "Hair" or "ACC_".
    /// </summary>
    List<GameObject> listHair;
    List<GameObject> listAccessories;

    public SpriteRenderer eyeLeft;
    public SpriteRenderer eyeRight;


    // TEST AREA
    public static ActorControl tempTestActor = null;
    public bool isTalk = false;
    // TEST END

    void Awake()
    {

        anim = GetComponent<Animator>();
        // Kept so ResetLocalPosition can return the actor to where it stood when it woke.
        startPosition = transform.localPosition;
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "scene_Test")
        {
        }
        if (gameObject.name == "Me")
        {

            listHair = new List<GameObject>();
            listAccessories = new List<GameObject>();
            foreach (Transform child in transform.Find("SpriteMeshes"))
            {
                // The first four characters of each child name sort it; children matching neither
                // prefix go into neither list.
                if (child.name.Substring(0, 4) == "ACC_")
                {
                    listAccessories.Add(child.gameObject);
                }
                else if (child.name.Substring(0, 4) == "Hair")
                {
                    listHair.Add(child.gameObject);
                }
            }
        }
    }

    void Start()
    {
        // When this scene is opened directly the story book may not exist yet, so it is created
        // and read here before the actor data lookup below.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "UnityChan")
        {
            if (GlobalVariables.storyBook == null)
            {
                GlobalVariables.storyBook = new StoryBook();
                Parser.ReadXMLBook();
            }
        }
        string name = gameObject.name;

        // Several scene objects share one ActorData entry: "Waifu" maps to "Me" and both Hiroki
        // variants to "Hiroki"; any other object uses its own name as the key, and a key missing
        // from dicActorsData throws.
        if (name == "Waifu")
        {
            name = "Me";
        }
        else if (name == "HirokiSchool" || name == "HirokiFantasy")
        {
            name = "Hiroki";
        }
        myActorData = GlobalVariables.storyBook.dicActorsData[name];
        Debug.Log("ActorControlStart : " + gameObject.name);
    }

    public void ResetLocalPosition()
    {
        transform.localPosition = startPosition;
    }

    public void ChangeEmotion(string emotion)
    {
        // Stopping by name works because the coroutine is always started with the same string.
        StopCoroutine("ChangeEmotionWeightSmooth");
        // A crossfade that is cut off is first settled at its end weights, so no layer of the
        // emotion that was fading out stays at partial weight.
        if (listEmoToChange != null)
        {
            foreach (string emotoToLoop in listEmoToChange)
            {
                SetEmoLayer(emotoToLoop, 1);
            }
            foreach (string emotoToLoop in listEmoCurrent)
            {
                SetEmoLayer(emotoToLoop, 0);
            }
        }
        // The name is turned into an enum index; an unknown name logs an error and yields the
        // count of names.
        GlobalEnum.ActorEmotion emoNext = (GlobalEnum.ActorEmotion)GetEnumType(emotion, typeof(GlobalEnum.ActorEmotion));
        // The previous target becomes the emotion to fade out, so asking for the same emotion
        // twice leaves current and target equal and starts no fade.
        emoCurrent = emoToChange;
        emoToChange = emoNext;
        if (emoCurrent != emoToChange)
        {


            // Both emotion names must be keys of dicEmoParameter; each list holds the Animator
            // layers that emotion uses.
            listEmoCurrent = myActorData.dicEmoParameter[emoCurrent.ToString()];
            listEmoToChange = myActorData.dicEmoParameter[emoToChange.ToString()];


            StartCoroutine("ChangeEmotionWeightSmooth");
        }
    }

    void SetTriggerAfter()
    {
        // Fires the trigger named exactly after the target emotion, unlike the "Trigger_" plus
        // layer triggers the crossfade uses.
        anim.SetTrigger(emoToChange.ToString());
        Debug.Log("3. " + emoCurrent.ToString() + " -> " + emoToChange);
    }

    /// <summary>
    /// Each frame the target layers rise from 0 and the current layers fall from 1 by
    /// Time.deltaTime * speed, clamped before being applied, and on the first frame "Trigger_" plus
    /// each layer name is fired for both lists. At 60 fps and speed 4 each step is about 0.067, so
    /// the loop ends after roughly 16 frames, once the target weight passes 1.01 or the current
    /// weight drops under -0.01.
    /// </summary>
    IEnumerator ChangeEmotionWeightSmooth()
    {
        float wCurrent = 1;
        float wToChange = 0;
        bool firstFrame = true;

        while (wToChange < 1.01f && wCurrent > -0.01f)
        {
            if (listEmoToChange != null)
            {
                foreach (string emotoToLoop in listEmoToChange)
                {
                    wToChange = wToChange > 1 ? 1 : wToChange;

                    SetEmoLayer(emotoToLoop, wToChange);
                    if (firstFrame)
                    {
                        anim.SetTrigger("Trigger_" + emotoToLoop);
                    }
                }
                wToChange += Time.deltaTime * speed;
            }
            if (listEmoCurrent != null)
            {
                foreach (string emotoToLoop in listEmoCurrent)
                {
                    wCurrent = wCurrent < 0.01 ? 0 : wCurrent;

                    SetEmoLayer(emotoToLoop, wCurrent);
                    if (firstFrame)
                    {
                        anim.SetTrigger("Trigger_" + emotoToLoop);
                    }
                }
                wCurrent -= Time.deltaTime * speed;
            }

            firstFrame = false;
            yield return null;
        }

        // The loop stops with weights just past their bounds, so exact end weights are set here; a
        // layer in both lists ends at 0 because the current list is applied last.
        foreach (string emotoToLoop in listEmoToChange)
        {
            SetEmoLayer(emotoToLoop, 1);
        }
        foreach (string emotoToLoop in listEmoCurrent)
        {
            SetEmoLayer(emotoToLoop, 0);
        }

        yield return null;
    }

    void SetEmoLayer(string layerName, float w)
    {
        // Layers are looked up by name on every call, so names in dicEmoParameter must match the
        // Animator's layer names.
        int layerIndex = anim.GetLayerIndex(layerName);
        anim.SetLayerWeight(layerIndex, w);
    }

    float GetEmoLayer(string layerName)
    {
        int layerIndex = anim.GetLayerIndex(layerName);
        return anim.GetLayerWeight(layerIndex);
    }

    /// <summary>
    /// Linear search of the enum's declared names for an exact, case-sensitive match, returning its
    /// position; that equals the numeric value only with default numbering. With no match it logs
    /// an error and returns the number of names.
    /// </summary>
    public static int GetEnumType(string type, System.Type enumType)
    {
        string[] enumList = System.Enum.GetNames(enumType);

        int i = 0;

        foreach (string s in enumList)
        {
            if (s == type)
            {
                return i;
            }
            i++;
        }

        Debug.LogError("GetEnumType : _" + type + "_");
        return i;
    }

    // One Layer Smooth
    IEnumerator ChangeSingleWeightSmoothON()
    {
        // Starts from the layer's present weight, so an interrupted fade continues from there
        // instead of jumping to 0. With singleLayerSpeed 4 the step is 2 per second, so 0 to 1
        // takes about half a second, and the final exact 1 covers the overshoot.
        float w = GetEmoLayer(singleLayer);

        while (w < 1.01)
        {
            SetEmoLayer(singleLayer, w);
            w += Time.deltaTime * 0.5f * singleLayerSpeed;
            yield return null;
        }
        SetEmoLayer(singleLayer, 1);

        yield return null;
    }

    IEnumerator ChangeSingleWeightSmoothOFF()
    {
        // Mirror of the fade-in: falls from the present weight and finishes by setting exactly 0.
        float w = GetEmoLayer(singleLayer);

        while (w > -0.01)
        {
            SetEmoLayer(singleLayer, w);
            w -= Time.deltaTime * 0.5f * singleLayerSpeed;
            yield return null;
        }
        SetEmoLayer(singleLayer, 0);

        yield return null;
    }

    // JUST TALK
    public void Talk(bool isOn)
    {
        singleLayerSpeed = 4;
        singleLayer = "Talk";
        if (isOn)
        {
            // Both fades are stopped before one starts, so an opposing fade on the same layer
            // cannot keep working against it.
            StopCoroutine("ChangeSingleWeightSmoothON");
            StopCoroutine("ChangeSingleWeightSmoothOFF");
            StartCoroutine("ChangeSingleWeightSmoothON");
        }
        else
        {
            StopCoroutine("ChangeSingleWeightSmoothOFF");
            StopCoroutine("ChangeSingleWeightSmoothON");
            StartCoroutine("ChangeSingleWeightSmoothOFF");
        }
    }

    public void HandInPocket()
    {
        if (isMan)
        {
            // Only male actors get this layer; the fade runs at whatever singleLayerSpeed was last
            // set, 1 until Talk sets 4, and it shares singleLayer with Talk, so both cannot fade
            // at once.
            singleLayer = "HandInPocket";
            StopCoroutine("ChangeSingleWeightSmoothON");
            StartCoroutine("ChangeSingleWeightSmoothON");
        }
        else
        {
        }
    }

    

    /// <summary>
    /// Applies one outfit name to each listed body part; every part loads and assigns on its own,
    /// so a failing part is logged and the rest still change.
    /// </summary>
    public void SetClothes(string clothesNames)
    {
        Debug.Log("SetClothes: " + clothesNames);


        SetClothesPart("LegL", clothesNames);
        SetClothesPart("LegR", clothesNames);

        SetClothesPart("SkirtFront", clothesNames);
        SetClothesPart("SkirtBack", clothesNames);
        SetClothesPart("SkirtL", clothesNames);
        SetClothesPart("SkirtR", clothesNames);

        SetClothesPart("Body", clothesNames);
        SetClothesPart("Bow", clothesNames);


        SetClothesPart("ForeArmL01", clothesNames);
        SetClothesPart("ForeArmUpL01", clothesNames);
        SetClothesPart("ForeArmUpR01", clothesNames);
        SetClothesPart("ForeArmR01", clothesNames);
        SetClothesPart("ForeArmSad", clothesNames);

        SetClothesPart("UpperArmL01", clothesNames);
        SetClothesPart("UpperArmR01", clothesNames);

        SetClothesPart("PauldronR", clothesNames);
        SetClothesPart("PauldronL", clothesNames);

    }

    void SetClothesPart(string part, string outfit)
    {
        try
        {

            // Example: outfit "School", part "Body" loads
            // "Outfits/Fantasy/School/OutfitsFantasySchoolBody" from Resources and assigns it to
            // "SpriteMeshes/Body/OUTFIT_Body".
            string clothName = "Outfits/Fantasy/"+outfit+ "/OutfitsFantasy" + outfit + part;


            SpriteMesh spriteMesh = Resources.Load<SpriteMesh>(clothName);

            string pathToSpriteNornal = "SpriteMeshes/Body/OUTFIT_" + part;

            // The two forearm parts have separate Front and Back instances that both get the same
            // mesh; the path is then pointed at the Back one.
            if (part == "ForeArmL01" || part == "ForeArmR01")
            {
                SpriteMeshInstance spriteInstanceFront = transform.Find(pathToSpriteNornal + "Front").GetComponent<SpriteMeshInstance>();
                spriteInstanceFront.spriteMesh = spriteMesh;
                pathToSpriteNornal = pathToSpriteNornal + "Back";
            }

            SpriteMeshInstance spriteInstanceNormal = transform.Find(pathToSpriteNornal).GetComponent<SpriteMeshInstance>();
            spriteInstanceNormal.spriteMesh = spriteMesh;

        }
        catch
        {
            // A missing child makes Find return null and GetComponent throw, which lands here and
            // is only logged.
            Debug.LogError("SetClothesPart( " + part + ", " + outfit + ")");
        }
    }

    ////// ***************************************** CLOATHES ****************************



    // HAIR

    public void RandomHairColor()
    {

    }

    /// <summary>
    /// Hair objects with children are coloured through their children only, childless ones
    /// directly; both cat ears are coloured as well, so they follow the hair colour.
    /// </summary>
    public void SetHairColor(MyColor mCol)
    {
        Transform spriteMeshes = transform.Find("SpriteMeshes");
        foreach (GameObject h in listHair)
        {
            if (h.transform.childCount > 0)
            {
                foreach (Transform child in h.transform)
                {
                    SetHairColorOnObject(mCol, child.gameObject);
                }
            }
            else
            {
                SetHairColorOnObject(mCol, h);
            }
        }

        //KITTY
        SetHairColorOnObject(mCol, spriteMeshes.Find("ACC_CatEars/ACC_CatEarL").gameObject);
        SetHairColorOnObject(mCol, spriteMeshes.Find("ACC_CatEars/ACC_CatEarR").gameObject);


    }

    void SetHairColorOnObject(MyColor mCol, GameObject g)
    {
        g.GetComponent<SpriteMeshInstance>().color = mCol.col;
        // Any shader value other than "vivid" gets the hard material.
        if (mCol.shader == "vivid")
        {
            g.GetComponent<SpriteMeshInstance>().sharedMaterial = hairVivid;
        }
        else
        {
            g.GetComponent<SpriteMeshInstance>().sharedMaterial = hairHard;
        }
    }

    /// <summary>
    /// Only hair objects named by back, front or side stay active, every other one is hidden; the
    /// "null" string for an absent part matches no object unless one carries that name.
    /// </summary>
    public void SetHair(HairType hairType)
    {
        foreach (GameObject go in listHair)
        {
            if (hairType.back == go.name)
            {
                go.SetActive(true);
            }
            else if (hairType.front == go.name)
            {
                go.SetActive(true);
            }
            else if (hairType.side == go.name)
            {
                go.SetActive(true);
            }
            else
            {
                go.SetActive(false);
            }

        }

    }

    /// <summary>
    /// At most one accessory stays active: the one named "ACC_" plus the given name.
    /// </summary>
    public void SetAccessories(HairAccessories hairAccessories)
    {
        foreach (GameObject go in listAccessories)
        {

            if (go.name == "ACC_" + hairAccessories.name)
            {
                go.SetActive(true);
            }
            else
            {
                go.SetActive(false);
            }

        }
    }

    public void SetEyeColor(Color col)
    {
        eyeLeft.material.color = col;
        eyeRight.material.color = col;
    }

    /// <summary>
    /// Any type other than "Casual" falls back to the default look, which differs from the casual
    /// one only in loading the "School" outfit.
    /// </summary>
    public void SetRealClothesActorMe(string type)
    {
        if (type == "Casual")
        {
            SetCasualActorMe();
        }
        else
        {
            SetDefaultActorMe();
        }

    }

    void SetDefaultActorMe()
    {
        SetHair(new HairType("1000", "HairBack03", "HairFront02", "null"));
        // MyColor divides each channel by 255, so 152, 77, 19 becomes about 0.596, 0.302, 0.075.
        SetHairColor(new MyColor("1000", 152, 77, 19, "hard"));
        SetEyeColor(new Color(0.7411765f, 0.4509804f, 0.29411766f));
        SetClothes("School");
        SetAccessories(new HairAccessories("1000", "hair_front_02_hairclips"));
    }

    void SetCasualActorMe()
    {
        SetHair(new HairType("1000", "HairBack03", "HairFront02", "null"));
        SetHairColor(new MyColor("1000", 152, 77, 19, "hard"));
        SetEyeColor(new Color(0.7411765f, 0.4509804f, 0.29411766f));
        SetClothes("Casual");
        SetAccessories(new HairAccessories("1000", "hair_front_02_hairclips"));
    }

    // TEST AREA

    public void SetTestActor()
    {
        // The previous test actor is hidden and its talking flag carried over before this actor
        // takes its place.
        if (tempTestActor != null)
        {
            RemoveTestActor(tempTestActor);
            isTalk = tempTestActor.isTalk;
        }

        tempTestActor = this;
        tempTestActor.gameObject.SetActive(true);
        tempTestActor.RefreshTalk();

    }

    void RemoveTestActor(ActorControl ac)
    {
        ac.gameObject.SetActive(false);
    }


    /// <summary>
    /// The emotion name is the text of the button's child Text, checked against the test actor's
    /// dicEmoParameter first, so unknown names are only logged.
    /// </summary>
    public void SetTestEmo(Button b)
    {
        if (tempTestActor != null)
        {
            if (tempTestActor.myActorData != null)
            {
                if (tempTestActor.myActorData.dicEmoParameter.ContainsKey(
                    b.GetComponentInChildren<Text>().text))
                {
                    tempTestActor.ChangeEmotion(b.GetComponentInChildren<Text>().text);

                }
                else
                {
                    Debug.LogError("Emotion : " + b.GetComponentInChildren<Text>().text + " : doesnt exist!!!");
                }
            }
        }
    }

    /// <summary>
    /// The button's name is its step in a six-outfit cycle: each press applies one outfit and
    /// renames the button to the next step, wrapping from 6 to 1; any other name does nothing.
    /// </summary>
    public void SetTestClothes(Button b)
    {
        switch (b.name)
        {
            case "1":
                SetClothes("Crimson");
                b.name = "2";
                break;
            case "2":
                SetClothes("Lavander");
                b.name = "3";
                break;
            case "3":
                SetClothes("Turquoise");
                b.name = "4";
                break;
            case "4":
                SetClothes("Hazel");
                b.name = "5";
                break;
            case "5":
                SetClothes("School");
                b.name = "6";
                break;
            case "6":
                SetClothes("Casual");
                b.name = "1";
                break;
            default:
                break;
        }

    }

    public void TestTalk(Button b)
    {

        // The button colour holds the state: a green button (green channel above 0) starts talking
        // and turns red, a red one stops talking and turns green.
        if (b.image.color.g > 0)
        {
            tempTestActor.isTalk = true;
            b.image.color = Color.red;
        }
        else
        {
            tempTestActor.isTalk = false;
            b.image.color = Color.green;
        }
        tempTestActor.RefreshTalk();
    }

    /// <summary>
    /// Reads this instance's isTalk but applies it to the shared test actor; SetTestActor calls it
    /// on the actor that has just become the test actor, where both are the same.
    /// </summary>
    public void RefreshTalk()
    {
        if (isTalk)
        {
            tempTestActor.Talk(true);
        }
        else
        {
            tempTestActor.Talk(false);
        }
    }

}
