/*
 * Checks the lobby, scene 3: saved coins and settings surviving a restart, the five-unit energy
 * bar and its refill, and what starting a level spends. Lobby opens a fresh lobby in a chosen
 * language and is shared with the other test classes. Lights counts the lit slots of the bar. A
 * restart is a new Game on the same folder, which reloads the scene and keeps the saved values.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LobbyTests
{
    /// <summary>
    /// The lobby's controller object is named "GameController", without a space.
    /// </summary>
    static GlobalDataSaving Saving { get { return Game.Get<GlobalDataSaving>("GameController"); } }
    public static Game Lobby(string language)
    {
        var game = new Game().Load(3);
        game.Play("run 0.1", "call GameController GlobalDataSaving.SaveLang " + language);
        return game;
    }

    static int Lights()
    {
        int lit = 0;
        // Each of the five EnergyBar children has a first-child image that is enabled while its
        // unit is available.
        for (int i = 0; i < 5; i++) if (Game.Get<Image>("EnergyBar/" + i + "/0").enabled) lit++;
        return lit;
    }

    [Fact]
    public void CoinsShowTheSavedMoneyAfterARestart()
    {
        var game = new Game().Load(3);
        game.Play("run 0.1", "call GameController GlobalDataSaving.SaveMoney 1234", "call GameController GlobalDataSaving.SaveSensivity 0.03", "run 0.02");
        Assert.Equal("1234", Game.Get<Text>("Coins").text);

        new Game(game.folder).Load(3).Play("run 0.1");
        Assert.Equal("1234", Game.Get<Text>("Coins").text);
        Assert.Equal(0.03f, Saving.ShowSensivity());
    }

    [Fact]
    public void EnergyLightsTheBarAndComesBackEveryTenMinutes()
    {
        var game = new Game().Load(3);
        // SaveEnergy adds its argument and caps the total at 5. A fresh 5 plus 3 stays at 5, and
        // minus 3 gives 2 lights.
        game.Play("run 0.1", "call GameController GlobalDataSaving.SaveEnergy 3");
        Assert.Equal(5, Saving.ShowEnergy());
        game.Play("call GameController GlobalDataSaving.SaveEnergy -3");
        Assert.Equal(2, Lights());
        // After 120 seconds the counter shows 8. After 480 more, 600 in all, one unit returns and
        // 2 lights become 3.
        game.Play("run 120");
        Assert.Equal("8", Game.Get<Text>("EnergyLeft/0").text);
        game.Play("run 480");
        Assert.Equal(3, Lights());
    }

    [Fact]
    public void TimeAwayRefillsEnergyUnlessTheNetworkIsOff()
    {
        var game = new Game().Load(3);
        game.Play("run 0.1", "call GameController GlobalDataSaving.SaveEnergy -4");
        // Moving exitTime back by 25 makes the next start see time away. From 1 unit, the reload
        // with the network on gives 3 lights and shows 5 on the counter.
        PlayerPrefs.SetInt("exitTime", PlayerPrefs.GetInt("exitTime") - 25);

        // With the network off, 61 seconds bring up the NoConnection canvas, and no refill is
        // applied.
        new Game(game.folder).Load(3).Play("network off", "run 61");
        Assert.True(Game.Get<Canvas>("NoConnection CANVAS").enabled);
        Assert.Equal(1, Lights());

        new Game(game.folder).Load(3).Play("run 0.1");
        Assert.Equal(3, Lights());
        Assert.Equal("5", Game.Get<Text>("EnergyLeft/0").text);
    }

    [Fact]
    public void UnlimitedEnergyHidesTheBarAndSpendsNothing()
    {
        var game = new Game().Load(3);
        // UnlimEnergy is set before level 2 starts, so starting the level spends nothing and the
        // bar is hidden after the restart.
        PlayerPrefs.SetString("UnlimEnergy", "true");
        game.Play("run 0.1", "call GameController SaveLevelsStates.SaveCurrentLevel 2", "run 0.02");
        Assert.Equal(4, SceneManager.activeScene);
        new Game(game.folder).Load(3).Play("run 0.1");
        Assert.False(Game.Get<Image>("EnergyBar").enabled);
        Assert.False(Game.Get<Text>("EnergyLeft").enabled);
        Assert.Equal(5, Saving.ShowEnergy());
    }

    [Fact]
    public void StartingALevelSpendsEnergyCountsTheGameAndLoadsTheLevel()
    {
        var game = new Game().Load(3);
        // SaveCurrentLevel also starts the level. One energy unit and one played game are counted
        // at once, and a 0.02-second step later the loading scene 4 carries level 7.
        game.Play("run 0.1", "call GameController SaveLevelsStates.SaveCurrentLevel 7");
        Assert.Equal(4, Lights());
        Assert.Equal(1, Saving.ShowPlayedGames());
        game.Play("run 0.02");
        Assert.Equal(4, SceneManager.activeScene);
        Assert.Equal(7, Game.Get<SaveLevelsStates>("LoadingIcon").ShowCurrentLevel());
    }

    [Fact]
    public void WithNoEnergyLeftALevelDoesNotStart()
    {
        var game = new Game().Load(3);
        // With energy at 0 the start is refused: the Energy canvas shows, the lobby stays, and no
        // game is counted.
        game.Play("run 0.1", "call GameController GlobalDataSaving.SaveEnergy -5", "call GameController SaveLevelsStates.SaveCurrentLevel 2", "run 0.02");
        Assert.True(Game.Get<Canvas>("Energy CANVAS").enabled);
        Assert.Equal(3, SceneManager.activeScene);
        Assert.Equal(0, Saving.ShowPlayedGames());
    }

    [Fact]
    public void LobbySettingsSaveMusicSensitivityAndLanguageForTheNextStart()
    {
        var game = new Game().Load(3);
        // English is saved first so that ChooseRus is a real change of language.
        game.Play("run 0.1", "call GameController GlobalDataSaving.SaveLang Eng", "call \"Settings CANVAS\" LobbySettings.ChooseRus",
            "set Mus/0 Toggle.isOn false", "set CamSens/0 Slider.value 0.04", "call \"Settings CANVAS\" LobbySettings.Confirm",
            "call \"Settings CANVAS\" LobbySettings.SetLabels");
        Assert.Equal("Н А С Т Р О Й К И", Game.Get<Text>("Settings CANVAS/0/0").text);

        new Game(game.folder).Load(3).Play("run 0.1");
        Assert.Equal(Color.grey, Game.Get<Image>("Rus").color);
        Assert.True(Game.Get<Image>("Rus/0").enabled);
        Assert.False(Game.Get<Image>("Eng/0").enabled);
        Assert.Equal(0f, Saving.ShowMusic());
        Assert.Equal(0.04f, Saving.ShowSensivity());
        // Called directly rather than through Player, ChooseEng greys the Eng button at once.
        Game.Find("Settings CANVAS").GetComponent<LobbySettings>().ChooseEng();
        Assert.Equal(Color.grey, Game.Get<Image>("Eng").color);
    }
}
