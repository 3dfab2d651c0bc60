// The start: does Unity's part for the game's scripts and no more. When a scene loads it builds the objects
// that the scripts look up (there are no scene files), then it runs a frame after each typed command:
//   PATH Method [ARG]   sends Method to that object as a button or an animation event does
//                       (ARG a number, a word, or @PATH for another object)
//   type PATH TEXT      types TEXT into that object's Text, as into an input field
//   frames N | pause | resume | scene NAME | show PATH
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Anima2D;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// Builds, by scene name, the objects that the game scripts look up by name and path. Find resolves
/// those paths for the command loop in Program.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// One frame of game time is 1/30 s, about 0.0333 s. Main passes it to Host.RunFrame after
    /// every command.
    /// </summary>
    public const float FrameTime = 1f / 30f;

    // What the scenes were made with, beside the book: the languages, hair pieces, accessories and outfit parts.
    static readonly string[] Languages = { "en", "sr" };
    /// <summary>
    /// These are the Animator layer names of each actor. BuildActor gives "Neutral" a weight of 1
    /// and every other layer 0.
    /// </summary>
    static readonly string[] Layers = { "Neutral", "Smile", "Joy", "JoyEyes", "Talk", "HandInPocket" };
    static readonly string[] HairPieces = { "HairBack01", "HairBack02", "HairBack03", "HairFront01", "HairFront02", "HairFront03", "HairSide01" };
    static readonly string[] Accessories = { "none", "hair_front_02_hairclips", "CatEars" };
    static readonly string[] OutfitParts = { "LegL", "LegR", "SkirtFront", "SkirtBack", "SkirtL", "SkirtR", "Body", "Bow",
        "ForeArmL01Front", "ForeArmL01Back", "ForeArmUpL01", "ForeArmUpR01", "ForeArmR01Front", "ForeArmR01Back",
        "ForeArmSad", "UpperArmL01", "UpperArmR01", "PauldronR", "PauldronL" };

    /// <summary>
    /// Main hooks this to SceneManager.sceneLoaded, so it runs on each load. A scene name other
    /// than these four builds nothing and leaves the scene empty.
    /// </summary>
    public static void Build(Scene scene, LoadSceneMode mode)
    {
        switch (scene.name)
        {
            case "MainMenu": BuildMainMenu(); break;
            case "EditorCharacter": BuildEditorCharacter(); break;
            case "UnityChan": BuildStory(); break;
            case "EndMenu": BuildEndMenu(); break;
        }
    }

    // Finds an object by its path from a root object, whether active or not.
    public static GameObject Find(string path)
    {
        // The path splits into at most two parts. "Canvas/Options/Sound" gives the root "Canvas"
        // and the rest "Options/Sound", which Transform.Find follows level by level.
        string[] parts = path.Split('/', 2);
        // Only the active scene's root objects are searched. When root names repeat, the first
        // match wins.
        GameObject root = SceneManager.GetActiveScene().GetRootGameObjects().FirstOrDefault(g => g.name == parts[0]);
        // A one-part path returns the root itself, and an unknown root name returns null.
        if (root == null || parts.Length == 1) return root;
        Transform t = root.transform.Find(parts[1]);
        return t == null ? null : t.gameObject;
    }

    /// <summary>
    /// A null parent leaves the object at the scene root, which is where BuildEditorCharacter
    /// places its actor.
    /// </summary>
    static GameObject Child(Transform parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        go.transform.SetParent(parent);
        return go;
    }

    static T Add<T>(Transform parent, string name) where T : Component, new()
    {
        return Child(parent, name).AddComponent<T>();
    }

    /// <summary>
    /// Puts a Button and an Image on one object, with a child named "Text" that holds a Text.
    /// </summary>
    static Button TextButton(Transform parent, string name)
    {
        Button button = Add<Button>(parent, name);
        button.gameObject.AddComponent<Image>();
        Add<Text>(button.transform, "Text");
        return button;
    }

    static void BuildMainMenu()
    {
        GameObject app = new GameObject("Aplikacija");
        Aplikacija aplikacija = app.AddComponent<Aplikacija>();
        aplikacija.rateUrlGooglePlay = "market://details?id=com.example.story";
        aplikacija.moreGamesUrlGooglePlay = "market://search?q=pub:ExamplePublisher";
        HelpTest helpTest = app.AddComponent<HelpTest>();

        Transform canvas = new GameObject("Canvas").transform;
        // PopUp starts inactive until PopUpManager.ShowUpdate activates it.
        Child(canvas, "PopUp").AddComponent<PopUpManager>().gameObject.SetActive(false);
        Transform menu = Child(canvas, "MainMenu", typeof(RectTransform)).transform;
        TextButton(menu, "TestChapter");
        Transform scenes = Child(menu, "TestCoshka").transform;
        Transform items = Child(menu, "TestCoshkaItems").transform;
        // i runs from 0 to 17 inclusive, giving 18 buttons named "0" to "17" under TestCoshka and
        // another 18 under TestCoshkaItems.
        for (int i = 0; i <= 17; i++)
        {
            // button is declared inside the loop body, so each lambda below captures its own
            // button and not the last one.
            Button button = TextButton(scenes, i.ToString());
            // The listeners are added in this order: scene parameter, click sound, loading
            // "UnityChan", then choice sound.
            button.onClick.AddPersistentListener(() => helpTest.SetNextSceneParam(button.gameObject));
            button.onClick.AddPersistentListener(aplikacija.SoundClick);
            button.onClick.AddPersistentListener(() => SceneManager.LoadScene("UnityChan"));
            button.onClick.AddPersistentListener(aplikacija.SoundChoiceser);
            TextButton(items, i.ToString());
        }
        Child(menu, "TestON");

        AplicationOptionController options = Child(canvas, "Options").AddComponent<AplicationOptionController>();
        options.soundButton = Add<Image>(options.transform, "Sound");
        // These sprites carry only a name, which is what Show prints for them.
        options.sprtSoundOn = new Sprite { name = "SoundOn" };
        options.sprtSoundOff = new Sprite { name = "SoundOff" };
        options.curentlanguageImage = Add<Image>(options.transform, "Language");
        options.btnLanguageHolder = Child(options.transform, "Languages").transform;
        foreach (string code in Languages)
        {
            // Adds one image per language code, named by the code: "en" gets a sprite named
            // "Flag_en".
            Add<Image>(options.btnLanguageHolder, code).sprite = new Sprite { name = "Flag_" + code };
        }
        options.inputName = Add<Text>(options.transform, "Name");
        Add<Text>(canvas, "FPS").gameObject.AddComponent<HUDFPS>();

        GameObject eventSystem = new GameObject("EventSystem");
        eventSystem.AddComponent<EventSystem>();
        eventSystem.AddComponent<EventTest>();
    }

    static ActorControl BuildActor(Transform parent, string name, bool isMan)
    {
        GameObject actor = Child(parent, name);
        // Unity holds back Awake and OnEnable of components added to an inactive object until it
        // is activated. ActorControl therefore first runs after isMan, the materials and the eyes
        // are set.
        actor.SetActive(false);
        Animator anim = actor.AddComponent<Animator>();
        anim.layers.AddRange(Layers);
        // The weights list runs parallel to layers, giving [1, 0, 0, 0, 0, 0].
        anim.weights.AddRange(Layers.Select(l => l == "Neutral" ? 1f : 0f));
        Transform meshes = Child(actor.transform, "SpriteMeshes").transform;
        foreach (string hair in HairPieces)
        {
            Add<SpriteMeshInstance>(meshes, hair);
        }
        foreach (string accessory in Accessories)
        {
            // The accessory holders are plain objects such as "ACC_none". Only "ACC_CatEars" gets
            // meshes, below.
            Child(meshes, "ACC_" + accessory);
        }
        // meshes.Find needs the "ACC_CatEars" holder made by the loop above, so these lines must
        // come after it.
        Add<SpriteMeshInstance>(meshes.Find("ACC_CatEars"), "ACC_CatEarL");
        Add<SpriteMeshInstance>(meshes.Find("ACC_CatEars"), "ACC_CatEarR");
        Transform body = Child(meshes, "Body").transform;
        foreach (string part in OutfitParts)
        {
            // Outfit meshes sit under "SpriteMeshes/Body" with the prefix "OUTFIT_", e.g.
            // "OUTFIT_Bow".
            Add<SpriteMeshInstance>(body, "OUTFIT_" + part);
        }

        ActorControl control = actor.AddComponent<ActorControl>();
        control.isMan = isMan;
        control.hairVivid = new Material { name = "HairVivid" };
        control.hairHard = new Material { name = "HairHard" };
        control.eyeLeft = Add<SpriteRenderer>(actor.transform, "EyeLeft");
        control.eyeRight = Add<SpriteRenderer>(actor.transform, "EyeRight");
        actor.SetActive(true);
        return control;
    }

    static ScrollSnap TypeSnap(Transform canvas, string name)
    {
        ScrollSnap snap = Add<ScrollSnap>(canvas, name);
        // A type picker holds a single Text item at "List/Item_00".
        Add<Text>(Child(snap.transform, "List").transform, "Item_00");
        return snap;
    }

    static ScrollSnap ColorSnap(Transform canvas, string name)
    {
        ScrollSnap snap = Add<ScrollSnap>(canvas, name);
        // A color picker's item holds "Color0/Swatch" and "Color1/Swatch", each with an Image and
        // a Button.
        Transform item = Child(Child(snap.transform, "List").transform, "Item_00").transform;
        for (int i = 0; i < 2; i++)
        {
            GameObject swatch = Child(Child(item, "Color" + i).transform, "Swatch");
            swatch.AddComponent<Image>();
            swatch.AddComponent<Button>();
        }
        return snap;
    }

    static void BuildEditorCharacter()
    {
        // The actor is built at the scene root, not under the canvas.
        ActorControl me = BuildActor(null, "Me", false);
        GameObject canvas = new GameObject("Canvas");
        // The canvas stays inactive so that EditorChapterManager and MenuManager do not start
        // before their fields are assigned. It is activated at the end.
        canvas.SetActive(false);
        EditorChapterManager editor = canvas.AddComponent<EditorChapterManager>();
        canvas.AddComponent<MenuManager>();
        Child(canvas.transform, "InsertName").AddComponent<Animator>().gameObject.SetActive(false);
        editor.snapHairType = TypeSnap(canvas.transform, "HairType");
        editor.snapHairColor = ColorSnap(canvas.transform, "HairColor");
        editor.snapEyeColor = ColorSnap(canvas.transform, "EyeColor");
        editor.snapClothesType = TypeSnap(canvas.transform, "ClothesType");
        editor.snapHairAccessories = TypeSnap(canvas.transform, "HairAccessories");
        // The editor gets the same Material objects that the actor holds.
        editor.hairVivid = me.hairVivid;
        editor.hairHard = me.hairHard;
        editor.actorMe = me;
        editor.btnReset = Add<Button>(canvas.transform, "Reset");
        editor.textMyAvatarName = Add<Text>(canvas.transform, "AvatarName");
        Add<Text>(canvas.transform, "InputAvatarName");
        canvas.SetActive(true);
    }

    static void BuildStory()
    {
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<ScenaControler>();
        canvas.AddComponent<AnimationEventController>();
        Transform talk = Child(Child(canvas.transform, "Panel").transform, "Talk").transform;
        // Actor_Text gets a CanvasGroup and sits 300 units below Talk.
        Child(talk, "Actor_Text").AddComponent<CanvasGroup>().transform.localPosition = new Vector3(0f, -300f, 0f);
        Child(talk, "BackgroundProlog");
        Child(talk, "ChapterName");
        TextBox textBox = Add<TextBox>(talk, "TextBox");
        textBox.textLine = textBox.gameObject.AddComponent<Text>();
        // ButtonNext calls TextBox.Next through a plain AddListener.
        Add<Button>(talk, "ButtonNext").onClick.AddListener(textBox.Next);

        GameObject app = new GameObject("Aplikacija");
        app.AddComponent<Aplikacija>();
        // StoryManager receives the TextBox directly instead of searching for it.
        app.AddComponent<StoryManager>()._textBox = textBox;
        app.AddComponent<ActorManager>();

        // ActorManager looks under "Actors" for "Actor_" plus the line's actor, so a line whose
        // actor is "Me" finds Actor_Me.
        Transform actors = new GameObject("Actors").transform;
        GameObject actorMe = Child(actors, "Actor_Me");
        actorMe.AddComponent<AnimationEventController>();
        // Actor_Me stands 200 units left of the Actors origin, and Actor_Hiroki stands 200 units
        // right of it.
        actorMe.transform.localPosition = new Vector3(-200f, 0f, 0f);
        BuildActor(actorMe.transform, "Waifu", false);
        GameObject actorHiroki = Child(actors, "Actor_Hiroki");
        actorHiroki.AddComponent<AnimationEventController>();
        actorHiroki.transform.localPosition = new Vector3(200f, 0f, 0f);
        BuildActor(actorHiroki.transform, "HirokiSchool", true);
        // Choiceser gets only an AnimationEventController.
        Child(actors, "Choiceser").AddComponent<AnimationEventController>();
    }

    static void BuildEndMenu()
    {
        // The end menu builds only the two objects its scripts look up.
        new GameObject("Aplikacija").AddComponent<Aplikacija>();
        new GameObject("Canvas").AddComponent<ScenaControler>();
    }
}

public static class Program
{
    public static void Main()
    {
        // The handler is subscribed before the first LoadScene so that the main menu is built as
        // well.
        SceneManager.sceneLoaded += Scenes.Build;
        SceneManager.LoadScene("MainMenu");
        // One frame runs before any command is read.
        Host.RunFrame(Scenes.FrameTime);
        string line;
        // Reads commands until input ends.
        while ((line = Console.ReadLine()) != null)
        {
            // The split keeps at most three words, and the third keeps the rest of the line with
            // its spaces. "type Canvas/Options/Name Ana Marija" sets the text to "Ana Marija".
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            switch (words[0])
            {
                case "frames":
                    // The loop runs N-1 frames, and the frame after the switch makes N. "frames 5"
                    // gives 4 + 1 = 5 frames.
                    for (int i = 1; i < int.Parse(words[1]); i++) Host.RunFrame(Scenes.FrameTime);
                    break;
                case "pause":
                case "resume":
                    // "pause" passes true and "resume" passes false.
                    Host.ApplicationPause(words[0] == "pause");
                    break;
                case "scene":
                    // The new scene's objects come from Scenes.Build through sceneLoaded.
                    SceneManager.LoadScene(words[1]);
                    break;
                case "show":
                case "type":
                    GameObject target = Scenes.Find(words[1]);
                    if (target == null) Console.WriteLine("No object " + words[1]);
                    else if (words[0] == "show") Show(target);
                    else target.GetComponent<Text>().text = words.Length > 2 ? words[2] : "";
                    break;
                default:
                    GameObject receiver = Scenes.Find(words[0]);
                    if (receiver == null) Console.WriteLine("No object " + words[0]);
                    else if (words.Length > 1) receiver.SendMessage(words[1], words.Length > 2 ? Argument(words[2]) : null);
                    break;
            }
            Host.RunFrame(Scenes.FrameTime);
        }
    }

    static object Argument(string word)
    {
        int number;
        if (int.TryParse(word, out number)) return number;
        if (!word.StartsWith("@")) return word;
        GameObject go = Scenes.Find(word.Substring(1));
        if (go == null) Console.WriteLine("No object " + word.Substring(1));
        return go;
    }

    // Prints the object's components and their public values, as Unity's inspector shows them.
    static void Show(GameObject go)
    {
        // Prints a first line such as "Options at (0.0, 0.0, 0.0), children: Sound, Language,
        // Languages, Name".
        Console.WriteLine(go.name + (go.activeSelf ? "" : " (inactive)") + " at " + go.transform.localPosition
            + ", children: " + string.Join(", ", go.transform.Cast<Transform>().Select(t => t.name)));
        // Transform is left out because its position and children are already printed above.
        foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            Console.WriteLine("  " + c.GetType().Name);
            // Only public instance fields are listed, not properties.
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Console.WriteLine("    " + f.Name + ": " + Format(f.GetValue(c)));
            }
        }
    }

    static string Format(object value)
    {
        // Unity's == on UnityEngine.Object also reports destroyed objects as null, so those print
        // as "None".
        if (value is UnityEngine.Object) return ((UnityEngine.Object)value) == null ? "None" : ((UnityEngine.Object)value).name;
        // Strings are excluded because they enumerate as characters. Other collections print
        // recursively, e.g. "[Neutral, Smile]".
        if (value is IEnumerable && !(value is string)) return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Format)) + "]";
        return value == null ? "None" : value.ToString();
    }
}
