/*
 * Builds in code the objects that the game's scripts expect to find. Start makes the persistent
 * Savepoint and the edge and player-object prefabs once, then gives Host the Menu and Round
 * builders as scenes 0 and 1 and loads the menu. The builders create objects with the exact names
 * and tags that scripts look up at run time, such as "Slider", "EndMenu", "EndText" and the
 * "Player" tag, so renaming one here breaks the lookup there. Every object goes through Make,
 * which pairs a new GameObject with one component.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The host's part, in place of the engine's scene and prefab files: the objects of scene 0 (menu)
/// and scene 1 (round) with the values an inspector would set. Art is blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These are shared by the edge prefabs, through giveParameters, and by the round's
    /// AudioVisualizer, so both get the same count, offset and speed.
    /// </summary>
    const float Count = 20, Offset = 2, Speed = 50;

    /// <summary>Creates the Savepoint and the prefabs, registers both scenes and loads the menu.</summary>
    public static void Start()
    {
        // Made before any scene and never rebuilt by Menu or Round. Its Awake loads the saved
        // settings from PlayerPrefs and marks the object to survive scene loads.
        new GameObject("Savepoint").AddComponent<SaveScript>();
        // Registered under "Edges", the folder from which SaveScript.getEdgeComponent picks one by
        // the saved edge choice. The two edges differ in height offset, colour change and
        // stretching.
        Edge("Edge", 0, true, true);
        Edge("Slab", 0.5f, false, false);
        // Ball and Diamond are registered under "playerObjects" as the choices of player object.
        Host.Asset(Make<Renderer>("Ball").gameObject, "playerObjects");
        Host.Asset(Make<Renderer>("Diamond").gameObject, "playerObjects");
        Host.scenes[0] = Menu;
        Host.scenes[1] = Round;
        Host.LoadScene(0);
    }

    static void Edge(string name, float heightOffset, bool changeColour, bool stretching)
    {
        EdgeMovingScript edge = Body(name).gameObject.AddComponent<EdgeMovingScript>();
        edge.heightOffset = heightOffset;
        edge.changeColour = changeColour;
        edge.stretching = stretching;
        edge.giveParameters(Offset, Count, Speed);
        Host.Asset(edge.gameObject, "Edges");
    }

    static void Menu()
    {
        // Before the camera, so that its Start reads the stored choices before MenuVisualizer disables it.
        Canvas progress = Make<Canvas>("Progress");
        progress.gameObject.AddComponent<ProgressVisualiser>().usedFont = new Font();
        Canvas menu = Make<Canvas>("Menu");
        FileBrowser browser = menu.gameObject.AddComponent<FileBrowser>();
        browser.usedGUISkin = new GUISkin();
        browser.icon = new Texture2D { name = "note" };
        browser.usedFont = new Font();
        Canvas settings = Make<Canvas>("Settings");
        Label("Loading", null, "Loading...");
        Label("OnText", settings, "On");
        Label("OffText", settings, "Off");
        Make<Slider>("Slider");

        MenuVisualizer visualizer = MainCamera().gameObject.AddComponent<MenuVisualizer>();
        // The one-argument Host.Asset returns the registered object, which is kept as the bar
        // prefab. Its material is then read from that prefab's Renderer, which Make<Renderer>
        // guarantees is there.
        visualizer.prefab = Host.Asset(Make<Renderer>("Bar").gameObject);
        visualizer.mat = visualizer.prefab.GetComponent<Renderer>().sharedMaterial;
        visualizer.numberOfObjects = Count;
        visualizer.size = 10;
        visualizer.update = 5;
        visualizer.b = 1;
        visualizer.menu = menu;
        visualizer.settings = settings;
        visualizer.progress = progress;
        visualizer.quit = Make<Canvas>("Quit");
        visualizer.credits = Make<Canvas>("Credits");
        visualizer.controllerButton = Make<Image>("ControllerButton").gameObject;
        visualizer.buttons = new[] { new GameObject("JoystickLeft"), new GameObject("JoystickRight") };
        visualizer.controlSprites = new[] { new Sprite { name = "joystick" }, new Sprite { name = "touch" } };
    }

    /// <summary>
    /// The end menu is built disabled and filled in later by SaveScript.songEnding, which finds it
    /// and EndText by name. The player carries the "Player" tag that SaveScript.setStartTime looks
    /// for, so the round clock runs only in this scene.
    /// </summary>
    static void Round()
    {
        Label("Loading", null, "Loading...");
        Label("Loading1", null, "Loading...");
        Make<RectTransform>("Joystick");

        AudioVisualizer visualizer = MainCamera().gameObject.AddComponent<AudioVisualizer>();
        visualizer.mat = new Material();
        visualizer.numberOfObjects = Count;
        visualizer.offSet = Offset;
        visualizer.speed = Speed;
        visualizer.size = 10;
        visualizer.kokoKerroin = 10;

        PlayerMovingScript player = Body("Player", "Player").gameObject.AddComponent<PlayerMovingScript>();
        player.transform.position = new Vector3(0, 2.9f, 0);
        player.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

        PauseScript pause = Make<PauseScript>("Pause");
        pause.gameEndingScript = Make<GameEndingScript>("GameEnding");
        pause.pauseMenu = Make<Canvas>("PauseMenu");
        pause.countdown = Label("Countdown", null, "");
        pause.pause = Make<Button>("PauseButton");
        Canvas end = Make<Canvas>("EndMenu");
        end.enabled = false;
        Label("EndText", end, "");
        Make<ProgressBarScript>("ProgressBar").progress = Make<Image>("Progress");
    }

    /// <summary>
    /// Each scene builds its own camera, tagged "MainCamera". The AudioSource must be added here
    /// because playSongWhenChosen takes it with GetComponent in its Start.
    /// </summary>
    static Camera MainCamera()
    {
        Camera camera = Make<Camera>("Main Camera", "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.gameObject.AddComponent<AudioSource>();
        camera.gameObject.AddComponent<BloomAndFlares>();
        camera.gameObject.AddComponent<playSongWhenChosen>();
        return camera;
    }

    /// <summary>
    /// A physics body with a trigger collider and a renderer, used for the edge prefabs and for the
    /// player, which is given the "Player" tag.
    /// </summary>
    static Rigidbody Body(string name, string tag = "Untagged")
    {
        Rigidbody body = Make<Rigidbody>(name, tag);
        body.gameObject.AddComponent<Collider>().isTrigger = true;
        body.gameObject.AddComponent<Renderer>();
        return body;
    }

    /// <summary>
    /// A null canvas leaves the label on no canvas, as for the loading texts and the countdown.
    /// </summary>
    static Text Label(string name, Canvas canvas, string text)
    {
        Text label = Make<Text>(name);
        label.canvas = canvas;
        label.text = text;
        return label;
    }

    /// <summary>
    /// The tag is set in the initializer, after the GameObject constructor has run. AddComponent in
    /// the stub Object.cs runs Awake before returning, so fields that callers assign after Make are
    /// still unset during Awake.
    /// </summary>
    static T Make<T>(string name, string tag = "Untagged") where T : Component, new()
    {
        return new GameObject(name) { tag = tag }.AddComponent<T>();
    }
}
