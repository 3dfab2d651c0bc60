using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The scripts keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the start does: the scenes that example/ builds, frames of its fixed length.
/// </summary>
static class Play
{
    static Play()
    {
        SceneManager.sceneLoaded += Scenes.Build;
    }

    /// <summary>
    /// Starts the app anew in the main menu: the scripts' statics as at launch, and only what was saved
    /// (nothing, unless keepSaved).
    /// </summary>
    public static unsafe void Launch(bool keepSaved = false)
    {
        if (!keepSaved) File.Delete(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
        foreach (Type t in typeof(GlobalVariables).Assembly.GetTypes().Prepend(typeof(PlayerPrefs))
            .Where(t => !t.IsDefined(typeof(CompilerGeneratedAttribute), false)))
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
            {
                f.SetValue(null, null);
            }
            // The runtime runs a static constructor once; calling its code again sets the statics as at launch.
            if (t.TypeInitializer != null) ((delegate*<void>)t.TypeInitializer.MethodHandle.GetFunctionPointer())();
        }
        Load("MainMenu");
    }

    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Frames(1);
    }

    public static void Frames(int count, float frameTime = Scenes.FrameTime)
    {
        for (int i = 0; i < count; i++) Host.RunFrame(frameTime);
    }

    public static T Get<T>(string path)
    {
        return Scenes.Find(path).GetComponent<T>();
    }

    /// <summary>
    /// Sends the event to the object, as a button or an animation does.
    /// </summary>
    public static void Send(string path, string method, object arg = null)
    {
        Scenes.Find(path).SendMessage(method, arg);
    }

    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static float Weight(ActorControl actor, string layer)
    {
        Animator anim = actor.GetComponent<Animator>();
        return anim.GetLayerWeight(anim.GetLayerIndex(layer));
    }
}
