using System.Collections.Generic;

/// <summary>
/// Knjiga price: chapteri sa scenama, podaci o actorima, liste za avatar i trenutno mesto u prici.
/// Mesto (chapter, scena, story item, odgovor, linija) pokazuje na sledecu liniju za ispis.
/// </summary>
public class StoryBook
{
    public List<StoryChapter> listChapter;
    public Dictionary<string, ActorData> dicActorsData;

    public Dictionary<string, HairType> dicHairType;
    public Dictionary<string, MyColor> dicColorHair;
    public Dictionary<string, MyColor> dicColorEye;
    public Dictionary<string, ClothesType> dicClothesType;
    public Dictionary<string, HairAccessories> dicHairAccessories;

    private int currentChapter = 0;
    private int currentScene = 0;
    private int currentStoryItem = 0;
    // -1: nije izabran odgovor
    private int currentAnswerIndex = -1;
    private int currentLine = 0;

    public StoryBook()
    {
        listChapter = new List<StoryChapter>();
        dicActorsData = new Dictionary<string, ActorData>();
        dicHairType = new Dictionary<string, HairType>();
        dicColorHair = new Dictionary<string, MyColor>();
        dicColorEye = new Dictionary<string, MyColor>();
        dicClothesType = new Dictionary<string, ClothesType>();
        dicHairAccessories = new Dictionary<string, HairAccessories>();
    }

    public int numberOfStoryChapter
    {
        get { return listChapter.Count; }
    }

    public HairType GetHairType(string key) { return dicHairType[key]; }
    public MyColor GetHairColor(string key) { return dicColorHair[key]; }
    public MyColor GetEyeColor(string key) { return dicColorEye[key]; }
    public ClothesType GetClothesType(string key) { return dicClothesType[key]; }
    public HairAccessories GetHairAccessories(string key) { return dicHairAccessories[key]; }

    public void SetCurrentChapter(int chapter) { currentChapter = chapter; }
    public void SetCurrentScene(int scene) { currentScene = scene; }
    public void SetCurrentStoryItem(int storyItem) { currentStoryItem = storyItem; }
    public void SetCurrentAnswerIndex(int answer) { currentAnswerIndex = answer; }
    public void SetCurrentLine(int line) { currentLine = line; }

    public int GetCurrentChapterIndex() { return currentChapter; }
    public int GetCurrentSceneIndex() { return currentScene; }
    public int GetCurrentStoryItemIndex() { return currentStoryItem; }
    public int GetCurrentAnswerIndex() { return currentAnswerIndex; }
    public int GetCurrentLineIndex() { return currentLine; }

    /// <summary>
    /// Redni broj trenutnog chaptera, od 1.
    /// </summary>
    public int GetCurrentNumOfChapter()
    {
        return currentChapter + 1;
    }

    /// <summary>
    /// Brise ucitane story iteme svih scena, da bi se sledeci put procitali na trenutnom jeziku.
    /// </summary>
    public void ClearAllStoryItems()
    {
        foreach (StoryChapter chapter in listChapter)
        {
            foreach (StoryScene scene in chapter.listStoryScene)
            {
                scene.listStoryItems.Clear();
            }
        }
    }

    /// <summary>
    /// Trenutna scena; njeni story itemi se citaju iz knjige kada zatrebaju (lista je prazna).
    /// </summary>
    public StoryScene GetCurrentStoryScene()
    {
        StoryScene scene = listChapter[currentChapter].listStoryScene[currentScene];
        if (scene.listStoryItems.Count == 0)
        {
            Parser.ReadStoryItems(scene, currentChapter, currentScene);
        }
        return scene;
    }

    /// <summary>
    /// Trenutni story item, ili null posle poslednjeg u sceni.
    /// </summary>
    public StoryItem GetCurrentStoryItem()
    {
        List<StoryItem> items = GetCurrentStoryScene().listStoryItems;
        return currentStoryItem < items.Count ? items[currentStoryItem] : null;
    }

    /// <summary>
    /// Linije trenutnog story itema: za Choices pitanje, pa linije Response-a izabranog odgovora.
    /// </summary>
    public List<Line> GetCurrentLines()
    {
        List<Line> lines = new List<Line>();
        StoryItem item = GetCurrentStoryItem();
        if (item is StoryLine)
        {
            lines.AddRange(((StoryLine)item).listLines);
        }
        else if (item is Choices)
        {
            Choices choices = (Choices)item;
            lines.Add(choices.GetQuestion());
            if (choices.GetAnswerSelected() != null)
            {
                lines.AddRange(choices.GetResponse().listLines);
            }
        }
        return lines;
    }

    /// <summary>
    /// Linija na trenutnom mestu, ili null kada je mesto posle linija story itema.
    /// </summary>
    public Line GetCurrentLine()
    {
        List<Line> lines = GetCurrentLines();
        return currentLine < lines.Count ? lines[currentLine] : null;
    }
}
