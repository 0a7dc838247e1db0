/*
 * Tests the lobby shop: buying and equipping block skins, bonuses, reward multipliers, promo codes
 * and store purchases. Each test opens a fresh lobby through LobbyTests.Lobby, sets coins with
 * SaveMoney, and presses buttons by passing their path to the ShopPanelsControl Check methods. It
 * then reads button labels and saved values. UnityPurchasing.PayNextPurchase decides whether a
 * store purchase goes through; without it the purchase fails.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    static GlobalDataSaving Saving { get { return Game.Get<GlobalDataSaving>("GameController"); } }
    /// <summary>
    /// Paths go by child index, so Blocks_content/2/3/0 is the label on the third item's button.
    /// </summary>
    static string Label(string path) { return Game.Get<Text>(path).text; }
    static Game Lobby(string language) { return LobbyTests.Lobby(language); }

    [Fact]
    public void FirstVisitEquipsTheFirstBlockAndLaterVisitsShowWhatWasBought()
    {
        var game = Lobby("Rus");
        // On the first visit the first block is already equipped, so its button is disabled.
        game.Play("call GameController ShopPanelsControl.OnBlocks");
        Assert.Equal("Выбрано", Label("Blocks_content/0/3/0"));
        Assert.False(Game.Get<Button>("Blocks_content/0/3").interactable);
        Assert.Equal("Дуб", Label("Blocks_content/2/0"));

        // 600 coins buy block 1. After the restart block 1 shows Equip while block 0 stays
        // equipped.
        game.Play("call GameController GlobalDataSaving.SaveLang Eng", "call GameController GlobalDataSaving.SaveMoney 600",
            "call GameController ShopPanelsControl.CheckBlockState Blocks_content/1/3");
        new Game(game.folder).Load(3).Play("run 0.1", "call GameController ShopPanelsControl.OnBlocks");
        Assert.Equal("Equip", Label("Blocks_content/1/3/0"));
        Assert.Equal("Equipped", Label("Blocks_content/0/3/0"));
        Assert.Equal("Buy", Label("Blocks_content/2/3/0"));
        // Child 4 of each block item is its price label, and block 2 costs 1500.
        Assert.Equal("1500", Label("Blocks_content/2/4"));
        Assert.Equal("Quantity: 0", Label("Bonuses_content/0/5"));
    }

    [Fact]
    public void TabsBringTheirContentIntoTheScrollViewAndMarkTheirTab()
    {
        var game = Lobby("Eng");
        game.Play("call GameController ShopPanelsControl.OnBlocks", "call GameController ShopPanelsControl.OnMult");
        Assert.Same(Game.Find("Multiplier_content").transform, Game.Get<ScrollRect>("Scroll View").content);
        // Screen.height / 13 * 6 divides as integers before multiplying, so the expected y is a
        // whole number.
        Assert.Equal(Screen.height / 13 * 6, Game.Find("Multiplier_content").transform.position.y);
        // The content that loses the scroll view is moved down to y −400.
        Assert.Equal(-400f, Game.Find("Blocks_content").transform.position.y);
        Assert.Equal(Color.white, Game.Get<Image>("TopPanel_Blocks").color);
        Assert.NotEqual(Color.white, Game.Get<Image>("TopPanel_Multiplier").color);
    }

    [Fact]
    public void ABlockIsBoughtWithEnoughMoneyAndEquippingFreesTheOneBefore()
    {
        var game = Lobby("Eng");
        // 2000 coins are too few for block 3 but enough for block 2, which leaves 500.
        game.Play("call GameController ShopPanelsControl.OnBlocks", "call GameController GlobalDataSaving.SaveMoney 2000",
            "call GameController ShopPanelsControl.CheckBlockState Blocks_content/3/3");
        Assert.True(Game.Get<Image>("OutOfMoney_Window").enabled);
        Assert.Equal("Buy", Label("Blocks_content/3/3/0"));

        game.Play("call GameController ShopPanelsControl.CheckBlockState Blocks_content/2/3");
        Assert.Equal("Equip", Label("Blocks_content/2/3/0"));
        Assert.Equal(500, Saving.ShowMoney());
        // A second press on a bought block equips it, which frees block 0 and re-enables its
        // button.
        game.Play("call GameController ShopPanelsControl.CheckBlockState Blocks_content/2/3");
        Assert.Equal("Equipped", Label("Blocks_content/2/3/0"));
        Assert.Equal("Equip", Label("Blocks_content/0/3/0"));
        Assert.True(Game.Get<Button>("Blocks_content/0/3").interactable);
        // equipped_id holds the item index, 2 here.
        Assert.Equal(2, Game.Get<ShopContentSaving>("GameController").ShowState().equipped_id);
    }

    [Fact]
    public void BonusesAreBoughtWhileTheMoneyLasts()
    {
        var game = Lobby("Rus");
        // Bonus 0 takes 300 of the 400 coins, and the remaining 100 cannot pay for bonus 1.
        game.Play("call GameController ShopPanelsControl.OnBlocks", "call GameController GlobalDataSaving.SaveMoney 400",
            "call GameController ShopPanelsControl.CheckBonusState Bonuses_content/0/3");
        Assert.Equal("Количество: 1", Label("Bonuses_content/0/5"));
        Assert.Equal(100, Saving.ShowMoney());
        game.Play("call GameController ShopPanelsControl.CheckBonusState Bonuses_content/1/3");
        Assert.Equal("Количество: 0", Label("Bonuses_content/1/5"));
        Assert.True(Game.Get<Image>("OutOfMoney_Window").enabled);
    }

    [Fact]
    public void MultipliersAreBoughtInOrderAndSetTheRewardMultiplier()
    {
        var game = Lobby("Eng");
        game.Play("call GameController ShopPanelsControl.OnBlocks", "call GameController GlobalDataSaving.SaveMoney 1000");
        // The second multiplier stays locked until the first one is bought.
        Assert.False(Game.Get<Button>("Multiplier_content/1/2").interactable);
        game.Play("call GameController ShopPanelsControl.CheckMultState Multiplier_content/0/2");
        // The first purchase sets the reward multiplier to 1.5. The second fails for lack of coins
        // and leaves it at 1.5.
        Assert.Equal(1.5f, Saving.ShowCoef());
        Assert.Equal("Bought", Label("Multiplier_content/0/2/0"));
        Assert.True(Game.Get<Button>("Multiplier_content/1/2").interactable);
        game.Play("call GameController ShopPanelsControl.CheckMultState Multiplier_content/1/2");
        Assert.Equal(1.5f, Saving.ShowCoef());
        Assert.True(Game.Get<Image>("OutOfMoney_Window").enabled);
    }

    [Fact]
    public void OnlyAShippedPromoCodeAddsCoins()
    {
        var game = Lobby("Eng");
        // An unknown code adds no coins. The accepted one makes the counter show 10000000 and
        // clears the input text after a frame.
        game.Play("set CheetCode_Window/0/1 Text.text YOUR_CODE_9", "call GameController ShopPanelsControl.CheckCheets");
        Assert.Equal(0, Saving.ShowMoney());
        game.Play("set CheetCode_Window/0/1 Text.text YOUR_CODE_3", "call GameController ShopPanelsControl.CheckCheets", "run 0.02");
        Assert.Equal("10000000", Label("Coins"));
        Assert.Equal("", Label("CheetCode_Window/0/1"));
    }

    [Fact]
    public void PrivacyPolicyOpensItsAddress()
    {
        // Play returns the console text, where the request to open the policy page is written.
        Assert.Contains("OpenURL: https://site.example/legal", Lobby("Eng").Play("call GameController ShopContentSaving.OpenPolicy"));
    }

    [Fact]
    public void AnUnpaidPurchaseAddsNothing()
    {
        // Without PayNextPurchase both purchases fail, so no coins are added and no UnlimEnergy
        // key is saved.
        string log = Lobby("Eng").Play("call GameController DonateManager.BuyProduct donate_4", "call GameController DonateManager.BuyProduct remove_energy");
        Assert.Contains("Purchase of donate_4 failed", log);
        Assert.Equal(0, Saving.ShowMoney());
        Assert.False(PlayerPrefs.HasKey("UnlimEnergy"));
    }

    [Fact]
    public void APaidPurchaseAddsItsCoinsOrRemovesTheEnergyLimit()
    {
        var game = Lobby("Eng");
        // PayNextPurchase is called before each purchase. donate_2 then adds 500 coins, and
        // remove_energy sets UnlimEnergy.
        UnityPurchasing.PayNextPurchase();
        game.Play("call GameController DonateManager.BuyProduct donate_2");
        Assert.Equal(500, Saving.ShowMoney());
        UnityPurchasing.PayNextPurchase();
        game.Play("call GameController DonateManager.BuyProduct remove_energy");
        Assert.True(PlayerPrefs.HasKey("UnlimEnergy"));
    }
}
