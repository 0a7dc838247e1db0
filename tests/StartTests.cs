/*
 * Drives the start-up scenes through the Game harness and checks which scene ends up active. A
 * fresh game stays on scene 0 until a language is set, and then moves to scene 4. A second Game
 * built over the first one's folder goes to scene 3 and reads back the saved language. The other
 * tests cover lobby loading into scene 3, LoadScenes opening the index it is given, and level
 * loading from scene 4 to 7.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstLaunchChoosesLanguageAndLaterLaunchesGoToTheLobbyLoading()
    {
        var game = new Game().Load(0);
        game.Play("run 0.1");
        Assert.Equal(0, SceneManager.activeScene);
        game.Play("call LanguageController LanguageScene.SetLang Rus", "run 0.1");
        Assert.Equal(4, SceneManager.activeScene);

        // Passing game.folder lets the restart share the first run's saved data, so it skips the
        // language choice.
        var restart = new Game(game.folder).Load(0);
        restart.Play("run 0.1");
        Assert.Equal(3, SceneManager.activeScene);
        Assert.Equal("Rus", Game.Get<GlobalDataSaving>("GameController").ShowLang());
    }

    [Fact]
    public void LobbyLoadingLoadsTheLobbyAndLoadScenesLoadsTheSceneAsked()
    {
        var game = new Game().Load(1);
        game.Play("run 0.04");
        Assert.Equal(3, SceneManager.activeScene);
        game.Play("call Play_LocalMultiplayer LoadScene.LoadScenes 1", "run 0.02");
        Assert.Equal(1, SceneManager.activeScene);
    }

    [Fact]
    public void LevelLoadingPicksTheSceneOfTheCurrentLevelAndCountsProgressUp()
    {
        var game = new Game().Load(3);
        game.Play("run 0.1", "call GameController SaveLevelsStates.SaveCurrentLevel 4", "run 0.02");
        Assert.Equal(4, SceneManager.activeScene);
        string log = "";
        var seen = new System.Collections.Generic.List<string>();
        // Steps in 0.02 s slices until scene 4 is left; text is sampled only while still on scene
        // 4, so nothing from scene 7 is recorded.
        while (SceneManager.activeScene == 4)
        {
            log += game.Play("run 0.02");
            if (SceneManager.activeScene == 4) seen.Add(Game.Get<Text>("LoadingProgress").text);
        }
        Assert.Contains("Loading level 4, scene 3", log);
        Assert.True(seen.Count > 4);
        // Distinct keeps first-seen order, so this checks that the three values first appear in
        // this order.
        Assert.Equal(new[] { "0%", "30%", "60%" }, seen.Distinct());
        Assert.Equal(7, SceneManager.activeScene);
    }
}
