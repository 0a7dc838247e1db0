// Scenes 5 to 8, the games: scene 5 against the computer, and scenes 6, 7 and 8 the same with their own commander.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Makes a Toggle the player cannot click, with an Icon image as child 0, which the tutorial
    /// hides by paths such as Push_control/0.
    /// </summary>
    static GameObject Toggle(string name, GameObject parent)
    {
        var o = Ui(name, parent, typeof(Toggle));
        o.GetComponent<Toggle>().interactable = false;
        Ui("Icon", o, typeof(Image));
        return o;
    }

    /// <summary>
    /// A root object whose one collider is a trigger box of the given size, centred on the given
    /// world position.
    /// </summary>
    static GameObject Trigger(string name, Vector3 position, Vector3 size)
    {
        var o = Make(name, null, typeof(BoxCollider));
        o.transform.position = position;
        o.GetComponent<BoxCollider>().size = size;
        o.GetComponent<BoxCollider>().isTrigger = true;
        return o;
    }

    /// <summary>
    /// Builds a hidden end-of-game canvas and returns its panel, whose Buttons child holds Lobby,
    /// Again and Next as children 0 to 2.
    /// </summary>
    static GameObject EndCanvas(string name, string title)
    {
        var panel = Ui("Panel", Canvas(name, false), typeof(Image));
        Label("Title", panel, title);
        var buttons = Ui("Buttons", panel);
        Button("Lobby", buttons, "Lobby");
        Button("Again", buttons, "Again");
        Button("Next", buttons, "Next");
        return panel;
    }

    // The objects every game scene holds, with the commander of its mode on "Game Controller".
    static GameObject Level(Type commander, bool tutorial = false)
    {
        // The HUD's Canvas stays enabled, unlike the overlays made below with Canvas(name, false);
        // the HUD is returned so each mode can add its own labels to it.
        var hud = Ui("Canvas", null, typeof(Canvas));
        Label("Turn", hud, "");
        // Waiter with its Timer and Seconds labels, and SkipPause with its label, start with their
        // graphics off until a script shows them.
        var waiter = Label("Waiter", hud, "");
        waiter.GetComponent<Text>().enabled = false;
        Label("Timer", waiter, "").GetComponent<Text>().enabled = false;
        Label("Seconds", waiter, "").GetComponent<Text>().enabled = false;
        var skip = Ui("SkipPause", hud, typeof(Image), typeof(Button));
        skip.GetComponent<Image>().enabled = false;
        Label("Text", skip, "Skip").GetComponent<Text>().enabled = false;
        Label("Coins", hud, "0");
        Button("Menu", hud, "Menu");
        Ui("RestartButton", hud, typeof(Image), typeof(Button));
        Toggle("Push_control", hud);
        Toggle("Pull_control", hud);
        Toggle("Rotate_control", hud);
        // Child order matters: Background is child 0, Fill Area child 1 holding Fill, Handle Slide
        // Area child 2 holding Handle, which the tutorial reaches as Slider/0, Slider/1/0 and
        // Slider/2/0.
        var slider = Ui("Slider", hud, typeof(Slider));
        Ui("Background", slider, typeof(Image));
        Ui("Fill", Ui("Fill Area", slider), typeof(Image));
        Ui("Handle", Ui("Handle Slide Area", slider), typeof(Image));

        var translate = Ui("Panel", Canvas("BlockTranslate CANVAS", false));
        foreach (var name in new[] { "Front", "Back", "Left", "Right", "LeftRotate", "RightRotate", "Claim" }) Button(name, translate, name);
        EndCanvas("Victory CANVAS", "V i c t o r y !");
        EndCanvas("Defeat CANVAS", "D e f e a t");
        var energy = Ui("Panel", Canvas("Energy CANVAS", false));
        Label("Text", energy, "No energy left");
        Button("Watch", energy, "+1");
        Label("Text", Ui("Panel", Canvas("NoConnection CANVAS", false)), "No Internet connection");
        Button("Resume", Ui("Panel", Canvas("Pause CANVAS", false)), "Resume");
        // Only builds the settings canvas; each scene's builder adds its controller after Level
        // returns.
        SettingsCanvas();

        // Both triggers are centred on x = z = 250 under the build centre; the 60 by 1 by 60 floor
        // spans y from -1.5 to -0.5 and later gets the block destroyer.
        Trigger("Platform (1)", new Vector3(250, 0, 250), new Vector3(2, 0.2f, 2));
        var floor = Trigger("Platform", new Vector3(250, -1, 250), new Vector3(60, 1, 60));
        var center = Make("BuildCenter", null);
        center.transform.position = new Vector3(250, 2, 250);
        // The camera is a child 8 units behind BuildCenter, at (250, 2, 242) while the centre is
        // unrotated, so moving or turning the centre carries the camera with it.
        var camera = Make("Main Camera", center, typeof(Camera));
        camera.tag = "MainCamera";
        camera.transform.localPosition = new Vector3(0, 0, -8);
        center.AddComponent<CameraMovement>();
        ((Behaviour)camera.AddComponent(tutorial ? typeof(WinOrLoseED) : typeof(WinOrLose))).enabled = !tutorial;
        slider.AddComponent(tutorial ? typeof(SliderScriptED) : typeof(SliderScript));
        slider.GetComponent<Slider>().value = slider.GetComponent<Slider>().minValue;

        // The mode's commander is added right after GlobalDataSaving and ahead of the other
        // controller scripts.
        var controller = Make("Game Controller", null, typeof(GlobalDataSaving));
        controller.AddComponent(commander);
        controller.AddComponent<ShopContentSaving>().blockPrefabs = blockPrefabs;
        foreach (var t in new[] { typeof(SaveLevelsStates), typeof(EnergyManager), typeof(LoadScene), typeof(Achievements), typeof(ToolsToggle), typeof(AdsController) })
            controller.AddComponent(t);
        ((Behaviour)floor.AddComponent(tutorial ? typeof(BlockDestroyerED) : typeof(BlockDestroyer))).enabled = !tutorial;
        if (!tutorial) Make("Generator", null, typeof(GenerateBlocks));
        hud.AddComponent<TogglePanel>();
        return hud;
    }

    /// <summary>
    /// Rows holds MusicLabel, Mus, CamSens, LanguageLabel, SensitivityLabel, Confirm, Eng and Rus
    /// as children 0 to 7; the music toggle sits in Mus and the sensitivity slider in CamSens.
    /// </summary>
    static void SettingsCanvas()
    {
        var settings = Canvas("Settings CANVAS", false);
        var panel = Ui("Panel", settings, typeof(Image));
        Label("Title", panel, "S E T T I N G S");
        var rows = Ui("Rows", panel);
        Label("MusicLabel", rows, "Music");
        Ui("Toggle", Ui("Mus", rows), typeof(Toggle)).GetComponent<Toggle>().isOn = true;
        var sensitivity = Ui("Sensitivity", Ui("CamSens", rows), typeof(Slider)).GetComponent<Slider>();
        sensitivity.minValue = 0.005f;
        sensitivity.maxValue = 0.05f;
        sensitivity.value = 0.02f;
        Label("LanguageLabel", rows, "Language");
        Label("SensitivityLabel", rows, "Camera sensitivity");
        Button("Confirm", rows, "Confirm");
        foreach (var language in new[] { "Eng", "Rus" })
        {
            // Each language choice has a Tick image as child 0 and its label as child 1.
            var choice = Ui(language, rows, typeof(Image), typeof(Button));
            Ui("Tick", choice, typeof(Image));
            Label("Text", choice, language == "Eng" ? "English" : "Русский");
        }
    }

    static void ClassicGame()
    {
        Level(typeof(TotalBlockCommander));
        // Find reaches the settings canvas because only its Canvas component is off, not the
        // object.
        Find("Settings CANVAS").AddComponent<SettingsController>();
    }

    static void TimeLimitGame()
    {
        // TimeLimiter hangs on the HUD that Level returns, with Seconds and Text as its children 0
        // and 1.
        var limiter = Label("TimeLimiter", Level(typeof(TotalBlockCommander_TimeLimit)), "");
        Label("Seconds", limiter, "");
        Label("Text", limiter, "");
        Find("Settings CANVAS").AddComponent<SettingsController>();
    }

    static void NesessaryBlocksGame()
    {
        Label("Count", Label("LeftBlocks", Level(typeof(TotalBlockCommander_NesessaryBlocks)), "Blocks left:"), "6");
        Find("Settings CANVAS").AddComponent<SettingsController>();
    }

    static void TwoPlayersGame()
    {
        Level(typeof(TotalBlockCommander_LocalMult));
        Find("Settings CANVAS").AddComponent<SettingsController>();
    }

    // Scene 2: the classic game's objects, led by the tutorial's dialog.
    static void Tutorial()
    {
        var dialog = Ui("Dialog CANVAS", null, typeof(Canvas));
        var pointer = Ui("POINTER", dialog, typeof(Image), typeof(Animation));
        pointer.GetComponent<Image>().enabled = false;
        Label("Text", Ui("Dialog Window", dialog, typeof(Image), typeof(Button)), "");
        Level(typeof(EDcommander), true);
        var controller = Find("Game Controller");
        controller.GetComponent<EDcommander>().block = tutorialBlock;
        controller.AddComponent<TotalBlockCommanderED>().enabled = false;
        Find("Settings CANVAS").AddComponent<SettingsController>();
        Find("Menu").GetComponent<Image>().enabled = false;
        Find("Turn").GetComponent<Text>().enabled = false;
        Find("Slider").GetComponent<Slider>().interactable = false;
        // Child 0 of each toggle is its Icon, and the three slider paths are its Background, Fill
        // and Handle, so these lines hide those images.
        foreach (var hidden in new[] { "Push_control/0", "Pull_control/0", "Rotate_control/0", "Slider/0", "Slider/1/0", "Slider/2/0" })
            Player.Object(hidden).GetComponent<Image>().enabled = false;
    }

    /// <summary>
    /// Unity's GameObject.Find returns one active object of that name; every name passed here
    /// occurs once in its scene.
    /// </summary>
    static GameObject Find(string name) { return GameObject.Find(name); }
}
