// The start: it does Unity's part and no more. It builds the scenes in code as the scenes would hold
// them, wired as the Inspector would, runs the frames, reads the player's touches from standard input
// (the commands are in README.md) and after each prints what the player sees.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using RALNEDEX;
using RALNEDEX.Camera;
using RALNEDEX.Canvas;
using UnityEngine;
using UnityEngine.UI;
using Map = RALNEDEX.Map.Map;

/// <summary>
/// The buttons map is keyed by click targets written as Type.Method, the same string Click
/// receives, so a command can be matched to the Button that would fire it; Build empties the map on
/// every scene load.
/// </summary>
public static class Game
{
    /// <summary>The buttons that call a method, so that a locked one refuses the click.</summary>
    private static readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();

    /// <summary>
    /// Runs Boot once, then one command per input line; the loop ends when input runs out or a
    /// command quits the game.
    /// </summary>
    public static void Main()
    {
        Boot();
        string line;
        // Engine.quit is tested first, so once a command quits, no further line is read.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Boot()
    {
        // Reset also destroys objects kept across loads, so a second Boot starts from an empty
        // world rather than beside an old GameManager.
        Engine.Reset();
        // The handler must be set before Load, which calls it to fill scene 0.
        Engine.onLoad = Build;
        Engine.Load("0");
        // This frame runs every Start; GameManager's Start coroutine yields right after the
        // language, so this print shows the loading screen before the lists exist.
        Frames(1);
        // A new coroutine joins the running list only from the next frame, so the cars are read in
        // frame two, and in frame three the maps are read and the loading canvas is hidden; this
        // print shows the finished load.
        Frames(3);
    }

    public static void Run(string command)
    {
        Console.WriteLine("> " + command);
        // At most three parts, so the third keeps its spaces: "click A.B My Car" gives click, A.B
        // and My Car.
        string[] words = command.Split(' ', 3);
        // A missing word, an unknown key name or target, or an exception from the game itself
        // prints as one error line, and the frames below still run.
        try
        {
            switch (words[0])
            {
                case "click": Click(words[1], words.Length > 2 ? words[2] : null); break;
                // Engine.Frame clears the key after Update, so Input.GetKeyUp sees it in one frame
                // only.
                case "key": Engine.Press(Enum.Parse<KeyCode>(words[1])); break;
                case "tap": Engine.Tap(words[1]); break;
                default: Console.WriteLine("unknown command"); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + e.Message);
        }
        // Four frames follow every command, even a failed one, so a scene load requested during
        // the command, which Engine performs at a frame's end, and short coroutines finish before
        // the print.
        Frames(4);
    }

    private static void Click(string target, string text)
    {
        // Only targets registered in buttons can be refused, and a disabled Button marks the
        // refusal; any other target runs directly.
        if (buttons.TryGetValue(target, out Button button) && !button.enabled)
        {
            Console.WriteLine("the button is locked");
            return;
        }
        // Without a dot, parts[1] is out of range and Run prints the error.
        string[] parts = target.Split('.');
        // Types are matched by short name, so two types with one name, such as the two named Map,
        // can't be told apart: the first that GetTypes returns wins. No match makes First throw.
        Type type = typeof(GameManager).Assembly.GetTypes().First(t => t.Name == parts[0]);
        // Only a public method is found; a missing one is null and fails on the next line.
        MethodInfo method = type.GetMethod(parts[1]);
        bool takesText = method.GetParameters().Length > 0;
        // A static method needs no object. Otherwise the first active component of the type is
        // taken, or, for a method without parameters given text, the first whose object is named
        // text. Inactive objects are never found.
        object component = method.IsStatic ? null : UnityEngine.Object.FindObjectsOfType(type)
            .First(c => takesText || text == null || c.name == text);
        method.Invoke(component, takesText ? new object[] { text } : null);
    }

    private static void Frames(int count)
    {
        // Stops early once the game quits, but Print still runs once.
        for (int i = 0; i < count && !Engine.quit; i++)
        {
            Engine.Frame();
        }
        Print();
    }

    private static void Print()
    {
        Console.WriteLine("-- scene " + Application.loadedLevelName + (Engine.quit ? ", quit" : ""));
        foreach (GUI canvas in UnityEngine.Object.FindObjectsOfType(typeof(GUI)))
        {
            Print(canvas.transform, "");
        }
        foreach (RALNEDEX.Car.Car car in UnityEngine.Object.FindObjectsOfType(typeof(RALNEDEX.Car.Car)))
        {
            Console.WriteLine($"car {car.name} at {car.transform.position}");
        }
        foreach (RALNEDEX.Map.Hill hill in UnityEngine.Object.FindObjectsOfType(typeof(RALNEDEX.Map.Hill)))
        {
            // Hill.Make puts each surface point at an even index with its ground point after it,
            // so vertices[0] is the start, vertices[^2] the last surface point, vertices[1].y the
            // ground and the largest y the surface's top.
            Vector3[] vertices = hill.GetComponent<MeshFilter>().mesh.vertices;
            Console.WriteLine($"hill at {hill.transform.position}: from {vertices[0]} to {vertices[^2]}, top {vertices.Max(v => v.y):F1}, ground {vertices[1].y:F1}");
        }
        foreach (SmoothFollow camera in UnityEngine.Object.FindObjectsOfType(typeof(SmoothFollow)))
        {
            Console.WriteLine("camera at " + camera.transform.position);
        }
        if (Engine.dialog != null)
        {
            Console.WriteLine("dialog: " + Engine.dialog);
        }
    }

    /// <summary>
    /// One line per object: its name, then its text, " (locked)" for a disabled Button and an
    /// Image's colour; each level of children is indented two more spaces.
    /// </summary>
    private static void Print(Transform transform, string indent)
    {
        GameObject gameObject = transform.gameObject;
        string line = indent + gameObject.name;
        if (gameObject.GetComponent<Text>() is Text text) line += ": " + text.text;
        if (gameObject.GetComponent<Button>() is Button button && !button.enabled) line += " (locked)";
        if (gameObject.GetComponent<Image>() is Image image) line += " " + image.color;
        Console.WriteLine(line);
        foreach (Transform child in transform)
        {
            // An inactive child is left out with its whole subtree, such as the map list content
            // that BuildMenu hides.
            if (child.gameObject.activeSelf) Print(child, indent + "  ");
        }
    }

    private static void Build(string scene)
    {
        // The old scene's Buttons were just destroyed; the level scene registers none, so after
        // loading it no target is refused.
        buttons.Clear();
        if (scene == "0") BuildMenu();
        if (scene == "1") BuildLevel();
    }

    private static void BuildMenu()
    {
        // Every root starts inactive, so no Awake or OnEnable runs before the fields below are
        // wired.
        GameObject manager = Root("GameManager");
        manager.AddComponent<GameManager>();
        manager.AddComponent<MainThreadManager>();

        var loading = Root("LoadingCanvas").AddComponent<LoadingCanvas>();
        Label(loading.gameObject, "Title", "@loading");
        loading.randomText = Label(loading.gameObject, "Tip", "");

        var canvas1 = Root("MainMenuCanvas1").AddComponent<MainMenuCanvas1>();
        var canvas2 = Root("MainMenuCanvas2").AddComponent<MainMenuCanvas2>();
        var canvas3 = Root("MainMenuCanvas3").AddComponent<MainMenuCanvas3>();
        var preview = Root("CarPreview").AddComponent<MainMenuObject2>();

        canvas1.gameName = Label(canvas1.gameObject, "GameName", "@gameName");
        canvas1.startGame = Label(canvas1.gameObject, "StartGame", "@startGame");
        canvas1.share = Label(canvas1.gameObject, "Share", "@share");
        canvas1.shop = Label(canvas1.gameObject, "Shop", "@shop");
        canvas1.donate = Label(canvas1.gameObject, "Donate", "@donate");
        canvas1.menuGameObject = Root("Menu");
        canvas1.carSelectCanvas = canvas2.gameObject;

        canvas2.vehicleSelection = Label(canvas2.gameObject, "Title", "@vehicleSelection");
        canvas2.back = Label(canvas2.gameObject, "Back", "@back");
        canvas2.next = Label(canvas2.gameObject, "Next", "@next");
        Label(canvas2.gameObject, "TestLevel", "@testLevel");
        canvas2.menuGameObject = preview.gameObject;
        canvas2.startMenuCanvas = canvas1.gameObject;
        canvas2.mapSelectionCanvas = canvas3.gameObject;

        // CarPreview stays at the origin, so this spawn point sits at (0, 0.5, 0) in the world.
        preview.carSpawnPosition = Child(preview.gameObject, "SpawnPoint").transform;
        preview.carSpawnPosition.localPosition = new Vector3(0, 0.5f, 0);
        // The chained assignment puts one Button both in buttons, under the target that selects
        // the previous car, and on the preview; disabling it there makes Click refuse that target.
        preview.buttonPrevCar = buttons["MainMenuObject2.SelectPrevCarPreview"] = Label(canvas2.gameObject, "PrevCar", "<").gameObject.AddComponent<Button>();
        preview.buttonNextCar = buttons["MainMenuObject2.SelectNextCarPreview"] = Label(canvas2.gameObject, "NextCar", ">").gameObject.AddComponent<Button>();
        preview.carName = Label(canvas2.gameObject, "CarName", "");

        Label(canvas3.gameObject, "Title", "@mapSelection");
        Label(canvas3.gameObject, "Back", "@back");
        Label(canvas3.gameObject, "Play", "@play");
        canvas3.canvasCarSelection = canvas2.gameObject;
        // Passing RectTransform makes it the object's transform, which is why the cast holds.
        canvas3.scollViewContent = (RectTransform)Child(canvas3.gameObject, "Content", typeof(RectTransform)).transform;
        canvas3.scollViewContent.gameObject.SetActive(false);

        // The prefab is an asset, not in the scene: it waits under an inactive object.
        var item = Child(Root("Prefabs"), "MapSelectionItem", typeof(RectTransform), typeof(Image)).AddComponent<MapSelectionItem>();
        item.mapName = Label(item.gameObject, "Name", "");
        item.authorName = Label(item.gameObject, "Author", "");
        item.mapDescription = Label(item.gameObject, "Description", "");
        // Prefabs is never activated here, so the item and its labels stay inactive:
        // FindObjectsOfType misses them, no script on them runs, and the object serves only as a
        // template.
        canvas3.mapSelectionItemPrefab = item.gameObject;

        GameObject buttton = Root("Buttton");
        buttton.AddComponent<Buttton>();

        // Only these four roots go active; the other canvases, the preview, Menu and Prefabs stay
        // inactive unless game code activates them. Activation follows array order, so
        // GameManager's Awake sets instance before the other scripts wake.
        foreach (GameObject active in new[] { manager, loading.gameObject, canvas1.gameObject, buttton })
        {
            active.SetActive(true);
        }
    }

    private static void BuildLevel()
    {
        var map = Root("Map").AddComponent<Map>();
        map.groundMaterial = new Material();
        map.groundMaterial1 = new Material();

        var camera = Root("Camera").AddComponent<SmoothFollow>();
        camera.offest = new Vector2(0, 2);
        // The camera starts ten units in front of the z = 0 plane in which Hill builds its meshes.
        camera.transform.position = new Vector3(0, 0, -10);

        var level = Root("LevelManager").AddComponent<LevelManager>();
        level.map = map;
        level.smoothFollow = camera;
        level.carSpawnPosition = Child(level.gameObject, "SpawnPoint").transform;
        // LevelManager hands this local position to Builder with its own transform as parent, and
        // it sits at the origin, so the car appears at (3, 4, 0).
        level.carSpawnPosition.localPosition = new Vector3(3, 4, 0);

        // LevelManager starts in the level's first frame and reads the lists of GameManager, which
        // survives the load because it is kept.
        foreach (GameObject active in new[] { map.gameObject, camera.gameObject, level.gameObject })
        {
            active.SetActive(true);
        }
    }

    /// <summary>A root object, inactive until the scene is wired.</summary>
    private static GameObject Root(string name)
    {
        var gameObject = new GameObject(name);
        gameObject.SetActive(false);
        return gameObject;
    }

    /// <summary>
    /// A Transform-derived type among the components, such as RectTransform, replaces the default
    /// Transform; the other types are added after it.
    /// </summary>
    private static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var gameObject = new GameObject(name, components);
        gameObject.transform.parent = parent.transform;
        return gameObject;
    }

    private static Text Label(GameObject parent, string name, string text)
    {
        Text label = Child(parent, name).AddComponent<Text>();
        label.text = text;
        return label;
    }
}
