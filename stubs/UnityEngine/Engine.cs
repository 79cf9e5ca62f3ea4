// Stand-in for the Unity engine: the frame loop, scenes, input, resources and logging, with only the
// members that the game's scripts call. The host (example/, the tests) drives it through Engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static KeyCode? key;
        internal static string pendingScene;

        public static bool quit;

        // Physics steps in each frame: none or several where the frame rate and the fixed timestep differ.
        public static int fixedSteps = 1;

        // The host builds the scene of this name when it is loaded.
        public static Action<string> onLoad;

        public static AndroidJavaObject dialog;

        // Destroys every object, kept ones too.
        public static void Reset()
        {
            objects.ToList().ForEach(o => o.Kill());
            coroutines.Clear();
            key = null;
            pendingScene = null;
            quit = false;
            dialog = null;
            fixedSteps = 1;
        }

        public static void Load(string scene)
        {
            objects.Where(o => o.transform.parent is null && !o.kept).ToList().ForEach(o => o.Kill());
            Application.loadedLevelName = scene;
            onLoad?.Invoke(scene);
        }

        // Start where not yet run, FixedUpdate per physics step, Update, a step of each coroutine; a requested scene loads last.
        public static void Frame()
        {
            List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled).ToList();
            List<Coroutine> running = coroutines.ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
                if (behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    if (behaviour.Call("Start") is System.Collections.IEnumerator routine) behaviour.StartCoroutine(routine);
                }
            foreach (string method in Enumerable.Repeat("FixedUpdate", fixedSteps).Append("Update"))
                foreach (MonoBehaviour behaviour in behaviours)
                    if (behaviour.isActiveAndEnabled) behaviour.Call(method);
            foreach (Coroutine coroutine in running)
                if (!coroutine.Step()) coroutines.Remove(coroutine);
            key = null;
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                Load(scene);
            }
        }

        public static void Press(KeyCode code) => key = code;

        public static void Tap(string button)
        {
            int which = Array.IndexOf(new[] { "positive", "negative", "neutral" }, button);
            if (dialog == null || which < 0 || !dialog.calls.TryGetValue("set" + char.ToUpper(button[0]) + button.Substring(1) + "Button", out object[] args))
            {
                Debug.Log("no " + button + " button on screen");
                return;
            }
            AndroidJavaObject tapped = dialog;
            dialog = null;
            (args[1] as AndroidJavaProxy)?.Invoke("onClick", new object[] { tapped, -1 - which });
        }
    }

    /// <summary>
    /// Only Escape exists here, where Unity's KeyCode names every key, so parsing any other key
    /// name throws.
    /// </summary>
    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) => Engine.key == key;
    }

    public static class Application
    {
        public static string loadedLevelName;

        public static void Quit() => Engine.quit = true;

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

        public static void LoadLevel(string name) => Engine.pendingScene = name;
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class TextAsset : Object
    {
        public string text;
    }

    // Reads the Resources folder copied beside the program.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            // A missing resource throws here, where Unity's Resources.Load returns null; every
            // asset is read as a TextAsset, whatever type is asked for.
            string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path)), Path.GetFileName(path) + ".*").First();
            return (T)(Object)new TextAsset { text = File.ReadAllText(file) };
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex.ToString();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
