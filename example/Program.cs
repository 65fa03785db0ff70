// The host: does Unity's part for the scripts in src/. It builds the car selection scene (or, with the
// argument exit or restart, shows that confirmation dialog as a scene script of the game would), then
// runs one frame per line of standard input: "click X Y", "key Escape", "wait S" or an empty line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Per-frame callbacks that Frame invokes. BuildScene or BuildDialog must set them before the
    /// first Frame; BuildDialog clears update because a dialog only draws.
    /// </summary>
    static Action update;
    static Action gui;

    // Sizes of the blank art given to the scene script's public fields, named after the field.
    static readonly Dictionary<string, (int width, int height)> art = new Dictionary<string, (int, int)>
    {
        // Each entry gives a field's blank art as width by height, so skin_button_next gets an
        // 80x80 texture.
        ["skin_button_buycash"] = (120, 50), ["skin_button_buycoins"] = (120, 50), ["skin_button_next"] = (80, 80),
        ["skin_button_prev"] = (80, 80), ["skin_button_back"] = (120, 60), ["skin_button_play"] = (150, 60),
        ["skin_tapToUnlock"] = (200, 60), ["box_coins"] = (180, 50), ["box_cash"] = (180, 50), ["box_specs"] = (260, 120),
        ["bar_steering"] = (200, 30), ["bar_engine"] = (200, 30), ["bar_steering_back"] = (200, 30),
        ["bar_engine_back"] = (200, 30), ["texture_lockedStrip"] = (300, 40), ["texture_lock"] = (100, 100),
        ["texture_carselect"] = (300, 60), ["texture_background"] = (800, 480), ["newTexture"] = (256, 256),
    };

    public static CarSelectionSceneScript BuildScene()
    {
        Application.NewScene();
        new GameObject("Timer").AddComponent<Timer>();
        var cars = new GameObject[3];
        for (int i = 0; i < cars.Length; i++)
        {
            cars[i] = new GameObject("bus" + (i + 1));
            new GameObject("body").AddComponent<MeshRenderer>().transform.parent = cars[i].transform;
        }
        var owner = new GameObject("CarSelectionScene");
        owner.AddComponent<AudioSource>();
        var scene = owner.AddComponent<CarSelectionSceneScript>();
        scene.cars = cars;
        // Only public fields whose name is a key in art are filled; GUISkin fields get a skin
        // whose normal and active button background is the texture, and other fields get the
        // texture itself.
        foreach (FieldInfo field in typeof(CarSelectionSceneScript).GetFields())
        {
            if (!art.TryGetValue(field.Name, out var size))
                continue;
            var texture = new Texture2D(size.width, size.height) { name = field.Name };
            var skin = new GUISkin();
            skin.button.normal.background = skin.button.active.background = texture;
            field.SetValue(scene, field.FieldType == typeof(GUISkin) ? skin : texture);
        }
        scene.texture_loading = new GameObject("texture_loading");
        scene.texture_loading.SetActive(false);
        scene.texture_loading2 = new GameObject("texture_loading2");
        scene.hudCam = new GameObject("HUDCamera").AddComponent<Camera>();
        // Two fixed 60x40 collider rects side by side at y 130, placed directly in the scene
        // rather than assigned to a field.
        new GameObject("upgradeYes").AddComponent<Collider>().rect = new Rect(330, 130, 60, 40);
        new GameObject("upgradeNo").AddComponent<Collider>().rect = new Rect(410, 130, 60, 40);

        // Update and OnGUI are reached by reflection, so they work even when the script declares
        // them private.
        update = () => call(scene, "Update");
        gui = () => call(scene, "OnGUI");
        // Start runs last, so it already sees the cars, the art and the camera set above.
        call(scene, "Start");
        return scene;
    }

    public static void BuildDialog(string which)
    {
        Application.NewScene();
        update = null;
        // Any argument other than "exit" shows the restart dialog.
        if (which == "exit")
        {
            var dialog = new ConfirmationExitDialog();
            dialog.Exit_Button_Yes_OnClick += () => Console.WriteLine("Exit: Yes");
            dialog.Exit_Button_No_OnClick += () => Console.WriteLine("Exit: No");
            dialog.Show();
            gui = dialog.OnGUI;
        }
        else
        {
            var dialog = new ConfirmationRestartDialog();
            dialog.Restart_Button_Yes_OnClick += () => Console.WriteLine("Restart: Yes");
            dialog.Restart_Button_No_OnClick += () => Console.WriteLine("Restart: No");
            dialog.Show();
            gui = dialog.OnGUI;
        }
    }

    /// <summary>Runs one frame for an input line; false once a level is loaded.</summary>
    public static bool Frame(string line)
    {
        Console.WriteLine("-- " + line);
        // A verb is only read when the line has at least two words, so an empty line or a bare
        // "wait" runs a frame with no input.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string verb = words.Length > 1 ? words[0] : string.Empty;
        // Enum.Parse throws on a key name that KeyCode does not define.
        Input.keyDown = verb == "key" ? Enum.Parse<KeyCode>(words[1]) : KeyCode.None;
        Input.mouseDown = verb == "click";
        if (Input.mouseDown)
            Input.mousePosition = new Vector3(number(words[1]), Screen.height - number(words[2]), 0);
        if (verb == "wait")
            Time.time += number(words[1]);

        update?.Invoke();
        // When Update loads a level, OnGUI is skipped for that frame and the false return ends the
        // input loop.
        if (Application.loadedLevel < 0)
            gui();
        return Application.loadedLevel < 0;
    }

    static void Main(string[] args)
    {
        if (args.Length == 0)
            BuildScene();
        else
            BuildDialog(args[0]);
        string line;
        // Reading stops at the end of input or once Frame reports a loaded level.
        while ((line = Console.ReadLine()) != null && Frame(line))
        {
        }
        // Unity writes the prefs to disk when the application quits.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The invariant culture makes "2.5" parse the same under any locale.
    /// </summary>
    static float number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>
    /// GetMethod returns null when the type lacks the method, so Invoke then throws.
    /// </summary>
    static void call(MonoBehaviour behaviour, string method) =>
        behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(behaviour, null);
}
