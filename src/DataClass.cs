using System.Collections.Generic;

public class DataClass
{

}

/// <summary>
/// Line je jedna linija u radnji, i prati strukuru u playmaker-u.
/// Line: {
/// - actor: actor koji govori,
/// - emotion: emocija koju Actor izrazava,
/// - textLine: tekst koji treba da se prikaze,
/// - actions: lista akcija koje se desavaju u toj liniji}
/// </summary>
public class Line
{
    public string textLine;
    public string actor;
    public GlobalEnum.ActorEmotion emotion;
    public List<ActionStory> actions;
    public Line()
    {
        textLine = string.Empty;
        actor = "me";
        emotion = GlobalEnum.ActorEmotion.Neutral;
        actions = new List<ActionStory>();
    }
}

/// <summary>
/// Answer predstavlja moguc odgovor koji je prikazan u ChoiceUI. 
/// Sadrzi idResponse koji znaci koji Response se ispisuje u TextBoxu. 
/// Actions je lista akcije ostvarenih u slucaju selekcije te opcije.
/// </summary>
public class Answer
{
    public string textAnswer;
    public int idResponse;
    public List<ActionStory> actions;
    public Answer()
    {
        textAnswer = string.Empty;
        idResponse = 0;
        actions = new List<ActionStory>();
    }
}

/// <summary>
/// Ova klasa contoliše jednu akciju. Akcija sadrzi functiju i parametre koji se proslede.
/// </summary>
public class ActionStory
{
    public string function;
    public List<string> listParameter;

    public ActionStory()
    {
        function = null;
        listParameter = new List<string>();
    }
    public ActionStory(string actionFormat)
    {
        function = null;
        listParameter = new List<string>();
        SetAction(actionFormat);
    }
    public void SetAction(string actionFormat)
    {
        if(actionFormat != null && actionFormat != string.Empty)
        {
             // Format is function_param1_param2; the first segment is the function and each later
             // segment is one string parameter.
             string[] tempArray = actionFormat.Split('_');
             if(tempArray.Length > 0)
            {
                function = tempArray[0];
                // An action with no parameters is logged as an error, yet its function name is
                // still kept.
                if(tempArray.Length>1)
                {
                    for(int i=1; i<tempArray.Length; i++)
                {
                    listParameter.Add(tempArray[i]);
                }
                }
                else
                {
                    UnityEngine.Debug.LogError("Action bez parametara: "+actionFormat);
                }
                
            }
            else
            {
                 UnityEngine.Debug.LogError("Action invalid format: "+actionFormat);
            }
        }
        else
        {
            UnityEngine.Debug.LogError("Action prazana string.");
        }
    }    
}

/// <summary>
/// Bazna klasa koja se nalazi u listi StoryScene.
/// Na osnovu type se vrsi cast u tacne klase.
/// </summary>
public class StoryItem
{
    public GlobalEnum.StoryItemType type;
    public StoryItem()
    {
        // With no type given an item counts as TheEnd, so an item left untyped ends the scene.
        type = GlobalEnum.StoryItemType.TheEnd;
    }

    public StoryItem(GlobalEnum.StoryItemType type)
    {
        this.type = type;
    }
}

/// <summary>
/// StoryItem u koji spada lista linija. Moze da se obradjuje kao Narator ili Response.
/// </summary>
public class StoryLine : StoryItem
{
    public List<Line> listLines;
    public StoryLine()
    {
        listLines = new List<Line>();
        type = GlobalEnum.StoryItemType.StoryLine;
    }
}

/// <summary>
/// StoryItem Narator u koji spada lista linija.
/// </summary>
public class Narator : StoryLine
{
    public Narator()
    {
        type = GlobalEnum.StoryItemType.Narator;
    }
}

/// <summary>
/// Response StoryItem u koji spada lista linija i index za koji Response je u pitanju.
/// Istim indeksom je povezan i mozda Answer u pripadajucoj listi.
/// </summary>
public class Response : StoryLine
{
    public int index;
    public Response()
    {
        type = GlobalEnum.StoryItemType.Response;
        index = 0;
    }
}

/// <summary>
/// Story item koji predstavlja pitanje i mogucnost odgovora.
/// Postoje dodatne funkcije za rad sa klasom.
/// </summary>
public class Choices : StoryItem
{
    private Answer selectedAnswer;
    public Line question;
    public List<Answer> listAnswers;
    public List<Response> listResponses;

    public Choices()
    {
        question = null;
        selectedAnswer = null;
        listAnswers = new List<Answer>();
        listResponses = new List<Response>();
        type = GlobalEnum.StoryItemType.Choices;
    }
    public void SetAnswer(int index)
    {
        SetAnswer(listAnswers[index]);
    }
    public void SetAnswer(Answer answer)
    {
        selectedAnswer = answer;
    }

    public Answer GetAnswerSelected()
    {
        // When no answer was chosen in this session, the index stored in the story book is used,
        // so a saved choice is restored.
        if (selectedAnswer == null && GlobalVariables.storyBook.GetCurrentAnswerIndex() >= 0)
        {
            SetAnswer(GlobalVariables.storyBook.GetCurrentAnswerIndex());
        }

        return selectedAnswer;
    }
    public int GetAnswerIndex()
    {
        // IndexOf does not throw; with no selection it returns -1 already.
        try
        {
            return listAnswers.IndexOf(selectedAnswer);
        }
        catch
        {
            return -1;
        }
    }

    public Response GetResponse()
    {
        // idResponse indexes listResponses, not Response.index; it throws if no answer is selected
        // or if the index is out of range.
        int i = selectedAnswer.idResponse;
        return listResponses[i];
    }

    public Line GetQuestion()
    {
        return question;
    }
}

/// <summary>
/// Scena story lista StoryItem-a sa dodatnim informacijama o danu trenutnom i nativnom.
/// </summary>
public class StoryScene
{
    public string nameChapter;
    public string nameScene;
    public bool isReal;
    public List<StoryItem> listStoryItems;
    public bool isLast;
    public StoryScene()
    {
        // Chapter and scene names are strings; "0" is the default chapter name.
        nameChapter = "0";
        nameScene = "scene";
        isReal = true;
        listStoryItems = new List<StoryItem>();
        isLast = false;
    }
}

/// <summary>
/// Chapter sadrzi imna, status, linkove i dictionalry za razi jezike. Svaki chapter izgleda kao lista nevezanih scena do iduceg chaptera.
/// </summary>
public class StoryChapter
{
    // Ovo je lista scena u TextBoxu koji linearno treba da se obidju.
    public List<StoryScene> listStoryScene;
    public Dictionary<string, string> dicNameLanguages;

    // Ovo se predstavlja u meniju
    public string name;
    public GlobalEnum.ChapterStatus state;
    public string linkios;
    public string linkgp;
    public StoryChapter()
    {
        listStoryScene = new List<StoryScene>();
        dicNameLanguages = new Dictionary<string, string>();
        name = "0";
        // New chapters start locked.
        state = GlobalEnum.ChapterStatus.Lock;
        linkios = string.Empty;
        linkgp = string.Empty;
    }
}

/// <summary>
/// Podaci o actoru: za svaku emociju lista slojeva animatora koji je prikazuju.
/// </summary>
public class ActorData
{
    public Dictionary<string, List<string>> dicEmoParameter;
    public ActorData()
    {
        dicEmoParameter = new Dictionary<string, List<string>>();
    }
}

/// <summary>
/// Boja za kosu ili oci; r, g, b su od 0 do 255, shader je "vivid" ili "hard".
/// </summary>
public class MyColor
{
    public string idCol;
    public UnityEngine.Color col;
    public string shader;
    public MyColor(string id, int r, int g, int b, string shader)
    {
        idCol = id;
        col = new UnityEngine.Color(r / 255f, g / 255f, b / 255f);
        this.shader = shader;
    }
}

/// <summary>
/// Frizura: imena objekata kose pozadi, napred i sa strane ("null" kada ga nema).
/// </summary>
public class HairType
{
    public string idHairType;
    public string back;
    public string front;
    public string side;
    public HairType(string id, string back, string front, string side)
    {
        idHairType = id;
        this.back = back;
        this.front = front;
        this.side = side;
    }
}

public class HairAccessories
{
    public string idAccessories;
    public string name;
    public HairAccessories(string id, string name)
    {
        idAccessories = id;
        this.name = name;
    }
}

public class ClothesType
{
    public string idClothes;
    public string name;
    public ClothesType(string id, string name)
    {
        idClothes = id;
        this.name = name;
    }
}
