using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsAndAchievementsTests
{
    /// <summary>
    /// The lobby's controller object is named without a space, while level scenes use "Game
    /// Controller" (see the energy check after the fresh level load).
    /// </summary>
    static GlobalDataSaving Saving { get { return Game.Get<GlobalDataSaving>("GameController"); } }

    static Game Lobby(string language) { return LobbyTests.Lobby(language); }

    [Fact]
    public void AFinishedRewardedAdPaysCoinsOrEnergyAndUnlocksTheSponsorOnce()
    {
        var game = Lobby("Eng");
        // Energy starts at 5 in a fresh save, so -3 leaves 2 and the later "Watch" reward brings
        // it to 3. The "AdReward" kind pays 30 coins instead and hides its button.
        game.Play("call GameController GlobalDataSaving.SaveEnergy -3", "call GameController AdsController.ShowRewardedAd AdReward");
        Assert.Equal(30, Saving.ShowMoney());
        Assert.False(Game.Get<Image>("AdReward").enabled);
        Assert.False(Game.Get<Image>("AdReward/1").enabled);
        Assert.NotEqual("", PlayerPrefs.GetString("LastSession"));
        // The sponsor achievement is 9, and its popup is what sets the floating window's text.
        Assert.True(Saving.ShowAchievements(9));
        Assert.Equal("Honorary sponsor", Game.Get<Text>("FloatingWindow/1").text);

        // The 10-second runs let each popup slide away before the next one. The network goes off
        // before "Watch" so that the reward is still paid while the no-connection canvas opens.
        game.Play("run 10", "call GameController Achievements.LoadAchievement 3", "run 10", "network off", "call GameController AdsController.ShowRewardedAd Watch");
        Assert.Equal(3, Saving.ShowEnergy());
        // The third energy pip is lit because energy is 3.
        Assert.True(Game.Get<Image>("EnergyBar/2/0").enabled);
        Assert.True(Game.Get<Canvas>("NoConnection CANVAS").enabled);
        Assert.Equal("Exxperienced", Game.Get<Text>("FloatingWindow/1").text);

        // This is a fresh folder with nobody signed in to Google Play Games. The reward takes
        // energy from 5 to 6, and the sign-in failure is only logged.
        string log = new Game().Load(5).Play("run 0.1", "call \"Game Controller\" AdsController.ShowRewardedAd Watch");
        Assert.Equal(6, Game.Get<GlobalDataSaving>("Game Controller").ShowEnergy());
        Assert.Contains("Loading GPGS achievement was failed.", log);
    }

    [Fact]
    public void AnUnlockedAchievementSlidesDownStaysAndSlidesBackUp()
    {
        var game = Lobby("Rus");
        float up = Game.Find("FloatingWindow").transform.position.y;
        // By 2.1 s the window has slid 200 units down. It is still down at 4.6 s and back up by
        // 7.6 s.
        game.Play("call GameController Achievements.LoadAchievement 7", "run 2.1");
        Assert.Equal(up - 200, Game.Find("FloatingWindow").transform.position.y, 1);
        Assert.Equal("Отступать уже некуда!", Game.Get<Text>("FloatingWindow/1").text);
        Assert.Equal("achievement_7", Game.Get<Image>("FloatingWindow/0").sprite.name);
        game.Play("run 2.5");
        Assert.Equal(up - 200, Game.Find("FloatingWindow").transform.position.y, 1);
        game.Play("run 3");
        Assert.Equal(up, Game.Find("FloatingWindow").transform.position.y, 1);
        Assert.True(Saving.ShowAchievements(7));

        // After achievement 8, 8 s is long enough for the window to have returned, so it ends up
        // with 8's text.
        game.Play("call GameController Achievements.LoadAchievement 7", "run 5.5", "call GameController Achievements.LoadAchievement 8", "run 8");
        Assert.Equal(up, Game.Find("FloatingWindow").transform.position.y, 1);
        Assert.Equal("Миссия завершена!", Game.Get<Text>("FloatingWindow/1").text);
    }

    [Fact]
    public void GamesPlayedAndLevelsReachedUnlockTheirAchievementsOnceOnLobbyStart()
    {
        var game = Lobby("Eng");
        // Ten played games unlock achievement 1, and max level 5 unlocks achievement 5.
        // Achievements 0 and 6 stay locked.
        for (int i = 0; i < 10; i++) game.Play("call GameController GlobalDataSaving.SavePlayedGames");
        game.Play("call GameController SaveLevelsStates.SaveMaxLevel 5");

        // The counts are checked only when the lobby starts, so the lobby is reloaded in the same
        // folder.
        new Game(game.folder).Load(3).Play("run 0.1");
        Assert.True(Saving.ShowAchievements(1));
        Assert.True(Saving.ShowAchievements(5));
        Assert.False(Saving.ShowAchievements(0));
        Assert.False(Saving.ShowAchievements(6));

        // On a second start nothing is newly unlocked, so the window never moves.
        var again = new Game(game.folder).Load(3);
        float up = Game.Find("FloatingWindow").transform.position.y;
        again.Play("run 1");
        Assert.Equal(up, Game.Find("FloatingWindow").transform.position.y);
    }

    [Fact]
    public void TheAchievementsCanvasOpensOnlyTheUnlockedOnes()
    {
        var game = Lobby("Rus");
        // Achievement 3 is locked, yet ShowDescription still opens its details.
        game.Play("call GameController GlobalDataSaving.SaveAchievement 2", "call GameController Achievements.UpdateAchivCanvas",
            "call GameController Achievements.ShowDescription 3");
        Assert.Equal("Достижения", Game.Get<Text>("Achievements CANVAS/0/1").text);
        Assert.Equal("achievement_2", Game.Get<Image>("Achievement_2").sprite.name);
        Assert.True(Game.Get<Button>("Achievement_2/0").interactable);
        Assert.Equal("blocked_icon", Game.Get<Image>("Achievement_3").sprite.name);
        Assert.False(Game.Get<Button>("Achievement_3/0").interactable);
        Assert.Equal("Подробности", Game.Get<Text>("Achievement_3/0/0").text);
        Assert.True(Game.Get<Canvas>("Info CANVAS").enabled);
        Assert.Equal("Кадет", Game.Get<Text>("Info CANVAS/0/1").text);
        Assert.Equal("Сыграть 50 игр", Game.Get<Text>("Info CANVAS/0/2").text);
    }

    [Fact]
    public void GooglePlayGamesFailsWithNoAccountAndShowsTheSignedInPlayer()
    {
        var game = Lobby("Eng");
        Assert.False(Game.Get<Text>("Nickname").enabled);
        Assert.False(Game.Get<Image>("GPGS").enabled);
        string log = game.Play("call GameController Achievements.ActivateGPGS", "call GameController Achievements.Re_LoginGPGS",
            "call GameController Achievements.LoadGPGSAchievement ACHIEVEMENT_ID_4");
        Assert.Contains("GPGS authenticate was failed.", log);
        Assert.Contains("Loading GPGS achievement was failed.", log);

        // The device account is static state. The finally block clears it so later tests start
        // signed out.
        PlayGamesPlatform.SetDeviceAccount("Tester");
        try
        {
            Assert.Contains("GPGS successfully authenticated.", game.Play("call GameController Achievements.ActivateGPGS"));
            new Game(game.folder).Load(3);
            Assert.Equal("Tester", Game.Get<Text>("Nickname").text);
            Assert.True(Game.Get<Image>("GPGS").enabled);
            Assert.Contains("GPGS achievement successfully loaded.", game.Play("call GameController Achievements.LoadGPGSAchievement ACHIEVEMENT_ID_4"));
            // Quitting signs the local user out.
            Engine.Quit();
            Assert.False(Social.localUser.authenticated);
        }
        finally { PlayGamesPlatform.SetDeviceAccount(null); }
    }
}
