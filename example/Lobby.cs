// Scene 3, the lobby, and the block prefabs that the shop sells and the levels build their towers from.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The ten shop blocks, made once by MakeBlockPrefabs and handed to each scene's
    /// ShopContentSaving.
    /// </summary>
    static GameObject[] blockPrefabs;
    static GameObject tutorialBlock;

    /// <summary>
    /// Eleven achievement titles; their count sets how many achievement rows and sprites the lobby
    /// builds, and titlesRus gives the same titles by the same index.
    /// </summary>
    static readonly string[] titlesEng = { "Rookie", "Beginner", "Cadet", "Exxperienced", "PRO", "Adventure begins!",
        "It's getting harder...", "Nowhere to retreat!", "Mission Complete!", "Honorary sponsor", "Embanker" };
    static readonly string[] titlesRus = { "Новичок", "Начинающий", "Кадет", "Бывалый", "Профи", "Приключение начинается!",
        "Становится все сложнее...", "Отступать уже некуда!", "Миссия завершена!", "Почетный спонсор", "Инвестор" };

    // Made once, first, outside the scene: their instance ids, which ShopData.json keeps, are the same at every start.
    static void MakeBlockPrefabs()
    {
        // A second call returns at once, so the prefabs and their ids stay the ones made first.
        if (blockPrefabs != null) return;
        // Engine.makingPrefabs is raised only while these eleven objects are made.
        Engine.makingPrefabs = true;
        blockPrefabs = new GameObject[10];
        // JengaBlock_1 to JengaBlock_10, named as the shop items are, each carrying the plain,
        // TimeLimit, NesessaryBlocks and LocalMult versions of SetBlockOnTop, one for each game
        // scene.
        for (int i = 0; i < 10; i++)
            blockPrefabs[i] = Block("JengaBlock_" + (i + 1), typeof(SetBlockOnTop), typeof(SetBlockOnTop_TimeLimit), typeof(SetBlockOnTop_NesessaryBlocks), typeof(SetBlockOnTop_LocalMult));
        tutorialBlock = Block("JengaBlock_Tutorial", typeof(SetBlockOnTopED));
        Engine.makingPrefabs = false;
    }

    // A block: solid, with a trigger that tells a block landing on it, and its outline as child 0.
    static GameObject Block(string name, params Type[] scripts)
    {
        // The solid box added with the object comes first, so GetComponent<BoxCollider> and the
        // host's collide command both get it rather than the trigger.
        var block = Make(name, null, typeof(MeshRenderer), typeof(Rigidbody), typeof(BoxCollider));
        block.tag = "Block";
        block.GetComponent<BoxCollider>().size = new Vector3(0.6f, 1.8f, 0.3f);
        var touch = block.AddComponent<BoxCollider>();
        // The trigger is 0.01 larger than the solid box on each side, 0.62 against 0.6 in width,
        // so it overlaps a block resting against this one.
        touch.size = new Vector3(0.62f, 1.82f, 0.32f);
        touch.isTrigger = true;
        Make("Outline", block, typeof(MeshRenderer)).GetComponent<MeshRenderer>().enabled = false;
        foreach (var script in scripts) block.AddComponent(script);
        return block;
    }

    /// <summary>
    /// A sprite with nothing but its name, which Show prints for an Image that holds it.
    /// </summary>
    static Sprite Blank(string name) { return new Sprite { name = name }; }

    /// <summary>
    /// The object itself stays active; only its Canvas component is switched, so name lookups still
    /// find hidden canvases.
    /// </summary>
    static GameObject Canvas(string name, bool enabled)
    {
        var o = Ui(name, null, typeof(Canvas));
        o.GetComponent<Canvas>().enabled = enabled;
        return o;
    }

    static void Lobby()
    {
        var hud = Canvas("Canvas", true);
        Label("Coins", hud, "0");
        var bar = Ui("EnergyBar", hud, typeof(Image));
        // Five energy cells Energy_1 to Energy_5, each with a Light image tinted amber as its only
        // child.
        for (int i = 0; i < 5; i++) Ui("Light", Ui("Energy_" + (i + 1), bar, typeof(Image)), typeof(Image)).GetComponent<Image>().color = new Color(1f, 0.8f, 0f);
        Label("Minutes", Label("EnergyLeft", hud, "Next energy in"), "10");
        Button("Watch", hud, "+1");
        var adReward = Ui("AdReward", hud, typeof(Image), typeof(Button));
        Ui("Icon", adReward, typeof(Image));
        Ui("Coin", adReward, typeof(Image));
        Label("Nickname", hud, "");
        Ui("GPGS", hud, typeof(Image));
        var levels = Ui("Levels", hud);
        // Twelve level buttons Level_1 to Level_12, matching levelsQuan below.
        for (int i = 1; i <= 12; i++) Button("Level_" + i, levels, i.ToString());
        Button("Play_LocalMultiplayer", hud, "2 players").AddComponent<LoadScene>();
        Button("Play_Education", hud, "Tutorial").AddComponent<LoadScene>();

        var noConnection = Ui("Panel", Canvas("NoConnection CANVAS", false));
        Label("Text", noConnection, "No Internet connection");
        Button("OK", noConnection, "OK");
        Label("Text", Ui("Panel", Canvas("Energy CANVAS", false)), "No energy left");

        var floating = Ui("FloatingWindow", hud);
        floating.transform.position = new Vector3(540, 1800, 0);
        Ui("Icon", floating, typeof(Image));
        Label("Title", floating, "");

        var achievementsPanel = Ui("Panel", Canvas("Achievements CANVAS", false), typeof(Image));
        Button("Close", achievementsPanel, "X");
        Label("Title", achievementsPanel, "Achievements");
        // Achievement rows go into Content, nested as Scroll, Viewport, Content.
        var content = Ui("Content", Ui("Viewport", Ui("Achievements Scroll", achievementsPanel, typeof(ScrollRect))));
        // One row per title, each with a Check button, so row i, sprite i and title i refer to one
        // achievement.
        var items = new GameObject[titlesEng.Length];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = Ui("Achievement_" + i, content, typeof(Image));
            Button("Check", items[i], "Check");
        }
        var info = Ui("Panel", Canvas("Info CANVAS", false), typeof(Image));
        Button("Close", info, "X");
        Label("Title", info, "");
        Label("Description", info, "");

        Shop();
        SettingsCanvas();
        // The lobby's settings canvas gets LobbySettings, not the SettingsController the game
        // scenes use.
        Find("Settings CANVAS").AddComponent<LobbySettings>();

        // EnergyManager and GlobalDataSaving come with the object; the other scripts are added
        // after them in this order.
        var controller = Make("GameController", null, typeof(EnergyManager), typeof(GlobalDataSaving));
        controller.AddComponent<ShopContentSaving>().blockPrefabs = blockPrefabs;
        controller.AddComponent<SaveLevelsStates>().levelsQuan = 12;
        var achievements = controller.AddComponent<Achievements>();
        achievements.layElements = items;
        // The locked icon and the eleven achievement sprites are name-only sprites from Blank.
        achievements.blocked_icon = Blank("blocked_icon");
        achievements.sprites = new Sprite[titlesEng.Length];
        for (int i = 0; i < titlesEng.Length; i++) achievements.sprites[i] = Blank("achievement_" + i);
        achievements.titlesEng = titlesEng;
        achievements.titlesRus = titlesRus;
        foreach (var t in new[] { typeof(ShopPanelsControl), typeof(AdsController), typeof(DonateManager), typeof(DonateControl), typeof(LoadMoneyValues) })
            controller.AddComponent(t);
    }

    static void Shop()
    {
        var shop = Canvas("Shop Canvas", false);
        var panel = Ui("Panel", shop, typeof(Image));
        var outOfMoney = Ui("OutOfMoney_Window", shop, typeof(Image));
        // The out-of-money window, its label and its OK button's image, click and label all start
        // off.
        outOfMoney.GetComponent<Image>().enabled = false;
        Label("Text", outOfMoney, "Not enough money!").GetComponent<Text>().enabled = false;
        var ok = Button("OK", outOfMoney, "OK");
        ok.GetComponent<Image>().enabled = false;
        ok.GetComponent<Button>().enabled = false;
        ok.transform.GetChild(0).GetComponent<Text>().enabled = false;

        // Substring(9) drops the nine characters of TopPanel_, so the labels read Blocks, Bonuses,
        // Multiplier and Donate; only the Blocks tab starts tinted.
        foreach (var tab in new[] { "TopPanel_Blocks", "TopPanel_Bonuses", "TopPanel_Multiplier", "TopPanel_Donate" })
            Button(tab, panel, tab.Substring(9)).GetComponent<Image>().color = tab == "TopPanel_Blocks" ? new Color(1f, 0.85f, 0.4f) : Color.white;
        Ui("Scroll View", panel, typeof(ScrollRect));

        var blocks = Ui("Blocks_content", panel);
        // Block items take the same names as the ten block prefabs.
        for (int i = 0; i < 10; i++) Item("JengaBlock_" + (i + 1), blocks);
        var bonuses = Ui("Bonuses_content", panel);
        // Each bonus item adds a Quantity label after Item's five children, making it child 5.
        foreach (var name in new[] { "SecondChance", "TimeInhibitor", "Deactivator" }) Label("Quantity", Item(name, bonuses), "");
        var mult = Ui("Multiplier_content", panel);
        for (int i = 0; i < 5; i++)
        {
            var item = Ui("Multiplier_" + (i + 1), mult, typeof(Image));
            Label("Value", item, "");
            Ui("Icon", item, typeof(Image));
            Button("Buy", item, "Buy");
            Label("Price", item, "");
        }
        var donate = Ui("Donate_content", panel);
        // Six donate items donate_1 to donate_6, the same ids DonateManager registers as
        // consumable products.
        for (int i = 0; i < 6; i++)
        {
            var item = Ui("donate_" + (i + 1), donate, typeof(Image));
            Ui("Icon", item, typeof(Image));
            Button("Buy", item, "");
            Label("Coins", item, "");
        }
        Button("RemoveEnergy", panel, "No energy limit");

        var cheet = Ui("CheetCode_Window", shop, typeof(Image));
        var field = Ui("InputField", cheet, typeof(Image));
        Label("Placeholder", field, "Promo code");
        Label("Text", field, "");
        Button("Enter", cheet, "OK");
        Button("PrivacyPolicy", shop, "Privacy policy");
    }

    // A shop item: its name, picture, a spare slot, the button, and the price.
    static GameObject Item(string name, GameObject list)
    {
        // Children in order: Name 0, Picture 1, Frame 2, Buy 3 with its label, Price 4.
        var item = Ui(name, list, typeof(Image));
        Label("Name", item, "");
        Ui("Picture", item, typeof(Image));
        Ui("Frame", item, typeof(Image));
        Button("Buy", item, "Buy");
        Label("Price", item, "");
        return item;
    }
}
