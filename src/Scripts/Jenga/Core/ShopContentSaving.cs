/*
 * Holds shop purchases, the equipped block, the highest bought multiplier and bonus counts in a
 * ShopSaver, saved to ShopData.json in the same hex-encoded JSON format as the level data. Awake
 * scales bonus prices, then loads the file or writes defaults. Every setter saves immediately, and
 * ShowState rereads the file. Price tables sit on the component as public parallel arrays.
 */
using UnityEngine;
using System.IO;
using System.Text;

[System.Serializable]
public class ShopSaver {
    public GameObject[] blockPrefabs;
    const int size = 10;
    public bool[] blocks_bought = new bool[size];
    public GameObject EquippedBlock;
    public int equipped_id;
    public int maxBoughtMult;
    public int[] bonuses = new int[3];
    /// <summary>
    /// A fresh record owns only block 0 and has no bonuses; maxBoughtMult stays at -1 until
    /// SaveMaxMult stores a value.
    /// </summary>
    public ShopSaver(){
        blockPrefabs = null;
        for(int i = 0; i < size; i++)
        {
            blocks_bought[i] = false;
        }
        blocks_bought[0] = true;
        maxBoughtMult = -1;
        for(int i = 0; i < bonuses.Length; i++)
        {
            bonuses[i] = 0;
        }
    }
    void Awake(){
        EquippedBlock = GameObject.Find("JengaBlock_1");
        equipped_id = 0;
    }
}

public class ShopContentSaving : MonoBehaviour
{
    public GameObject[] blockPrefabs;
    public string[] _cheetCodes = {"YOUR_CODE_1","YOUR_CODE_2","YOUR_CODE_3"};
    /// <summary>
    /// One price per block slot, matching the ten blocks_bought flags; block 0 costs nothing and is
    /// owned from the start.
    /// </summary>
    public int[] blockPrices = {0,600,1500,4000,9000,15000,30000,50000,100000,250000};
    public int[] bonusesPrices = {300,150,600};
    /// <summary>
    /// multPrices[i] buys multValues[i]; coinsValues[i] pairs with coinsPrices[i] in the same way.
    /// </summary>
    public int[] multPrices = {500,1200,3000,7000,15000};
    public float[] multValues = {1.5f,2f,3f,4f,5f};
    public int[] coinsValues = {200,500,2000,5000,15000,50000};
    public float[] coinsPrices = {0.19f,0.49f,1.5f,3.0f,8.0f,20.0f}; //inapps
    
    string path; //only for save/load
    ShopSaver saver = new ShopSaver();
    public bool isWrite = false;

    void Awake(){
        // Scales each bonus price in place by the multiplier at the same index, so 300, 150 and
        // 600 become 450, 300 and 1800. It needs multValues to have at least as many entries as
        // bonusesPrices.
        for(int i = 0; i < bonusesPrices.Length; i++)
        {
            bonusesPrices[i] = (int)(bonusesPrices[i] * multValues[i]);
        }

        path = Path.Combine(Application.persistentDataPath, "ShopData.json");
        if(File.Exists(path) == true){
          LoadData();
          isWrite = true;
        }
        else{
        SaveData();
        // Copied into saver after the first write, so it reaches the file only on a later
        // SaveData.
        saver.blockPrefabs = blockPrefabs;
        isWrite = true;
        }
    }

    public void OpenPolicy(){
        Application.OpenURL("https://site.example/legal");
    }

    void SaveData(){
        byte[] bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(saver));
        string toWrite = System.BitConverter.ToString(bytes);
        File.WriteAllText(path, toWrite.Replace("-", string.Empty));
    }
    /// <summary>
    /// Decodes hex pairs back into UTF-8 JSON exactly as SaveData wrote them, then replaces saver.
    /// </summary>
    ShopSaver LoadData(){
        string loadFromEncoded = File.ReadAllText(path);
        int bytes_length = loadFromEncoded.Length;
        byte[] NewBytes = new byte[bytes_length / 2];
        for (int i = 0; i < bytes_length; i += 2)
        {
             NewBytes[i / 2] = System.Convert.ToByte(loadFromEncoded.Substring(i, 2), 16);
        }

        loadFromEncoded = Encoding.UTF8.GetString(NewBytes, 0, NewBytes.Length);
        saver = JsonUtility.FromJson<ShopSaver>(loadFromEncoded);
        return saver;

    }

    /// <summary>
    /// name_id indexes blocks_bought, so it must fall within that array, which has ten slots by
    /// default.
    /// </summary>
    public void SaveBought(int name_id){
        saver.blocks_bought[name_id] = true;
        SaveData();
    }
    
    /// <summary>
    /// id indexes this component's blockPrefabs and is also stored as equipped_id.
    /// </summary>
    public void SaveEquip(int id){
       saver.EquippedBlock = blockPrefabs[id];
       saver.equipped_id = id;
       SaveData();
    }
    public void SaveMaxMult(int mult){
       saver.maxBoughtMult = mult;
       SaveData();
    }
    /// <summary>
    /// Counts purchases per bonus; id must be 0, 1 or 2 for the default three counters.
    /// </summary>
    public void SaveBonus(int id){
       saver.bonuses[id]++;
       SaveData();
    }

    /// <summary>
    /// Returns the live saver instance after reloading, so callers share it with later setters.
    /// </summary>
    public ShopSaver ShowState(){
        LoadData();
        return saver;
    }

}
