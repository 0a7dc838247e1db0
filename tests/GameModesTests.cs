/*
 * Drives the three extra game modes through typed commands: the time-limit scene 6, the scene 7
 * mode with marked blocks, and the two-player scene 8. Mode gives each test a fresh save folder
 * with a chosen language. Place builds a four-line script that pulls a block off the lower
 * platform, claims it for the named commander and touches it to the top block #53. Results are
 * read only from UI components found by path, so a renamed object or a reordered child breaks the
 * lookups.
 */
using Func = System.Func<UnityEngine.GameObject, bool>;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameModesTests
{
    static Game Mode(int scene, string language)
    {
        var game = new Game().Load(scene);
        // The 0.1-second run after saving the language lets the scene's start-up code read it
        // before any assertion.
        game.Play("call \"Game Controller\" GlobalDataSaving.SaveLang " + language, "run 0.1");
        return game;
    }

    static string Place(int block, string commander)
    {
        // The lines are joined with newlines so the local Play can split them back. Claim comes
        // after the block leaves the platform and before it touches #53, the order every mode test
        // here uses.
        return "exit JengaBlock_1(Clone)#" + block + " \"Platform (1)\"\nrun 0.02\ncall \"Game Controller\" " + commander + ".Claim\n"
            + "trigger JengaBlock_1(Clone)#" + block + " JengaBlock_1(Clone)#53";
    }

    static void Play(Game game, string lines) { game.Play(lines.Split('\n')); }

    [Fact]
    public void TheTimeLimitRestartsOnEachTurnOfYoursAndLosesWhenItRunsOut()
    {
        var game = Mode(6, "Eng");
        game.Play("run 5");
        Assert.Equal("10", Game.Get<Text>("TimeLimiter/0").text);
        // After 5 seconds the limit shows 10. Placing a block and waiting 23 seconds passes the
        // computer's turn with no loss, and the restarted limit is shown again.
        Play(game, Place(10, "TotalBlockCommander_TimeLimit"));
        game.Play("run 23");
        Assert.False(Game.Get<Canvas>("Defeat CANVAS").enabled);
        Assert.Equal("Look! It's like your turn now!", Game.Get<Text>("Turn").text);
        Assert.True(Game.Get<Text>("TimeLimiter").enabled);

        // Another 16.1 seconds without a move runs the limit out, so defeat shows and the timer
        // text is hidden.
        game.Play("run 16.1");
        Assert.True(Game.Get<Canvas>("Defeat CANVAS").enabled);
        Assert.False(Game.Get<Text>("TimeLimiter").enabled);
    }

    [Fact]
    public void TheTimeLimitComputerWaitsForAMiddleBlockAndLaysItAlongATurnedTop()
    {
        var game = Mode(6, "Eng");
        game.Play("exit JengaBlock_1(Clone)#10 \"Platform (1)\"", "run 0.02");
        ClassicGameTests.ComputerWaitsThenLaysAMiddleBlockAlongTheTop(game, "TotalBlockCommander_TimeLimit", "JengaBlock_1(Clone)#10",
            (b, on) => b.GetComponent<SetBlockOnTop_TimeLimit>().isOnTop = on);
    }

    [Fact]
    public void WhileABlockIsSetTheOthersAreLockedUntilItLands()
    {
        // Each tuple pairs a scene with its commander and the wait used before pushing a block out
        // and again after placing it.
        foreach (var (scene, commander, wait) in new[] { (7, "TotalBlockCommander_NesessaryBlocks", "run 5.1"), (8, "TotalBlockCommander_LocalMult", "run 11.1") })
        {
            var game = Mode(scene, "Eng");
            var blocks = GameObject.FindGameObjectsWithTag("Block");
            // The enabled flag of each mode's own SetBlockOnTop component tells whether a block
            // may still be moved.
            Func unlocked = scene == 7 ? b => b.GetComponent<SetBlockOnTop_NesessaryBlocks>().enabled : b => b.GetComponent<SetBlockOnTop_LocalMult>().enabled;
            game.Play(wait, "exit JengaBlock_1(Clone)#10 \"Platform (1)\"", "run 0.02");
            // While block 10 is in hand, only its component stays enabled.
            Assert.All(blocks, b => Assert.Equal(b == blocks[10], unlocked(b)));
            game.Play("call \"Game Controller\" " + commander + ".Claim", "trigger JengaBlock_1(Clone)#10 JengaBlock_1(Clone)#53", wait);
            Assert.All(blocks, b => Assert.True(unlocked(b)));
        }
    }

    [Fact]
    public void NecessaryBlocksCountDownOnlyForTheLitOnesAndWinAtZero()
    {
        // Seeding Random fixes which blocks start lit, so lit holds the same six indices on every
        // run.
        Random.InitState(5);
        var game = Mode(7, "Rus");
        var blocks = GameObject.FindGameObjectsWithTag("Block");
        // A block counts as lit when its first child's MeshRenderer is enabled.
        var lit = Enumerable.Range(0, 54).Where(k => blocks[k].transform.GetChild(0).GetComponent<MeshRenderer>().enabled).ToList();
        Assert.Equal(6, lit.Count);
        Assert.False(Game.Get<Toggle>("Push_control").interactable);
        game.Play("run 5.1");
        Assert.True(Game.Get<Toggle>("Push_control").interactable);
        // After 5.1 seconds Push_control becomes usable and the first lit block's marker is
        // already off.
        Assert.False(blocks[lit[0]].transform.GetChild(0).GetComponent<MeshRenderer>().enabled);

        // The index is taken from 0 to 52, so the top block #53 is never picked. Placing this
        // unlit block leaves the count at 6.
        Play(game, Place(Enumerable.Range(0, 53).First(k => !lit.Contains(k)), "TotalBlockCommander_NesessaryBlocks"));
        game.Play("run 0.02");
        Assert.Equal("6", Game.Get<Text>("LeftBlocks/0").text);
        Assert.True(blocks[lit[1]].transform.GetChild(0).GetComponent<MeshRenderer>().enabled);
        // Placing all six lit blocks, each after the 5.1-second wait, takes LeftBlocks from 6 to
        // 0.
        foreach (int k in lit)
        {
            game.Play("run 5.1");
            Play(game, Place(k, "TotalBlockCommander_NesessaryBlocks"));
        }
        game.Play("run 0.04");
        Assert.Equal("0", Game.Get<Text>("LeftBlocks/0").text);
        Assert.True(Game.Get<Canvas>("Victory CANVAS").enabled);
        game.Play("call \"Main Camera\" WinOrLose.ResetParameters_NesessaryBlocks");

        // After the reset, a new scene seeded with 1 is expected to light block 0.
        Random.InitState(1);
        Mode(7, "Eng");
        Assert.True(GameObject.FindGameObjectsWithTag("Block")[0].transform.GetChild(0).GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void TheTowerFallingInTheModesLosesForTheOneWhoseTurnItWas()
    {
        // Scene 7 has a single player, so a fall on the first turn is a loss.
        Mode(7, "Eng").Play("trigger Platform JengaBlock_1(Clone)#3");
        Assert.True(Game.Get<Canvas>("Defeat CANVAS").enabled);

        var game = Mode(8, "Eng");
        Assert.Equal("Now is first player's turn!", Game.Get<Text>("Turn").text);
        // One placed block and 11.1 seconds pass the turn to player two, so the fall then awards
        // player one.
        Play(game, Place(10, "TotalBlockCommander_LocalMult"));
        game.Play("run 11.1");
        Assert.Equal("Now is second player's turn!", Game.Get<Text>("Turn").text);
        game.Play("trigger Platform JengaBlock_1(Clone)#3");
        Assert.Equal("P l a y e r  1\nw i n !", Game.Get<Text>("Victory CANVAS/0/0").text);

        // In a fresh Russian game the fall comes on player one's turn, so player two wins.
        Mode(8, "Rus").Play("trigger Platform JengaBlock_1(Clone)#3");
        Assert.Equal("Сейчас ход первого игрока!", Game.Get<Text>("Turn").text);
        Assert.Equal("P l a y e r  2\nw i n !", Game.Get<Text>("Victory CANVAS/0/0").text);
    }

    [Fact]
    public void TheLobbyOpensTheTwoPlayerGame()
    {
        // Scene 3 is the lobby. LoadScenes takes the target scene index, and the switch shows
        // after one 0.02-second step.
        new Game().Load(3).Play("run 0.1", "call Play_LocalMultiplayer LoadScene.LoadScenes 8", "run 0.02");
        Assert.Equal(8, SceneManager.activeScene);
    }
}
