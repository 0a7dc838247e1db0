/*
 * Sets a language in scene 0, loads the tutorial scene (index 2) and steps its dialog with
 * simulated taps and actions. Turn reads EDcommander.dialogTurn and Line reads the first text
 * under the dialog window. From turn 14 on, each guided step advances only on its own action: a
 * block press, the push toggle, a block leaving the platform, a claim or a slider change.
 * ToTheGame replays one such path to turn 29. The last test builds on that path to check victory,
 * the computer's move and defeat in both languages.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
    /// <summary>
    /// The object name holds a space, so it is quoted inside the command.
    /// </summary>
    const string Tap = "call \"Game Controller\" EDcommander.Tap";
    /// <summary>
    /// The #17 instance is the block pushed off the platform and triggered in the guided steps.
    /// </summary>
    const string Block = "JengaBlock_Tutorial(Clone)#17";

    static Game Tutorial(string language)
    {
        var game = new Game().Load(0);
        game.Play("call LanguageController LanguageScene.SetLang " + language, "run 0.02");
        // Load(2) runs on the same game after the language was set, so the tutorial starts in that
        // language.
        game.Load(2).Play("run 0.1");
        return game;
    }

    static string Line { get { return Game.Get<Text>("Dialog Window/0").text; } }
    static int Turn { get { return Game.Get<EDcommander>("Game Controller").dialogTurn; } }

    static void Taps(Game game, int count) { for (int i = 0; i < count; i++) game.Play(Tap); }

    /// <summary>
    /// Presses and releases one screen point with a frame on each side; this is the block tap the
    /// guided steps wait for.
    /// </summary>
    static void TapBlock(Game game) { game.Play("press 540 960", "run 0.02", "release", "run 0.02"); }

    // Through the guided steps to the tutorial's game (line 28).
    static void ToTheGame(Game game)
    {
        // Thirteen taps reach turn 14, where taps alone stop advancing.
        Taps(game, 13);
        game.Play("run 0.1");
        TapBlock(game);
        // Only the first of these taps moves to turn 16; the second is ignored, as in the
        // step-by-step test.
        Taps(game, 2);
        game.Play("set Push_control Toggle.isOn true", "call \"Game Controller\" EDcommander.Unlock16", Tap);
        TapBlock(game);
        game.Play("set Push_control Toggle.isOn true", "call \"Game Controller\" ToolsToggle.Pushing Push_control", "press 540 960", "run 0.1",
            "release", "run 0.02", "exit " + Block + " \"Platform (1)\"", "run 0.02", Tap, "run 0.02", "call \"Game Controller\" TotalBlockCommanderED.Claim",
            "trigger " + Block + " JengaBlock_Tutorial(Clone)#53", Tap, "set Slider Slider.value 2", "run 0.02");
        // Six plain taps go from turn 23 to turn 29.
        Taps(game, 6);
    }

    [Fact]
    public void EachTapShowsTheNextLineAndTheTowerAppearsAtLineFive()
    {
        var game = Tutorial("Eng");
        Assert.Equal("Hello, dear friend! Welcome to the Jenga Mobile!", Line);
        Taps(game, 3);
        // Up to turn 4 no block exists; the next tap builds the 54-block tower.
        Assert.Empty(GameObject.FindGameObjectsWithTag("Block"));
        Taps(game, 1);
        Assert.Equal(54, GameObject.FindGameObjectsWithTag("Block").Length);
        Taps(game, 1);
        Assert.Equal(6, Turn);
        Assert.Equal(54, GameObject.FindGameObjectsWithTag("Block").Length);

        // A new game, used only to check the Russian first line.
        Tutorial("Rus");
        Assert.Equal("Здравствуй, дорогой друг ! Добро пожаловать в Jenga Mobile!", Line);
    }

    [Fact]
    public void EachGuidedStepWaitsForItsOwnAction()
    {
        var game = Tutorial("Eng");
        Taps(game, 13);
        game.Play("run 0.1");
        Assert.Equal(14, Turn);
        // A tap and the unlock call before the block is pressed leave the turn at 14.
        game.Play(Tap, "call \"Game Controller\" EDcommander.Unlock16");
        Assert.Equal(14, Turn);
        TapBlock(game);
        Assert.Equal(15, Turn);

        Taps(game, 1);
        Assert.True(Game.Get<Image>("POINTER").enabled);
        Assert.True(Game.Get<Toggle>("Push_control").interactable);
        // A tap and Unlock22 don't move past 16; turning on the push toggle and calling Unlock16
        // does.
        game.Play(Tap, "call \"Game Controller\" EDcommander.Unlock22");
        Assert.Equal(16, Turn);
        game.Play("set Push_control Toggle.isOn true", "call \"Game Controller\" EDcommander.Unlock16");
        Assert.Equal(17, Turn);

        game.Play(Tap);
        TapBlock(game);
        game.Play("set Push_control Toggle.isOn true", "call \"Game Controller\" ToolsToggle.Pushing Push_control", "press 540 960", "run 0.1",
            "release", "run 0.02", Tap);
        Assert.Equal(18, Turn);
        // The block leaving "Platform (1)" is what moves turn 18 to 19.
        game.Play("exit " + Block + " \"Platform (1)\"", "run 0.02");
        Assert.Equal(19, Turn);
        game.Play(Tap, "run 0.02", Tap);
        Assert.Equal(20, Turn);
        game.Play("call \"Game Controller\" TotalBlockCommanderED.Claim");
        Assert.Equal(21, Turn);

        game.Play(Tap, "set Slider Slider.value 4", "run 0.02");
        Assert.Equal(22, Turn);
        Assert.True(Game.Get<Slider>("Slider").interactable);
        // Value 4 reaches turn 22; a second change to 2.5 is needed for turn 23.
        game.Play("set Slider Slider.value 2.5", "run 0.02");
        Assert.Equal(23, Turn);
    }

    [Fact]
    public void TheTutorialGameEndsWithTheComputersWordsAndMarksTheTutorialDone()
    {
        var game = Tutorial("Eng");
        ToTheGame(game);
        Assert.Equal(29, Turn);
        Assert.False(Game.Get<Image>("Dialog Window").enabled);
        Assert.True(Game.Get<Text>("Turn").enabled);
        Assert.True(Game.Get<Image>("Rotate_control/0").enabled);
        // The 11.1 s run lets the Turn text switch to the opponent's message checked next.
        game.Play("run 0.1", "exit JengaBlock_Tutorial(Clone)#14 \"Platform (1)\"", "run 0.02", "call \"Game Controller\" TotalBlockCommanderED.Claim", "run 11.1");
        Assert.Equal("Hey! It's your opponent's turn now!", Game.Get<Text>("Turn").text);
        // The platform trigger followed by SaveEducation gives victory, pays 20 money and clears
        // the tutorial flag.
        game.Play("trigger Platform JengaBlock_Tutorial(Clone)#3", "call \"Main Camera\" WinOrLoseED.SaveEducation");
        Assert.True(Game.Get<Canvas>("Victory CANVAS").enabled);
        Assert.Equal("Wow, you've really beat me! Good luck!)", Line);
        Assert.Equal(20, Game.Get<GlobalDataSaving>("Game Controller").ShowMoney());
        Assert.False(Game.Get<GlobalDataSaving>("Game Controller").ShowEducation());

        game = Tutorial("Rus");
        ToTheGame(game);
        game.Play("run 0.1", "exit JengaBlock_Tutorial(Clone)#14 \"Platform (1)\"", "run 0.02");
        // Reuses the classic-game check of the computer's move, with a setter for isOnTop on the
        // tutorial block's component.
        ClassicGameTests.ComputerWaitsThenLaysAMiddleBlockAlongTheTop(game, "TotalBlockCommanderED", "JengaBlock_Tutorial(Clone)#14",
            (b, on) => b.GetComponent<SetBlockOnTopED>().isOnTop = on);

        game = Tutorial("Rus");
        ToTheGame(game);
        // Triggering the platform without the preceding exit, claim and wait shows the defeat
        // canvas instead.
        game.Play("trigger Platform JengaBlock_Tutorial(Clone)#3");
        Assert.True(Game.Get<Canvas>("Defeat CANVAS").enabled);
        Assert.Equal("Ха, ты ни за что не выиграешь у меня) Удачи в следующий раз!", Line);
    }
}
