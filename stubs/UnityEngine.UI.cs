// Stand-in for Unity's UI, events, event system and scene manager (UnityEngine.UI, .Events, .EventSystems,
// .SceneManagement): only the members that the game's scripts, the start and the tests call.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = new Color(0f, 0f, 0f);
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f);
        public Material material;
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Slider : Behaviour { }

    public class ScrollRect : Behaviour { }

    public class Scrollbar : Behaviour { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public enum UnityEventCallState { Off = 0, RuntimeOnly = 2 }

    // Persistent listeners are the ones a scene gives the event; Invoke skips those whose state is Off.
    public class UnityEvent
    {
        List<UnityAction> persistent = new List<UnityAction>();
        List<UnityEventCallState> states = new List<UnityEventCallState>();
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddPersistentListener(UnityAction call)
        {
            persistent.Add(call);
            states.Add(UnityEventCallState.RuntimeOnly);
        }

        public void SetPersistentListenerState(int index, UnityEventCallState state) { states[index] = state; }

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            for (int i = 0; i < persistent.Count; i++)
            {
                if (states[i] != UnityEventCallState.Off) persistent[i]();
            }
            listeners.ForEach(l => l());
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public int pixelDragThreshold = 10;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name;
        public GameObject[] GetRootGameObjects() { return SceneManager.roots.ToArray(); }
    }

    // One scene at a time: loading a scene unloads the objects of the one before.
    public class SceneManager
    {
        internal static List<GameObject> roots = new List<GameObject>();
        static Scene active;

        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName)
        {
            Host.Unload();
            active = new Scene { name = sceneName };
            if (sceneLoaded != null) sceneLoaded(active, LoadSceneMode.Single);
        }
    }
}
