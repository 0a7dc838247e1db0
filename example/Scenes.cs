// The scenes' objects, as the editor held them: each builder makes the objects its scripts look up, named as
// they name them, with the components they get, the children in the order they index them, and the fields the
// inspector set. Components are added in an order under which each Awake and Start finds what it needs.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void Register()
    {
        SceneManager.sceneNames = new[] { "LanguageChoice", "Loadin'Lobby", "Education", "Lobby", "Loadin'Level",
            "Level", "Level_TimeLimit", "Level_NesessaryBlocks", "Level_LocalMultiplayer" };
        MakeBlockPrefabs();
        SceneManager.builders[0] = LanguageChoice;
        SceneManager.builders[1] = LobbyLoading;
        SceneManager.builders[2] = Tutorial;
        SceneManager.builders[3] = Lobby;
        SceneManager.builders[4] = LevelLoading;
        SceneManager.builders[5] = ClassicGame;
        SceneManager.builders[6] = TimeLimitGame;
        SceneManager.builders[7] = NesessaryBlocksGame;
        SceneManager.builders[8] = TwoPlayersGame;
    }

    static GameObject Make(string name, GameObject parent, params Type[] types)
    {
        var o = new GameObject(name, types);
        if (parent != null) o.transform.parent = parent.transform;
        return o;
    }

    static GameObject Ui(string name, GameObject parent, params Type[] types)
    {
        var o = Make(name, parent, typeof(RectTransform));
        foreach (var t in types) o.AddComponent(t);
        return o;
    }

    static GameObject Label(string name, GameObject parent, string text)
    {
        var o = Ui(name, parent, typeof(Text));
        o.GetComponent<Text>().text = text;
        return o;
    }

    static GameObject Button(string name, GameObject parent, string text)
    {
        var o = Ui(name, parent, typeof(Image), typeof(Button));
        Label("Text", o, text);
        return o;
    }

    static void LanguageChoice()
    {
        var canvas = Ui("Canvas", null, typeof(Canvas));
        Button("English", canvas, "English");
        Button("Russian", canvas, "Русский");
        var controller = Make("LanguageController", null, typeof(GlobalDataSaving));
        controller.AddComponent<LanguageScene>();
    }

    static void LobbyLoading()
    {
        var canvas = Ui("Canvas", null, typeof(Canvas));
        Ui("LoadingIcon", canvas, typeof(Image), typeof(LoadScene));
    }

    static void LevelLoading()
    {
        var canvas = Ui("Canvas", null, typeof(Canvas));
        Label("LoadingProgress", canvas, "0%");
        Ui("LoadingIcon", canvas, typeof(Image), typeof(SaveLevelsStates), typeof(OnScenesLoad));
    }
}
