/*
 * Drives a shop screen with four tabs (blocks, bonuses, multipliers, coin packs), keeping each
 * tab's labels, prices and button states in step with the saved shop state. Awake caches the
 * scroll view, the four content panels and the four tab headers, plus a start position and
 * highlight colour. UpdateShopContent rebuilds every tab's text from ShopContentSaving and
 * GlobalDataSaving on the "GameController" object, in whichever of "Eng" or "Rus" is set. The
 * Check* handlers read a clicked button's label or its row's text to pick the item, spend money
 * through SaveMoney and relabel the rows in place. The On* handlers swap which panel the scroll
 * view shows.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPanelsControl : MonoBehaviour
{
    /// <summary>
    /// Local copies of the block, multiplier and coin-pack tables, refilled from ShopContentSaving
    /// each time a method needs them. Index i in each array is treated as row i of the matching
    /// content panel.
    /// </summary>
    GameObject[] blockPrefabs;
    float[] multValues;
    int[] multPrices;
    float[] coinsPrices;
    int[] coinsValues;

    /// <summary>
    /// Scroll view, the four content panels and the four tab header objects, all looked up by name
    /// in Awake. GameObject.Find returns only active objects, so any of these left inactive at that
    /// point stays null and the first later access to it throws.
    /// </summary>
    GameObject scroll, blocks, bonuses, mult, donate, block, bon, mul, don;
    Vector3 startPosition;
    Color startColor;

    void Awake()
    {
        scroll = GameObject.Find("Scroll View");
        blocks = GameObject.Find("Blocks_content");
        bonuses = GameObject.Find("Bonuses_content");
        mult = GameObject.Find("Multiplier_content");
        donate = GameObject.Find("Donate_content");

        block = GameObject.Find("TopPanel_Blocks");
        bon = GameObject.Find("TopPanel_Bonuses");
        mul = GameObject.Find("TopPanel_Multiplier");
        don = GameObject.Find("TopPanel_Donate");

        // Panels are placed at the donate panel's current x and at 6/13 of the screen height.
        // Screen.height is an int, so the division truncates first: a 1920 px screen gives 1920 /
        // 13 = 147, then 147 * 6 = 882.
        startPosition = new Vector3(donate.GetComponent<RectTransform>().position.x, Screen.height / 13 * 6, 0);
        // The blocks tab's starting colour is reused by the On* handlers as the highlight colour
        // for whichever tab is active.
        startColor = block.GetComponent<Image>().color;
    }

    /// <summary>
    /// Rewrites all shop text and button states; OnBlocks calls it each time the blocks tab opens.
    /// It assumes at least 10 block rows, 3 bonus rows, 5 multiplier rows and one donate row per
    /// coin pack. A language other than "Eng" or "Rus" leaves most labels as they were.
    /// </summary>
    public void UpdateShopContent()
    {
        // Snapshot of the shop state. It is re-read at 152, 189 and 214 and used only for reading.
        ShopSaver data = GameObject.Find("GameController").GetComponent<ShopContentSaving>().ShowState();

        if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Rus")
        {
            block.transform.GetChild(0).GetComponent<Text>().text = "Блоки";
            bon.transform.GetChild(0).GetComponent<Text>().text = "Бонусы";
            mul.transform.GetChild(0).GetComponent<Text>().text = "Множитель";
            don.transform.GetChild(0).GetComponent<Text>().text = "Монеты";

            // Message text inside the out-of-money window (child 1 of "Shop Canvas") and inside
            // the no-connection canvas.
            GameObject.Find("Shop Canvas").transform.GetChild(1).transform.GetChild(0).GetComponent<Text>().text = "Недостаточно монет!";
            GameObject.Find("NoConnection CANVAS").transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text = "Нет соединения с Интернетом";
        }

        if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
        {
            block.transform.GetChild(0).GetComponent<Text>().text = "Blocks";
            bon.transform.GetChild(0).GetComponent<Text>().text = "Bonuses";
            mul.transform.GetChild(0).GetComponent<Text>().text = "Multiplier";
            don.transform.GetChild(0).GetComponent<Text>().text = "Coins";

            GameObject.Find("Shop Canvas").transform.GetChild(1).transform.GetChild(0).GetComponent<Text>().text = "Not enough money!";
            GameObject.Find("NoConnection CANVAS").transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text = "No Internet connection";
        }

        // Every block row's button (child 3) is first reset to "Buy". The owned and equipped rows
        // are relabelled later in this method, so this reset has to come first. The bonus rows are
        // guarded by childCount because there are fewer than 10 of them.
        for (int i = 0; i < 10; i++)
        {
            if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
            {
                blocks.transform.GetChild(i).gameObject.transform.GetChild(3).transform.GetChild(0).GetComponent<Text>().text = "Buy";
                if (i < bonuses.transform.childCount) bonuses.transform.GetChild(i).gameObject.transform.GetChild(3).transform.GetChild(0).GetComponent<Text>().text = "Buy";
            }
            else if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Rus")
            {
                blocks.transform.GetChild(i).gameObject.transform.GetChild(3).transform.GetChild(0).GetComponent<Text>().text = "Купить";
                if (i < bonuses.transform.childCount) bonuses.transform.GetChild(i).gameObject.transform.GetChild(3).transform.GetChild(0).GetComponent<Text>().text = "Купить";
            }
        }

        // All five multiplier buttons (child 2 of each row) start as "Buy". The loop at 193 then
        // overrides the rows already bought.
        for (int i = 0; i < 5; i++)
        {
            if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
                mult.transform.GetChild(i).gameObject.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "Buy";
            else
                mult.transform.GetChild(i).gameObject.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "Купить";
        }

        if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
        {
            blocks.transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text = "Spruce"; // ель
            blocks.transform.GetChild(1).transform.GetChild(0).GetComponent<Text>().text = "Pine"; // сосна
            blocks.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "Oak"; // дуб
            blocks.transform.GetChild(3).transform.GetChild(0).GetComponent<Text>().text = "Yew"; // тис
            blocks.transform.GetChild(4).transform.GetChild(0).GetComponent<Text>().text = "Stone";
            blocks.transform.GetChild(5).transform.GetChild(0).GetComponent<Text>().text = "Plastic"; // пластик
            blocks.transform.GetChild(6).transform.GetChild(0).GetComponent<Text>().text = "Iron"; // железо
            blocks.transform.GetChild(7).transform.GetChild(0).GetComponent<Text>().text = "Silver"; // серебро
            blocks.transform.GetChild(8).transform.GetChild(0).GetComponent<Text>().text = "Teflone"; // тефлон
            blocks.transform.GetChild(9).transform.GetChild(0).GetComponent<Text>().text = "Glass"; // стекло
        }
        else if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Rus")
        {
            blocks.transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text = "Ель";
            blocks.transform.GetChild(1).transform.GetChild(0).GetComponent<Text>().text = "Сосна";
            blocks.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "Дуб";
            blocks.transform.GetChild(3).transform.GetChild(0).GetComponent<Text>().text = "Тис";
            blocks.transform.GetChild(4).transform.GetChild(0).GetComponent<Text>().text = "Камень";
            blocks.transform.GetChild(5).transform.GetChild(0).GetComponent<Text>().text = "Пластик";
            blocks.transform.GetChild(6).transform.GetChild(0).GetComponent<Text>().text = "Железо";
            blocks.transform.GetChild(7).transform.GetChild(0).GetComponent<Text>().text = "Серебро";
            blocks.transform.GetChild(8).transform.GetChild(0).GetComponent<Text>().text = "Тефлон";
            blocks.transform.GetChild(9).transform.GetChild(0).GetComponent<Text>().text = "Стекло";
        }

        // With ShowShopping false, labels are built from the saved state. With it true, block 0 is
        // marked equipped and the flag is cleared through SaveShopping(false), so later calls take
        // the first branch.
        if (!GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowShopping())
        {
            blockPrefabs = GameObject.Find("GameController").GetComponent<ShopContentSaving>().blockPrefabs;

            // Owned blocks get an equip label and their price text (child 4) hidden, which leaves
            // only unowned rows showing a price.
            for (int i = 0; i < data.blocks_bought.Length; i++)
            {
                if (data.blocks_bought[i])
                {
                    if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
                        blocks.transform.GetChild(i).transform.GetChild(3).transform.GetChild(0).GetComponent<Text>().text = "Equip";
                    else
                        blocks.transform.GetChild(i).transform.GetChild(3).transform.GetChild(0).GetComponent<Text>().text = "Выбрать";

                    blocks.transform.GetChild(i).gameObject.transform.GetChild(4).GetComponent<Text>().enabled = false;
                }
            }

            for (int i = 0; i < blockPrefabs.Length; i++)
            {
                // The equipped row is found by comparing prefab references with
                // data.EquippedBlock. That row's button is disabled, so its "Equipped" label is
                // never clicked through CheckBlockState.
                if (blockPrefabs[i] == data.EquippedBlock)
                {
                    if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
                        blocks.transform.GetChild(i).transform.GetChild(3).transform.GetChild(0).GetComponent<Text>().text = "Equipped";
                    else
                        blocks.transform.GetChild(i).transform.GetChild(3).transform.GetChild(0).GetComponent<Text>().text = "Выбрано";

                    blocks.transform.GetChild(i).transform.GetChild(3).GetComponent<Button>().interactable = false;
                }
            }

            // Price labels come from blockPrices in row order. They are written even for owned
            // rows, whose price Text was disabled above.
            for (int i = 0; i < 10; i++)
                blocks.transform.GetChild(i).gameObject.transform.GetChild(4).GetComponent<Text>().text = GameObject.Find("GameController").GetComponent<ShopContentSaving>().blockPrices[i].ToString();
        }
        else
        {
            if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
                blocks.transform.GetChild(0).transform.GetChild(3).transform.GetChild(0).GetComponent<Text>().text = "Equipped";
            else
                blocks.transform.GetChild(0).transform.GetChild(3).transform.GetChild(0).GetComponent<Text>().text = "Выбрано";

            blocks.transform.GetChild(0).transform.GetChild(3).GetComponent<Button>().interactable = false;
            GameObject.Find("GameController").GetComponent<GlobalDataSaving>().SaveShopping(false);

            // After block 0 is equipped, the state and prefab list are read again and SaveEquip(0)
            // stores block 0 as the equipped one.
            data = GameObject.Find("GameController").GetComponent<ShopContentSaving>().ShowState();
            blockPrefabs = GameObject.Find("GameController").GetComponent<ShopContentSaving>().blockPrefabs;
            GameObject.Find("GameController").GetComponent<ShopContentSaving>().SaveEquip(0);
        }

        // These prices must stay identical to the array in CheckBonusState. That method finds a
        // bonus by matching its row's price text against them, so the values must also stay
        // distinct.
        int[] bonusPrices = { 300, 150, 600 };
        if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
        {
            // Font sizes differ by language (16 English, 11 Russian) so each version of the bonus
            // 1 label fits its row.
            bonuses.transform.GetChild(1).transform.GetChild(0).GetComponent<Text>().fontSize = 16;

            bonuses.transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text = "Second chance"; // второй шанс
            bonuses.transform.GetChild(1).transform.GetChild(0).GetComponent<Text>().text = "Time inhibitor";
            bonuses.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "Deactivator";
        }
        if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Rus")
        {
            bonuses.transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text = "Второй шанс"; // второй шанс
            bonuses.transform.GetChild(1).transform.GetChild(0).GetComponent<Text>().text = "Замедлитель времени";
            bonuses.transform.GetChild(1).transform.GetChild(0).GetComponent<Text>().fontSize = 11;
            bonuses.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "Деактиватор";
        }

            // For each bonus row, child 3 is the buy button, child 4 the price text and child 5
            // the owned-quantity text taken from data.bonuses.
            for (int i = 0; i < bonusPrices.Length; i++)
        {                 
            if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
            {
                bonuses.transform.GetChild(i).transform.GetChild(3).transform.GetChild(0).GetComponent<Text>().text = "Buy";
                bonuses.transform.GetChild(i).transform.GetChild(5).GetComponent<Text>().text = "Quantity: " + data.bonuses[i];
            }
            else if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Rus")
            {
                bonuses.transform.GetChild(i).transform.GetChild(3).transform.GetChild(0).GetComponent<Text>().text = "Купить";
                bonuses.transform.GetChild(i).transform.GetChild(5).GetComponent<Text>().text = "Количество: " + data.bonuses[i];
            }
            bonuses.transform.GetChild(i).transform.GetChild(4).GetComponent<Text>().text = bonusPrices[i].ToString();
        }

        data = GameObject.Find("GameController").GetComponent<ShopContentSaving>().ShowState();
        multValues = GameObject.Find("GameController").GetComponent<ShopContentSaving>().multValues;
        multPrices = GameObject.Find("GameController").GetComponent<ShopContentSaving>().multPrices;

        // Rows 0 through maxBoughtMult inclusive are marked bought and disabled. Example with
        // maxBoughtMult = 1 and five multipliers: rows 0 and 1 show "Bought", row 2 keeps the
        // "Buy" set at 74 and stays clickable, and rows 3 and 4 are disabled by the next loop.
        for (int i = 0; i <= data.maxBoughtMult; i++)
        {
            mult.transform.GetChild(i).gameObject.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
                mult.transform.GetChild(i).gameObject.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "Bought";
            else if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Rus")
                mult.transform.GetChild(i).gameObject.transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = "Куплено";
            mult.transform.GetChild(i).gameObject.transform.GetChild(2).GetComponent<Button>().interactable = false;
        }

        // Starting at maxBoughtMult + 2 skips exactly one row, the next one in sequence, which
        // stays buyable. Multipliers can therefore only be bought in order.
        for (int i = data.maxBoughtMult + 2; i < multValues.Length; i++)
        {
            mult.transform.GetChild(i).gameObject.transform.GetChild(2).GetComponent<Button>().interactable = false;
        }

        for (int i = 0; i < 5; i++)
        {
            // CheckMultState finds a multiplier by rebuilding this exact "X " + value string and
            // comparing it to this label, so both places must use the same format.
            mult.transform.GetChild(i).gameObject.transform.GetChild(0).GetComponent<Text>().text = "X " + multValues[i].ToString();
            mult.transform.GetChild(i).gameObject.transform.GetChild(3).GetComponent<Text>().text = multPrices[i].ToString(); // current price
        }

        data = GameObject.Find("GameController").GetComponent<ShopContentSaving>().ShowState();

        coinsValues = GameObject.Find("GameController").GetComponent<ShopContentSaving>().coinsValues;
        coinsPrices = GameObject.Find("GameController").GetComponent<ShopContentSaving>().coinsPrices;

        for (int i = 0; i < coinsValues.Length; i++)
        {
            // Donate rows take their coin amount from child 2 and the price text from the button
            // at child 1. The loop length follows coinsValues, and coinsPrices is assumed to be at
            // least as long.
            donate.transform.GetChild(i).gameObject.transform.GetChild(2).GetComponent<Text>().text = coinsValues[i].ToString();
            donate.transform.GetChild(i).gameObject.transform.GetChild(1).transform.GetChild(0).GetComponent<Text>().text = coinsPrices[i].ToString() + "$";
        }
    }

    /// <summary>
    /// Handles a block row's button. The button's own label decides the action: "Buy"/"Купить"
    /// means purchase, and any other label means equip. The row is matched to a prefab by comparing
    /// prefab names with the name of the button's parent GameObject.
    /// </summary>
    public void CheckBlockState(GameObject button)
    {
        ShopSaver data = GameObject.Find("GameController").GetComponent<ShopContentSaving>().ShowState();
            
        blockPrefabs = GameObject.Find("GameController").GetComponent<ShopContentSaving>().blockPrefabs;

        if (button.transform.GetChild(0).GetComponent<Text>().text == "Buy" || button.transform.GetChild(0).GetComponent<Text>().text == "Купить")
        {
            for (int i = 0; i < blockPrefabs.Length; i++)
            {
                if (blockPrefabs[i].name == button.transform.parent.gameObject.name)
                {
                    // Buying needs money at least equal to the price. SaveBought records
                    // ownership, the label becomes the equip text, and SaveMoney receives the
                    // negated price so the balance drops by that amount. The break stops the
                    // search after the first matching prefab.
                    if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowMoney() >= GameObject.Find("GameController").GetComponent<ShopContentSaving>().blockPrices[i])
                    {
                        GameObject.Find("GameController").GetComponent<ShopContentSaving>().SaveBought(i);

                        if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
                            button.transform.GetChild(0).GetComponent<Text>().text = "Equip";
                        else if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Rus")
                            button.transform.GetChild(0).GetComponent<Text>().text = "Выбрать";

                        GameObject.Find("GameController").GetComponent<GlobalDataSaving>().SaveMoney(-GameObject.Find("GameController").GetComponent<ShopContentSaving>().blockPrices[i]);
                        break;
                    }
                    else 
                    {
                        // When money is short, the out-of-money window is shown by enabling its
                        // background image, message text, close button and that button's label.
                        // The row is left unchanged.
                        GameObject money = GameObject.Find("OutOfMoney_Window");
                        money.GetComponent<Image>().enabled = true;
                        money.transform.GetChild(0).GetComponent<Text>().enabled = true;
                        money.transform.GetChild(1).GetComponent<Button>().enabled = true;
                        money.transform.GetChild(1).GetComponent<Image>().enabled = true;
                        money.transform.GetChild(1).transform.GetChild(0).GetComponent<Text>().enabled = true;
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < blockPrefabs.Length; i++)
            {
                if (blockPrefabs[i].name == button.transform.parent.gameObject.name)
                {
                    // The previous equipped row is located in the same list through
                    // data.equipped_id, read at the top of this method. It is re-enabled and
                    // relabelled before SaveEquip(i) stores the new choice.
                    Transform blockList = button.transform.parent.gameObject.transform.parent;

                    blockList.gameObject.transform.GetChild(data.equipped_id).transform.GetChild(3).GetComponent<Button>().interactable = true;

                    if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
                        blockList.gameObject.transform.GetChild(data.equipped_id).transform.GetChild(3).transform.GetChild(0).GetComponent<Text>().text = "Equip";
                    else if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Rus")
                        blockList.gameObject.transform.GetChild(data.equipped_id).transform.GetChild(3).transform.GetChild(0).GetComponent<Text>().text = "Выбрать";

                    GameObject.Find("GameController").GetComponent<ShopContentSaving>().SaveEquip(i);

                    if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
                        button.transform.GetChild(0).GetComponent<Text>().text = "Equipped";
                    else if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Rus")
                        button.transform.GetChild(0).GetComponent<Text>().text = "Выбрано";

                    // The newly equipped button is disabled, so clicking it again cannot run the
                    // equip path on the row that is already equipped.
                    button.GetComponent<Button>().interactable = false;

                    print(data.EquippedBlock);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Buys one unit of a bonus. The bonus is identified by its row's price text (child 4), so
    /// "150" maps to index 1. Money is checked, SaveBonus(i) is called, and the price is deducted
    /// as a negative amount passed to SaveMoney.
    /// </summary>
    public void CheckBonusState(GameObject button)
    {
        int[] bonusPrices = { 300, 150, 600 };

        ShopSaver data = GameObject.Find("GameController").GetComponent<ShopContentSaving>().ShowState();

        for (int i = 0; i < bonusPrices.Length; i++)
        {
            
            if (bonusPrices[i].ToString() == button.transform.parent.gameObject.transform.GetChild(4).GetComponent<Text>().text)
            {
                if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowMoney() >= bonusPrices[i])
                {
                    GameObject.Find("GameController").GetComponent<ShopContentSaving>().SaveBonus(i);
                    GameObject.Find("GameController").GetComponent<GlobalDataSaving>().SaveMoney(-bonusPrices[i]);

                    if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
                        bonuses.transform.GetChild(i).transform.GetChild(5).GetComponent<Text>().text = "Quantity: " + data.bonuses[i];
                    else
                        bonuses.transform.GetChild(i).transform.GetChild(5).GetComponent<Text>().text = "Количество: " + data.bonuses[i];
                    break;
                }
                else
                {
                    // Same out-of-money window as in CheckBlockState. It is shown only when the
                    // matched bonus costs more than the current balance.
                    GameObject money = GameObject.Find("OutOfMoney_Window");
                    money.GetComponent<Image>().enabled = true;
                    money.transform.GetChild(0).GetComponent<Text>().enabled = true;
                    money.transform.GetChild(1).GetComponent<Button>().enabled = true;
                    money.transform.GetChild(1).GetComponent<Image>().enabled = true;
                    money.transform.GetChild(1).transform.GetChild(0).GetComponent<Text>().enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Buys the multiplier in the clicked row, but only while the button reads "Buy"/"Купить".
    /// Bought rows read "Bought"/"Куплено" and are disabled, so they never reach this path.
    /// </summary>
    public void CheckMultState(GameObject button)
    {
        ShopSaver data = GameObject.Find("GameController").GetComponent<ShopContentSaving>().ShowState();
        multValues = GameObject.Find("GameController").GetComponent<ShopContentSaving>().multValues;

        if (button.transform.GetChild(0).GetComponent<Text>().text == "Buy" || button.transform.GetChild(0).GetComponent<Text>().text == "Купить")
        {
            for (int i = 0; i < multValues.Length; i++)
            {
                if (("X " + multValues[i].ToString()) == button.transform.parent.gameObject.transform.GetChild(0).GetComponent<Text>().text)
                {
                    if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowMoney() >= GameObject.Find("GameController").GetComponent<ShopContentSaving>().multPrices[i])
                    {
                        // SaveCoef stores the multiplier value itself and SaveMaxMult(i) records
                        // the highest bought index, which UpdateShopContent reads as
                        // maxBoughtMult.
                        GameObject.Find("GameController").GetComponent<GlobalDataSaving>().SaveCoef(multValues[i]);
                        GameObject.Find("GameController").GetComponent<ShopContentSaving>().SaveMaxMult(i);

                        button.GetComponent<Button>().interactable = false;
                        // The following row is unlocked and labelled for purchase, except after
                        // the last multiplier. Example with five entries: buying index 2 unlocks
                        // row 3, while buying index 4 unlocks nothing.
                        if(i != multValues.Length - 1) mult.transform.GetChild(i + 1).gameObject.transform.GetChild(2).GetComponent<Button>().interactable = true;

                        if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
                        {
                            button.transform.GetChild(0).GetComponent<Text>().text = "Bought";
                            if (i != multValues.Length - 1) mult.transform.GetChild(i + 1).gameObject.transform.GetChild(2).gameObject.transform.GetChild(0).GetComponent<Text>().text = "Buy";
                        }
                        else
                        {
                            button.transform.GetChild(0).GetComponent<Text>().text = "Куплено";
                            if (i != multValues.Length - 1) mult.transform.GetChild(i + 1).gameObject.transform.GetChild(2).gameObject.transform.GetChild(0).GetComponent<Text>().text = "Купить";
                        }
                            
                        // The deduction happens after the UI update and uses multPrices at the
                        // same index as the bought value.
                        GameObject.Find("GameController").GetComponent<GlobalDataSaving>().SaveMoney(-GameObject.Find("GameController").GetComponent<ShopContentSaving>().multPrices[i]);
                        break;
                    }
                    else
                    {
                        GameObject money = GameObject.Find("OutOfMoney_Window");
                        money.GetComponent<Image>().enabled = true;
                        money.transform.GetChild(0).GetComponent<Text>().enabled = true;
                        money.transform.GetChild(1).GetComponent<Button>().enabled = true;
                        money.transform.GetChild(1).GetComponent<Image>().enabled = true;
                        money.transform.GetChild(1).transform.GetChild(0).GetComponent<Text>().enabled = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each tab handler points the ScrollRect at its panel, moves that panel to startPosition and
    /// parks the other three at (0, -400, 0). The active tab header gets startColor and the others
    /// turn white. Only this handler rebuilds the shop content first.
    /// </summary>
    public void OnBlocks()
    {
        UpdateShopContent();
        scroll.GetComponent<ScrollRect>().content = blocks.GetComponent<RectTransform>();
        blocks.transform.position = startPosition;
        bonuses.transform.position = new Vector3(0, -400, 0);
        mult.transform.position = new Vector3(0, -400, 0);
        donate.transform.position = new Vector3(0, -400, 0);

        block.GetComponent<Image>().color = startColor;

        bon.GetComponent<Image>().color = Color.white;
        mul.GetComponent<Image>().color = Color.white;
        don.GetComponent<Image>().color = Color.white;
    }

    /// <summary>
    /// Shows the bonuses panel without rebuilding, so it displays whatever text the last
    /// UpdateShopContent or CheckBonusState call left.
    /// </summary>
    public void OnBonuses()
    {
        scroll.GetComponent<ScrollRect>().content = bonuses.GetComponent<RectTransform>();
        blocks.transform.position = new Vector3(0, -400, 0);
        bonuses.transform.position = startPosition;
        mult.transform.position = new Vector3(0, -400, 0);
        donate.transform.position = new Vector3(0, -400, 0);

        block.GetComponent<Image>().color = Color.white;

        bon.GetComponent<Image>().color = startColor;
        mul.GetComponent<Image>().color = Color.white;
        don.GetComponent<Image>().color = Color.white;
    }

    /// <summary>
    /// Shows the multiplier panel without rebuilding. Button states come from the last
    /// UpdateShopContent call and any CheckMultState changes made since then.
    /// </summary>
    public void OnMult()
    {
        scroll.GetComponent<ScrollRect>().content = mult.GetComponent<RectTransform>();
        blocks.transform.position = new Vector3(0, -400, 0);
        bonuses.transform.position = new Vector3(0, -400, 0);
        mult.transform.position = startPosition;
        donate.transform.position = new Vector3(0, -400, 0);

        block.GetComponent<Image>().color = Color.white;

        bon.GetComponent<Image>().color = Color.white;
        mul.GetComponent<Image>().color = startColor;
        don.GetComponent<Image>().color = Color.white;
    }

    /// <summary>
    /// Shows the coin-pack panel, whose amounts and prices were written by the last
    /// UpdateShopContent call.
    /// </summary>
    public void OnDonate()
    {
        scroll.GetComponent<ScrollRect>().content = donate.GetComponent<RectTransform>();
        blocks.transform.position = new Vector3(0, -400, 0);
        bonuses.transform.position = new Vector3(0, -400, 0);
        mult.transform.position = new Vector3(0, -400, 0);
        donate.transform.position = startPosition;

        block.GetComponent<Image>().color = Color.white;

        bon.GetComponent<Image>().color = Color.white;
        mul.GetComponent<Image>().color = Color.white;
        don.GetComponent<Image>().color = startColor;
    }

    /// <summary>
    /// Compares the text in the code entry window (child 1 of its first child) with each entry of
    /// _cheetCodes. On the first exact match it clears the entry text and passes 10000000 to
    /// SaveMoney. Text that matches no entry changes nothing.
    /// </summary>
    public void CheckCheets()
    {
        for (int i = 0; i < GameObject.Find("GameController").GetComponent<ShopContentSaving>()._cheetCodes.Length; i++)
        {
            if (GameObject.Find("GameController").GetComponent<ShopContentSaving>()._cheetCodes[i] == GameObject.Find("CheetCode_Window").transform.GetChild(0).transform.GetChild(1).GetComponent<Text>().text)
            {
                GameObject.Find("CheetCode_Window").transform.GetChild(0).transform.GetChild(1).GetComponent<Text>().text = string.Empty;
 
                GameObject.Find("GameController").GetComponent<GlobalDataSaving>().SaveMoney(10000000);

                break;
            }
        }
    }
}
