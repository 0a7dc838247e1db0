/*
 * Plays the classic level, scene 5, to its end and checks what winning, losing and the screens
 * after it change: coins, the highest unlocked level, energy, played games and saved settings.
 * OneTurnPlayed and the ClassicGameTests helpers bring a level to a known turn. A tower fall is
 * staged by triggering the Platform with a block. Several tests open a second Game on the same
 * folder, which checks that values were written to the save files and read back on the next start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameOverTests
{
    /// <summary>
    /// The level scene names its controller "Game Controller" with a space, unlike the lobby's
    /// "GameController".
    /// </summary>
    static GlobalDataSaving Saving { get { return Game.Get<GlobalDataSaving>("Game Controller"); } }

    // One turn of yours and the computer's turn begins.
    static Game OneTurnPlayed(float multiplier)
    {
        var game = new Game().Load(5);
        // The multiplier is saved before the level settles, so the reward at game over uses it.
        game.Play("call \"Game Controller\" GlobalDataSaving.SaveLang Eng", "call \"Game Controller\" GlobalDataSaving.SaveCoef " + multiplier, "run 0.1");
        ClassicGameTests.PushOutAndPlace(game);
        // Skip after Claim plus 1.1 seconds hands the turn to the computer.
        game.Play("call \"Game Controller\" TotalBlockCommander.Claim", "call \"Game Controller\" TotalBlockCommander.Skip", "run 1.1");
        return game;
    }

    [Fact]
    public void ATowerFallingInTheComputersTurnWinsAndASecondFallChangesNothing()
    {
        var game = OneTurnPlayed(2);
        game.Play("trigger Platform JengaBlock_1(Clone)#4", "run 0.02");
        Assert.True(Game.Get<Canvas>("Victory CANVAS").enabled);
        // The win pays 40 coins with multiplier 2, against 6 coins with multiplier 3 after the
        // loss further down.
        Assert.Equal(40, Saving.ShowMoney());
        Assert.Equal(2, Game.Get<SaveLevelsStates>("Game Controller").ShowMaxLevel());
        Assert.False(Game.Get<Text>("Turn").enabled);
        Assert.False(Game.Get<Toggle>("Push_control").enabled);
        // GameObject.Find returns null for inactive objects too, so this passes whether the slider
        // and menu are hidden or removed.
        Assert.Null(GameObject.Find("Slider"));
        Assert.Null(GameObject.Find("Menu"));
        Assert.Equal(0.4f, Saving.ShowMusic());
        // With BlockDestroyer off, the second fall below neither pays again nor shows defeat.
        Assert.False(Game.Get<BlockDestroyer>("Platform").enabled);

        game.Play("trigger Platform JengaBlock_1(Clone)#5", "run 0.02");
        Assert.Equal(40, Saving.ShowMoney());
        Assert.False(Game.Get<Canvas>("Defeat CANVAS").enabled);
    }

    [Fact]
    public void WinningTheTwelfthLevelSavesTheThirteenthAndNextOpensIt()
    {
        var game = LobbyTests.Lobby("Eng");
        // Setting both the highest and the current level to 12 in the lobby starts level 12 during
        // the 1-second run.
        game.Play("call GameController SaveLevelsStates.SaveMaxLevel 12", "call GameController SaveLevelsStates.SaveCurrentLevel 12", "run 1");
        ClassicGameTests.PushOutAndPlace(game);
        game.Play("call \"Game Controller\" TotalBlockCommander.Claim", "call \"Game Controller\" TotalBlockCommander.Skip", "run 1.1",
            "trigger Platform JengaBlock_1(Clone)#4", "run 0.02");
        Assert.True(Game.Get<Canvas>("Victory CANVAS").enabled);
        var levels = Game.Get<SaveLevelsStates>("Game Controller");
        Assert.Equal(13, levels.ShowMaxLevel());
        // Level 2 has no score yet, and a score saved for level 13 reads back unchanged.
        Assert.Equal(0, levels.ShowScore(2));
        levels.SaveScore(13, 260);
        Assert.Equal(260, levels.ShowScore(13));

        // SetNextLevel true goes through the loading scene 4, and after 1 second the level scene 5
        // is active again.
        game.Play("call \"Main Camera\" WinOrLose.SetNextLevel true", "run 1");
        Assert.Equal(5, SceneManager.activeScene);
    }

    [Fact]
    public void ATowerFallingInYourTurnLosesAfterOneInterstitialAd()
    {
        var game = OneTurnPlayed(3);
        // The 11 seconds let the computer's turn end, so both falls land in the player's turn.
        // Play returns the console text, where the ad message must appear once for the two falls.
        game.Play("run 11");
        string log = game.Play("trigger Platform JengaBlock_1(Clone)#4", "trigger Platform JengaBlock_1(Clone)#5");
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(log, "Interstitial ad shown"));
        Assert.True(Game.Get<Canvas>("Defeat CANVAS").enabled);
        Assert.False(Game.Get<Canvas>("Victory CANVAS").enabled);
        Assert.False(Game.Get<Image>("Victory CANVAS/0/1/2").enabled);
        // A loss still pays 6 coins at multiplier 3 and leaves the highest level at 1.
        Assert.Equal(6, Saving.ShowMoney());
        Assert.Equal(1, Game.Get<SaveLevelsStates>("Game Controller").ShowMaxLevel());
    }

    [Fact]
    public void TheNextOrTheSameLevelSpendsEnergyAndLoadsUnlessNoneIsLeft()
    {
        var game = ClassicGameTests.Classic("Eng");
        // The restart goes through loading scene 4 carrying level 2 and spends one of the five
        // starting energy units.
        game.Play("trigger Platform JengaBlock_1(Clone)#4", "call \"Main Camera\" WinOrLose.SetNextLevel true", "run 0.02");
        Assert.Equal(4, SceneManager.activeScene);
        var levels = Game.Get<SaveLevelsStates>("LoadingIcon");
        Assert.Equal(2, levels.ShowCurrentLevel());

        // The second Game on the same folder keeps the saves. SaveEnergy adds its argument, so 5 −
        // 1 − 4 leaves 0. The retry therefore shows Energy CANVAS, stays in scene 5 and keeps the
        // played-games count at 1.
        var again = new Game(game.folder).Load(5);
        again.Play("run 0.1", "call \"Game Controller\" GlobalDataSaving.SaveEnergy -4", "trigger Platform JengaBlock_1(Clone)#4",
            "call \"Main Camera\" WinOrLose.SetNextLevel false", "run 0.02");
        Assert.Equal(5, SceneManager.activeScene);
        Assert.True(Game.Get<Canvas>("Energy CANVAS").enabled);
        Assert.Equal(1, Saving.ShowPlayedGames());

        // gameOver on CameraMovement stays true until ResetParameters clears it.
        Assert.True(Game.Get<CameraMovement>("BuildCenter").gameOver);
        again.Play("call \"Main Camera\" WinOrLose.ResetParameters");
        Assert.False(Game.Get<CameraMovement>("BuildCenter").gameOver);
    }

    [Fact]
    public void InLevelSettingsSaveAndRewriteTheTurnInTheNewLanguage()
    {
        var game = ClassicGameTests.Classic("Rus");
        // The sensitivity and the Russian language are read back from disk by the reloaded level.
        game.Play("call \"Game Controller\" GlobalDataSaving.SaveSensivity 0.03");
        game = new Game(game.folder).Load(5);
        game.Play("run 0.1");
        Assert.Equal(Color.grey, Game.Get<Image>("Rus").color);
        Assert.Equal(0.03f, Game.Get<CameraMovement>("BuildCenter").sensivityX);

        // Confirm saves the chosen language, slider and toggle. SetLabels then rewrites the texts,
        // the turn line included, in English.
        game.Play("call \"Settings CANVAS\" SettingsController.ChooseEng", "set CamSens/0 Slider.value 0.01", "set Mus/0 Toggle.isOn false",
            "call \"Settings CANVAS\" SettingsController.Confirm", "call \"Settings CANVAS\" SettingsController.SetLabels");
        Assert.Equal("Look! It's like your turn now!", Game.Get<Text>("Turn").text);
        Assert.Equal("Confirm", Game.Get<Text>("Settings CANVAS/0/1/5/0").text);
        Assert.Equal(0.01f, Game.Get<CameraMovement>("BuildCenter").sensivityY);
        Assert.Equal("Eng", Saving.ShowLang());
        Assert.Equal(0f, Saving.ShowMusic());
    }

    [Fact]
    public void PauseStopsTheCountdownAndTheBackKeyQuits()
    {
        var game = ClassicGameTests.Classic("Eng");
        Assert.False(Game.Find("Pause CANVAS").activeSelf);
        // TogglePanels takes the panel's name and activates that panel.
        game.Play("call Canvas TogglePanel.TogglePanels \"Pause CANVAS\"");
        Assert.True(Game.Find("Pause CANVAS").activeSelf);

        ClassicGameTests.PushOutAndPlace(game);
        // Time_0 stops the Waiter countdown, so 3 seconds leave it at 10. Time_1 restarts it, and
        // 3 seconds take it to 7.
        game.Play("call \"Game Controller\" TotalBlockCommander.Claim", "call \"Game Controller\" EnergyManager.Time_0", "run 3");
        Assert.Equal("10", Game.Get<Text>("Waiter/0").text);
        game.Play("call \"Game Controller\" EnergyManager.Time_1", "run 3");
        Assert.Equal("7", Game.Get<Text>("Waiter/0").text);

        // The key needs one frame to act. Game's constructor resets quitRequested, so only this
        // key press can have set it.
        game.Play("key Escape", "run 0.02");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void TheMusicVolumeFollowsTheSavedSetting()
    {
        var game = ClassicGameTests.Classic("Eng");
        // The listener volume follows the saved music setting one frame after it changes: 1 at
        // start, 0 after SaveMusic 0.
        game.Play("run 0.02");
        Assert.Equal(1f, AudioListener.volume);
        game.Play("call \"Game Controller\" GlobalDataSaving.SaveMusic 0", "run 0.02");
        Assert.Equal(0f, AudioListener.volume);
    }
}
