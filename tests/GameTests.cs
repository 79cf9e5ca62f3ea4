/*
 * Drives the game end to end through text commands, then checks captured console text and the live
 * scene objects. The constructor sends Console output into a StringWriter and boots, so each test
 * starts from a fresh boot of scene 0. Run executes its commands and returns only what they
 * printed. Engine.Frame advances one frame, so tests can check state both before and after
 * deferred work finishes.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using RALNEDEX;
using RALNEDEX.Camera;
using RALNEDEX.Canvas;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test boots scene 0 as the example builds it and plays through it.</summary>
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance per test, so each test gets its own writer.
    /// </summary>
    private readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        System.Console.SetOut(output);
        Boot();
    }

    /// <summary>
    /// Empties EventManager's private static events dictionary by reflection before booting, so
    /// listeners from an earlier boot don't fire again; OtherLevels_ShowTheLoadingScreenAndLoad
    /// calls this a second time mid-test.
    /// </summary>
    private static void Boot()
    {
        ((IDictionary)typeof(EventManager).GetField("events", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        Game.Boot();
    }

    /// <summary>
    /// Gives the first live object of type T, or null when there is none, which lets tests assert
    /// that a canvas was shown or removed.
    /// </summary>
    private static T Find<T>() where T : Object => (T)Object.FindObjectsOfType(typeof(T)).FirstOrDefault();

    private string Run(params string[] commands)
    {
        // Marks where this call's output begins: with 500 characters already written and 80 more
        // from the commands, the Substring returns just those 80.
        int start = output.ToString().Length;
        foreach (string command in commands) Game.Run(command);
        return output.ToString().Substring(start);
    }

    [Fact]
    public void Boot_ShowsATipWhileLoadingAndHidesOnceLoaded()
    {
        // Reading index 2 needs the marker printed at least twice; the tip must show in the text
        // between the first two markers, and LoadingCanvas must be absent after the second.
        string[] prints = output.ToString().Split("-- scene 0");
        Assert.Contains(GameManager.instance.language.loadTitles, title => prints[1].Contains("Tip: " + title));
        Assert.DoesNotContain("LoadingCanvas", prints[2]);
        Assert.True(GameManager.instance.mapListLoaded);
    }

    [Fact]
    public void Localization_ReplacesKeysBeforeAndAfterTheLanguageLoads()
    {
        Assert.Equal("Играть", Find<MainMenuCanvas1>().startGame.text);
        Run("click MainMenuCanvas1.GoToCarSelectionMenu");
        Assert.Equal("Выбор машины", Find<MainMenuCanvas2>().vehicleSelection.text);
        // An unknown key comes back unchanged rather than empty or null.
        Assert.Equal("@missing", GameManager.instance.language.Get("@missing"));
    }

    [Fact]
    public void StartMenu_SharesOpensTheUrlAndNotifies()
    {
        string shared = Run("click MainMenuCanvas1.Share", "click MainMenuCanvas1.OpenUrl https://example.org", "click Android.Notification");
        Assert.Contains("android.content.Intent.putExtra(EXTRA_SUBJECT, ", shared);
        Assert.Contains("android.content.Intent.createChooser(android.content.Intent, Поделиться)", shared);
        Assert.Contains("currentActivity.startActivity(android.content.Intent)", shared);
        Assert.Contains("OpenURL https://example.org", shared);
        Assert.Contains("currentActivity.notify(1, ", shared);
    }

    [Fact]
    public void StartMenu_Shop_ShowsTheLocalizedDialogUntilOk()
    {
        Run("click MainMenuCanvas1.AlertShopNotAvailable");
        // The dialog's ToString lists each set field in brackets, in the order shown.
        Assert.Equal("[Title: Магазин] [Message: Магазин пока недоступен] [NeutralButton: ОК]", Engine.dialog.ToString());
        Run("tap neutral");
        Assert.Null(Engine.dialog);
    }

    [Fact]
    public void StartMenu_BackKey_NoClosesTheDialogAndYesQuitsAFrameLater()
    {
        Run("key Escape");
        Assert.Equal("[Title: Выход] [Message: Выйти из игры?] [PositiveButton: Да] [NegativeButton: Нет]", Engine.dialog.ToString());
        Run("tap negative");
        Assert.Null(Engine.dialog);
        Assert.False(Engine.quit);

        Engine.fixedSteps = 0;
        Run("key Escape");
        // Tapping Yes does not quit straight away; quit only turns true after the next
        // Engine.Frame.
        Engine.Tap("positive");
        Assert.False(Engine.quit);
        Engine.Frame();
        Assert.True(Engine.quit);
    }

    [Fact]
    public void CarSelection_LocksWhileBuildingAndAtTheEnds()
    {
        Run("click MainMenuCanvas1.GoToCarSelectionMenu");
        var preview = Find<MainMenuObject2>();
        Assert.Equal("Багги", preview.carName.text);
        Assert.False(preview.buttonPrevCar.enabled);

        // Called directly rather than by a click: both arrows stay off and the name shows the
        // loading text until one frame finishes building the next car.
        preview.SelectNextCarPreview();
        Assert.False(preview.buttonPrevCar.enabled || preview.buttonNextCar.enabled);
        Assert.Equal("Загрузка...", preview.carName.text);
        Engine.Frame();
        Assert.Equal("Пикап", preview.carName.text);
        Assert.True(preview.buttonPrevCar.enabled && preview.buttonNextCar.enabled);

        // With no frame between them, the first click passes and the second hits the lock, so
        // selectedCar moves from 1 to 2 only and just one Car exists.
        Assert.Contains("the button is locked", Run("click MainMenuObject2.SelectNextCarPreview", "click MainMenuObject2.SelectNextCarPreview"));
        Assert.Equal(2, GameManager.instance.player.selectedCar);
        Assert.Single(Object.FindObjectsOfType(typeof(RALNEDEX.Car.Car)));

        Run("key Escape");
        Assert.NotNull(Find<MainMenuCanvas1>());
        Assert.Null(Find<MainMenuCanvas2>());
    }

    [Fact]
    public void MapSelection_ListsTheMapsAndSelectsOne()
    {
        Run("click MainMenuCanvas1.GoToCarSelectionMenu", "click MainMenuCanvas2.GoToMapSelection");
        var items = Object.FindObjectsOfType(typeof(MapSelectionItem)).Cast<MapSelectionItem>().ToArray();
        Assert.Equal(new[] { "Луг", "Долина", "Хребет" }, items.Select(i => i.mapName.text));
        Assert.Equal("", items[1].authorName.text);
        Assert.Equal("Спуск в долину и подъём", items[1].mapDescription.text);
        // Adding 200 gives 0, -200, -400, so the items sit at y = -200, -400, -600, 200 units
        // apart.
        Assert.Equal(new[] { 0f, -200f, -400f }, items.Select(i => i.transform.localPosition.y + 200));
        // Colour channels here are on a 0–255 scale; after map #1 is picked, only its item has red
        // 0.
        Assert.Equal(255, items[0].GetComponent<UnityEngine.UI.Image>().color.g);

        Run("click MapSelectionItem.OnPointerUp Map #1");
        Assert.Equal(1, GameManager.instance.player.selectedMap);
        Assert.Equal(new float[] { 255, 0, 255 }, items.Select(i => i.GetComponent<UnityEngine.UI.Image>().color.r));

        Run("key Escape");
        Assert.NotNull(Find<MainMenuCanvas2>());
    }

    /// <summary>
    /// Shared way into a level: picks the second car and map #1, opens the map, then runs three
    /// frames, which the Play tests rely on to finish loading.
    /// </summary>
    private void Play()
    {
        Run("click MainMenuCanvas1.GoToCarSelectionMenu", "click MainMenuObject2.SelectNextCarPreview",
            "click MainMenuCanvas2.GoToMapSelection", "click MapSelectionItem.OnPointerUp Map #1");
        Find<MainMenuCanvas3>().GoToMap();
        Assert.NotNull(Find<LoadingCanvas>());
        for (int i = 0; i < 3; i++) Engine.Frame();
    }

    [Fact]
    public void Play_BuildsTheSelectedMapAndCarAndHidesTheLoadingScreen()
    {
        Play();
        Assert.Equal("1", Application.loadedLevelName);
        Assert.Equal(3, Object.FindObjectsOfType(typeof(RALNEDEX.Map.Hill)).Length);
        var car = Find<RALNEDEX.Car.Car>();
        Assert.Equal("Пикап", car.name);
        Assert.False(car.engineMuted || car.movementDisabled);
        // The camera is the car's position plus (0, 2, -10): car (3, 4, 0) gives (3, 6, -10).
        Assert.Equal("(3.0, 4.0, 0.0)", car.transform.position.ToString());
        Assert.Equal("(3.0, 6.0, -10.0)", Find<SmoothFollow>().transform.position.ToString());
        Assert.Null(Find<LoadingCanvas>());
    }

    [Fact]
    public void SmoothFollow_FollowsTheCarUntilItIsDestroyed()
    {
        Play();
        var car = Find<RALNEDEX.Car.Car>();
        var camera = Find<SmoothFollow>();
        car.transform.position = new Vector3(10, 1, 0);
        Engine.Frame();
        // Car (10, 1, 0) plus (0, 2, -10) gives (10, 3, -10); after the car is destroyed the
        // camera stays where it was.
        Assert.Equal("(10.0, 3.0, -10.0)", camera.transform.position.ToString());
        Object.Destroy(car.gameObject);
        Engine.Frame();
        Assert.Equal("(10.0, 3.0, -10.0)", camera.transform.position.ToString());
    }

    [Fact]
    public void OtherLevels_ShowTheLoadingScreenAndLoad()
    {
        // The button name is written Buttton, exactly as the command expects.
        Run("click Buttton.Go");
        Assert.Equal("12", Application.loadedLevelName);

        Boot();
        Run("click MainMenuCanvas1.GoToCarSelectionMenu", "click MainMenuCanvas2.StartTestLevel");
        Assert.Equal("2", Application.loadedLevelName);
        Assert.NotNull(Find<LoadingCanvas>());
    }

    [Fact]
    public void Hill_PassesThroughItsPointsAboveItsGround()
    {
        var hill = new GameObject("Hill", typeof(MeshFilter), typeof(PolygonCollider2D)).AddComponent<RALNEDEX.Map.Hill>();
        hill.Make(new Vector3d(0, 1, 0), new Vector3d(5, 4, 0), new Vector3d(10, 2, 0), 3, 4);
        Vector3[] vertices = hill.GetComponent<MeshFilter>().mesh.vertices;
        // Even vertices lie on the surface and odd ones on the floor below; surface[0], [4] and
        // [8] must equal the three given points.
        var surface = vertices.Where((v, i) => i % 2 == 0).Select(v => v.ToString()).ToArray();
        Assert.Equal(new[] { "(0.0, 1.0, 0.0)", "(5.0, 4.0, 0.0)", "(10.0, 2.0, 0.0)" }, new[] { surface[0], surface[4], surface[8] });
        Assert.All(vertices, v => Assert.InRange(v.y, -2f, 4f));
        Assert.All(vertices.Where((v, i) => i % 2 == 1), v => Assert.Equal(-2f, v.y));
        // 48 indices make 16 triangles, two for each gap between nine surface points.
        Assert.Equal(48, hill.GetComponent<MeshFilter>().mesh.triangles.Length);
        Assert.Equal("(0.0, -2.0)", hill.GetComponent<PolygonCollider2D>().points.Last().ToString());
    }

    [Fact]
    public void EventManager_ListenerMayStopListeningWhileItsEventRuns()
    {
        int calls = 0;
        UnityEngine.Events.UnityAction once = null;
        // This listener removes itself during its first call: the first trigger adds 1 + 10 = 11,
        // the second only 10, for 21.
        once = () => { calls++; EventManager.StopListening("test", once); };
        EventManager.StartListening("test", once);
        EventManager.StartListening("test", () => calls += 10);
        EventManager.TriggerEvent("test");
        EventManager.TriggerEvent("test");
        Assert.Equal(21, calls);
    }
}
