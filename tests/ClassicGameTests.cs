using Action = System.Action<UnityEngine.GameObject, bool>;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ClassicGameTests
{
    // Row 6 (from 1), the block nearest the camera: the one a tap at the screen's centre meets.
    public const string Chosen = "JengaBlock_1(Clone)#17";

    /// <summary>
    /// Scene 5 is the classic level. The 0.1 s run lets the saved language reach the labels.
    /// </summary>
    internal static Game Classic(string language)
    {
        var game = new Game().Load(5);
        game.Play("call \"Game Controller\" GlobalDataSaving.SaveLang " + language, "run 0.1");
        return game;
    }

    /// <summary>
    /// Each press and release gets its own frames so that both are seen as separate events.
    /// </summary>
    internal static void Tap(Game game, float x, float y) { game.Play("press " + x + " " + y, "run 0.02", "release", "run 0.02"); }

    internal static void PushOutAndPlace(Game game)
    {
        // The tap picks Chosen, and the held push moves it out. The "exit" line stands for the
        // block leaving the platform's trigger, which lays it on top.
        Tap(game, 540, 960);
        game.Play("set Push_control Toggle.isOn true", "call \"Game Controller\" ToolsToggle.Pushing Push_control",
            "press 540 960", "run 0.1", "release", "run 0.02", "exit " + Chosen + " \"Platform (1)\"", "run 0.02");
    }

    // With the pulled-out block turned a quarter and claimed, and only the side blocks of the rows laid along z free, the
    // computer takes none and the frames go on; once all but the top are free it takes a middle block and lays it along the turned one.
    internal static void ComputerWaitsThenLaysAMiddleBlockAlongTheTop(Game game, string commander, string placed, Action onTop)
    {
        // Each rotate step is 5°, so 18 steps make the 90° quarter turn.
        for (int i = 0; i < 18; i++) game.Play("call \"Game Controller\" " + commander + ".LeftRotate");
        game.Play("call \"Game Controller\" " + commander + ".Claim");
        var blocks = GameObject.FindGameObjectsWithTag("Block");
        var from = blocks.ToDictionary(b => b, b => b.transform.position);
        foreach (var b in blocks) onTop(b, b.transform.position.z == 250f);
        // If the computer's search never ends, the Wait times out after 60 s and the test fails
        // instead of hanging.
        Assert.True(Task.Run(() => game.Play("call \"Game Controller\" " + commander + ".Skip", "run 1.1")).Wait(60000));
        Assert.All(blocks, b => Assert.Equal(from[b], b.transform.position));

        foreach (var b in blocks) onTop(b, b == Game.Find(placed));
        game.Play("run 1");
        // The block the computer took is the only one resting above the placed block.
        var taken = blocks.Single(b => b.transform.position.y > Game.Find(placed).transform.position.y + 0.1f);
        // x = 250 and z = 250 means it came from a row's middle.
        Assert.Equal(new Vector3(250, from[taken].y, 250), from[taken]);
        Assert.Equal(0f, Quaternion.Angle(Game.Find(placed).transform.rotation, taken.transform.rotation), 1);
    }

    static bool Lit(string block) { return Game.Get<MeshRenderer>(block + "/0").enabled; }

    [Fact]
    public void TheTowerIsBuiltOfTheEquippedBlockInCrossingRows()
    {
        var game = new Game().Load(3);
        // The shop choice is saved in this folder, so the level loaded into the same folder builds
        // its tower with it.
        game.Play("run 0.1", "call GameController GlobalDataSaving.SaveLang Eng", "call GameController ShopPanelsControl.OnBlocks", "call GameController GlobalDataSaving.SaveMoney 1500",
            "call GameController ShopPanelsControl.CheckBlockState Blocks_content/2/3", "call GameController ShopPanelsControl.CheckBlockState Blocks_content/2/3");
        new Game(game.folder).Load(5).Play("run 0.1");
        var blocks = GameObject.FindGameObjectsWithTag("Block");
        // 54 blocks make 18 rows of 3. Blocks 0 and 2 share a row, and block 3 starts the next
        // row, turned across.
        Assert.Equal(54, blocks.Length);
        Assert.All(blocks, b => Assert.Equal("JengaBlock_3(Clone)", b.name));
        Assert.Equal(18, blocks.Select(b => b.transform.position.y).Distinct().Count());
        Assert.Equal(blocks[0].transform.position.y, blocks[2].transform.position.y);
        Assert.NotEqual(blocks[0].transform.eulerAngles, blocks[3].transform.eulerAngles);
        // The last spawned block is taken as the highest.
        Assert.Same(blocks[53], TotalBlockCommander.highestBlock);
    }

    [Fact]
    public void ATapChoosesABlockBelowTheTopRowsAndTheToolsMoveIt()
    {
        var game = Classic("Eng");
        // A tap near the top of the screen meets only the top rows, which cannot be chosen.
        Tap(game, 540, 1700);
        Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("Block"), b => b.transform.GetChild(0).GetComponent<MeshRenderer>().enabled);

        Tap(game, 540, 960);
        Assert.True(Lit(Chosen));
        Assert.True(Game.Get<Toggle>("Rotate_control").interactable);
        // The pull tool disables the push toggle until pull is switched off.
        game.Play("set Pull_control Toggle.isOn true", "call \"Game Controller\" ToolsToggle.Pulling Pull_control");
        Assert.False(Game.Get<Toggle>("Push_control").interactable);
        float z = Game.Find(Chosen).transform.position.z;
        game.Play("press 540 960", "run 0.04", "release", "run 0.02");
        Assert.True(Game.Find(Chosen).transform.position.z < z);

        game.Play("set Pull_control Toggle.isOn false", "call \"Game Controller\" ToolsToggle.Pulling Pull_control");
        Assert.True(Game.Get<Toggle>("Push_control").interactable);
        game.Play("set Rotate_control Toggle.isOn true", "call \"Game Controller\" ToolsToggle.Rotating Rotate_control");
        Assert.False(Game.Get<Toggle>("Push_control").interactable);
        var before = Game.Find(Chosen).transform.rotation;
        game.Play("press 540 960", "run 0.02", "move 560 960", "run 0.04", "release", "run 0.02");
        Assert.NotEqual(0f, Quaternion.Angle(before, Game.Find(Chosen).transform.rotation));

        game.Play("set Rotate_control Toggle.isOn false");
        // A tap that meets no block drops the choice and disables the tools again.
        Tap(game, 540, 100);
        Assert.False(Lit(Chosen));
        Assert.False(Game.Get<Toggle>("Push_control").interactable);
    }

    [Fact]
    public void ABlockPulledOutIsPlacedOnTopMovedAndClaimed()
    {
        var game = Classic("Eng");
        PushOutAndPlace(game);
        var block = Game.Find(Chosen).transform;
        // The block stays kinematic until it is claimed, and the slider cannot go higher than the
        // block.
        Assert.True(block.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(new Vector3(250, 6.8f, 250), block.position);
        Assert.Equal(block.position.y, Game.Get<SliderScript>("Slider").max);
        Assert.True(Game.Get<Canvas>("BlockTranslate CANVAS").enabled);

        game.Play("call \"Game Controller\" TotalBlockCommander.Front", "call \"Game Controller\" TotalBlockCommander.Left",
            "call \"Game Controller\" TotalBlockCommander.RightRotate");
        // Front and Left each move the block 0.05, and RightRotate turns it by 5°.
        Assert.Equal(new Vector3(249.95f, 6.8f, 250.05f), block.position);
        Assert.Equal(5f, block.eulerAngles.y, 2);

        game.Play("call \"Game Controller\" TotalBlockCommander.Claim", "run 0.02");
        Assert.False(block.GetComponent<Rigidbody>().isKinematic);
        // Once claimed, physics lets it settle from 6.8 to 6.4.
        Assert.Equal(6.4f, block.position.y, 3);
        Assert.False(Game.Get<Canvas>("BlockTranslate CANVAS").enabled);
        // The countdown starts at 10 and reads 6 after 4 s.
        Assert.Equal("10", Game.Get<Text>("Waiter/0").text);
        game.Play("run 4");
        Assert.Equal("6", Game.Get<Text>("Waiter/0").text);
        game.Play("call \"Game Controller\" TotalBlockCommander.Skip", "run 1");
        Assert.Equal("Hey! It's your opponent's turn now!", Game.Get<Text>("Turn").text);
    }

    [Fact]
    public void TheComputerTakesAMiddleBlockToTheTopInItsTurn()
    {
        // A fixed seed makes the computer's choice repeatable.
        Random.InitState(3);
        var game = Classic("Rus");
        PushOutAndPlace(game);
        game.Play("call \"Game Controller\" TotalBlockCommander.Claim", "call \"Game Controller\" TotalBlockCommander.Skip", "run 1.1");
        Assert.Equal("Эй! Сейчас ход твоего оппонента!", Game.Get<Text>("Turn").text);
        Assert.Equal("20", Game.Get<Text>("Coins").text);
        Assert.True(Game.Get<Image>("SkipPause").enabled);
        var top = TotalBlockCommander.highestBlock.transform.position;
        Assert.True(top.y > 6.3f && top.x > 249.2f && top.x < 250.8f);

        Tap(game, 540, 960);
        // During the computer's turn, a tap chooses nothing.
        Assert.False(Lit("JengaBlock_1(Clone)#16"));
        // 11 s is enough for the computer's turn to end.
        game.Play("run 11");
        Assert.Equal("Смотри! Кажется, сейчас твой ход!", Game.Get<Text>("Turn").text);
        Tap(game, 540, 960);
        Assert.Contains(GameObject.FindGameObjectsWithTag("Block"), b => b.transform.GetChild(0).GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void TheComputerWaitsForAMiddleBlockAndLaysItAlongATurnedTop()
    {
        var game = Classic("Eng");
        PushOutAndPlace(game);
        ComputerWaitsThenLaysAMiddleBlockAlongTheTop(game, "TotalBlockCommander", Chosen, (b, on) => b.GetComponent<SetBlockOnTop>().isOnTop = on);
    }

    [Fact]
    public void ADragTurnsTheCameraUnlessTheSliderIsHeld()
    {
        var game = Classic("Eng");
        var center = Game.Find("BuildCenter").transform;
        // While the slider is held, a drag leaves the camera alone.
        game.Play("call Slider SliderScript.Click true", "press 100 1700", "run 0.02", "move 300 1700", "run 0.02", "release", "run 0.02");
        Assert.Equal(Quaternion.identity, center.rotation);

        game.Play("call Slider SliderScript.Click false", "press 100 100", "run 0.02", "move 300 1800", "run 0.02", "release", "run 0.02");
        Assert.NotEqual(0f, center.eulerAngles.y);
        // The camera looks down at 30° (eulerAngles.x is 330) from 8 units behind the centre.
        Assert.Equal(30f, 360f - center.eulerAngles.x, 2);
        Assert.Equal(center.position + center.rotation * new Vector3(0, 0, -8), Game.Find("Main Camera").transform.position);

        game.Play("set Slider Slider.value 9", "run 0.02");
        Assert.Equal(6f, center.position.y);
    }
}
