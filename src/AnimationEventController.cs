using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Controller za animacije (Animation Event). 
/// </summary>
public class AnimationEventController : MonoBehaviour
{

    private ScenaControler _scenaControler;
    private StoryManager _storyManager;
    private ActorManager _actorManager;


    private void Start()
    {
        _scenaControler = GameObject.Find("Canvas").GetComponent<ScenaControler>();
        // These menu scenes have no "Aplikacija" object, so both managers stay null there and the
        // story callbacks must not fire in them.
        if (SceneManager.GetActiveScene().name != "MainMenu"
                && SceneManager.GetActiveScene().name != "EndMenu"
                && SceneManager.GetActiveScene().name != "EditorCharacter")
        {
            _storyManager = GameObject.Find("Aplikacija").GetComponent<StoryManager>();
            _actorManager = GameObject.Find("Aplikacija").GetComponent<ActorManager>();
        }
    }

    /// <summary>
    /// Odlazak na sledeci scenario. Koristi se u animacijam svugde gde posle izvesnekakve animacije treba da se ode na sledeci scenario.
    /// </summary>
    public void GoToNextScene()
    {

        // isNextScene picks the target: 3 the character editor, 2 the end menu, 1 the next scene,
        // and any other value home.
        if (GlobalVariables.isNextScene == 3)
        {
            _scenaControler.GoToEditorCharacterAfterAnim();
        }
        else if (GlobalVariables.isNextScene == 2)
        {
            _scenaControler.GoToEndMenuAfterAnim();
        }
        else if (GlobalVariables.isNextScene == 1)
        {
            _scenaControler.GoToNextSceneAfterAnima();
        }
        else
        {
            _scenaControler.GoToHomeAfterAnim();
        }
    }

    /// <summary>
    /// Funkcija koja se poziva na kraju animacije za Actora koji izlazi sa scene. Koristi se u animaciji Izlazenja sa desne strane na levu stranu.
    /// </summary>
    public void ActorFinishLeftToRigh()
    {
        Transform currentActor = gameObject.transform;
        // The "Choiceser" object uses the same animations but has no actor to reset.
        if (currentActor != null && gameObject.name != "Choiceser")
        {
            if (currentActor.name == "Actor_Me")
            {
                // Poziv koji resetuje TextBox
                _storyManager._textBox.SetPosition(currentActor);
            }
            else
            {
                Debug.Log("-+-" + currentActor.name + " izlazi sa scene");
            }
        }
    }

    /// <summary>
    /// Funkcija koja se poziva na kraju animacije za Actora koji izlazi sa scene. Koristi se u animaciji Izlazenja sa leve strane na desnu stranu.
    /// </summary>
    public void ActorFinishRightToLeft()
    {
        Transform currentActor = gameObject.transform;

        if (currentActor != null && gameObject.name != "Choiceser")
        {
            if (currentActor.name != "Actor_Me")
            {
                _storyManager._textBox.AnimScaleFinish();
            }
            else
            {
                Debug.Log("-+-" + currentActor.name + " izlazi sa scene");
            }
        }
    }

    //ako je 0 nije se potvrdio prethodni odgovor i treba odma da se ispise dijalog zato se prosledjuje flag
    public void AnswerShow(int i)
    {
        _storyManager.AnswerAnimation(i);
    }

    //used in choser animation
    public void SetActiveCurrentActor(int isShow)
    {
        // The animation event passes an int, so 1 means show and any other value means hide.
        _actorManager.ShowCurrentActor(isShow == 1 ? true : false);
    }

    public void SoundOn(string clip)
    {
        SoundManager.SoundAction(clip);
    }

    public void ChoiceserFinish()
    {
        _actorManager.CheckFinishChoiceser();
    }

    public void KissAnimationFinish()
    {
        _storyManager._textBox.Next();
    }

    public void ChoiserAnima(int flag)
    {
        GlobalVariables.isChoserAnima = flag;
    }

    public void CameraOnActor()
    {

    }

    public void CameraOutActor()
    {
        Transform actors = GameObject.Find("Actors").transform;
        // Moves every actor 50 units up, out of view, and then brings back only the actor named in
        // actorToShow.
        foreach (Transform t in actors)
        {
            t.localPosition = new Vector3(0f, 50f, 0f);
        }
        Transform tActor = actors.Find(GlobalVariables.actorToShow);
        if (tActor != null)
        {
            tActor.localPosition = Vector3.zero;
            tActor = GameObject.Find("Canvas/Panel/Talk/Actor_Text").transform;
            _storyManager._textBox.SetPosition(tActor);
            tActor.GetComponent<CanvasGroup>().alpha = 1;
            tActor.GetComponent<CanvasGroup>().blocksRaycasts = true;
            tActor.GetComponent<CanvasGroup>().interactable = true;
        }
        else
        {
        }

    }

    public void PrologFinished()
    {
        GameObject.Find("Canvas/Panel/Talk/BackgroundProlog").SetActive(false);
        GameObject.Find("Canvas/Panel/Talk/ChapterName").SetActive(false);
        // When the prologue ends, the story moves on as if Next had been pressed.
        GameObject.Find("Canvas/Panel/Talk/ButtonNext").GetComponent<Button>().onClick.Invoke();
    }

}
