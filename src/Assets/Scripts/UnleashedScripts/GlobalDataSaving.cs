/*
 * Keeps the player's persistent progress in one file under the app's persistent data path, along
 * with an energy counter that refills over real time. GameOverSaver holds the fields.
 * GlobalDataSaving writes them as JSON turned into hex text, and reads them back the same way.
 * Every Save method changes one field and rewrites the whole file. Every Show method reloads the
 * file first, so it returns what is on disk. Start works out how many minutes passed since the
 * last recorded tick, then runs a coroutine that adds one energy per ten minutes, up to five, and
 * unlocks play-count achievements.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plain serializable record, so JsonUtility writes all its public fields, including the
/// achievement flags and the money offset.
/// </summary>
[Serializable]
public class GameOverSaver
{
    /// <summary>
    /// Length of the achievements array, so achievement ids run from 0 to 10.
    /// </summary>
    private const int size = 11;

    /// <summary>
    /// Random shift added to the stored money; ShowMoney subtracts it, so the file holds money plus
    /// offset.
    /// </summary>
    public int offset;

    public bool[] achievements = new bool[size];

    public bool isFirst;
    public bool isFirstShopping;

    public int money;
    public float coefficient;
    public int energy;

    public string lang;
    
    public float musicVol;
    public float camSensivity;

    public int playedGames;
    

    /// <summary>
    /// Defaults for a new player: five energy, coefficient 1, full music volume, no language chosen
    /// and both first-time flags set.
    /// </summary>
    public GameOverSaver()
    {
        isFirst = true;
        isFirstShopping = true;
        money = 0;
        coefficient = 1;
        energy = 5;
        lang = string.Empty;
        musicVol = 1f;
        camSensivity = 0.02f;
        playedGames = 0;
        for (int i = 0; i < size; i++)
        {
            achievements[i] = false;
        }
    }

    /// <summary>
    /// Not called by Unity, since the class is not a MonoBehaviour; GlobalDataSaving calls it once,
    /// when no save file exists. Range(-1000, 1000) with ints gives -1000 to 999, so with money 0
    /// the stored money equals the offset and ShowMoney returns 0.
    /// </summary>
    public void Awake()
    {
        offset = UnityEngine.Random.Range(-1000, 1000);
        money = money + offset;
    }
}

public class GlobalDataSaving : MonoBehaviour
{

    /// <summary>
    /// Replaced by a new object on each LoadData, so nothing should keep a reference to the old
    /// one.
    /// </summary>
    GameOverSaver saver = new GameOverSaver();

    private string path;

    /// <summary>
    /// Set once Awake has loaded or created the file; other scripts check it before reading money.
    /// </summary>
    public bool isWrite;

    private string[] results;

    private string operator_;

    /// <summary>
    /// timer counts minutes toward the next energy point and is brought back to 0..9 after each
    /// point is granted.
    /// </summary>
    private int safe_Date, safe_Time, timer;


    void Awake()
    {
        // The file keeps the .json name, but SaveData writes hex text into it.
        path = Path.Combine(Application.persistentDataPath, "GrammarData.json");

        if (File.Exists(path))
        {
            LoadData();
            // This changes only the in-memory copy; it is not written to the file, and the next
            // Show call reloads the file over it.
            saver.musicVol = 1f;
            isWrite = true;
        }
        else
        {
            // A minute stamp is stored in two parts: exitTime is minute plus hour*60 (0 to 1439),
            // and exitDate is dayOfYear*1440 plus year*1440*365. Their sum is compared with the
            // current time in Start.
            PlayerPrefs.SetInt("waitedTime", 0);
            PlayerPrefs.SetInt("BanSteps", 0);
            PlayerPrefs.SetInt("exitTime", DateTime.Now.Minute + DateTime.Now.Hour * 60);
            PlayerPrefs.SetInt("exitDate", DateTime.Now.DayOfYear * 1440 + DateTime.Now.Year * 1440 * 365);
            saver.Awake();
            SaveData();
            isWrite = true;
        }

    }

    void Start()
    {

        print("Available energy: " + ShowEnergy());

        if (PlayerPrefs.HasKey("waitedTime") && PlayerPrefs.HasKey("exitTime") && PlayerPrefs.HasKey("exitDate") && !PlayerPrefs.HasKey("UnlimEnergy"))
        {

            print("Exit date/time: " + PlayerPrefs.GetInt("exitTime") + " " + PlayerPrefs.GetInt("exitDate"));
            print("Now-time: " + DateTime.Now.Minute + " " + DateTime.Now.Hour * 60 + " " + DateTime.Now.DayOfYear * 1440 + " " + DateTime.Now.Year * 1440 * 365);

            // Elapsed minutes plus the minutes saved from the last session. Example: exit at 10:00
            // on the same day with waitedTime 3, and a restart at 10:25, gives 3 + 25 = 28.
            timer = PlayerPrefs.GetInt("waitedTime") + (DateTime.Now.Minute + DateTime.Now.Hour * 60 + DateTime.Now.DayOfYear * 1440 + DateTime.Now.Year * 1440 * 365) - (PlayerPrefs.GetInt("exitTime") + PlayerPrefs.GetInt("exitDate"));

            // Guards against the clock going backwards, for example after the device time was
            // changed.
            if (timer < 0)
            {
                timer = 0;
            }
            // The first run without the Nulling_Timer key discards any accumulated wait, once, and
            // then sets the key so this happens only once.
            if (!PlayerPrefs.HasKey("Nulling_Timer"))
            {
                timer = 0;
                PlayerPrefs.SetInt("waitedTime", 0);
                PlayerPrefs.SetInt("Nulling_Timer", 0);
            }
            StartCoroutine(Timer());
        }

        if (GameObject.Find("GameController"))
        {
            // Each play count falls in exactly one range: 1–9, 10–49, 50–199, 200–499, or 500 and
            // up. Only that range's achievement is unlocked, and only if it is not already saved.
            // At 10 games, index 0 is not checked again.
            if (saver.playedGames >= 1 && saver.playedGames < 10 && !ShowAchievements(0))
            {
                GameObject.Find("GameController").GetComponent<Achievements>().LoadAchievement(0);
            }
            if (saver.playedGames >= 10 && saver.playedGames < 50 && !ShowAchievements(1))
            {
                GameObject.Find("GameController").GetComponent<Achievements>().LoadAchievement(1);
            }
            if (saver.playedGames >= 50 && saver.playedGames < 200 && !ShowAchievements(2))
            {
                GameObject.Find("GameController").GetComponent<Achievements>().LoadAchievement(2);
            }
            if (saver.playedGames >= 200 && saver.playedGames < 500 && !ShowAchievements(3))
            {
                GameObject.Find("GameController").GetComponent<Achievements>().LoadAchievement(3);
            }
            if (saver.playedGames >= 500 && !ShowAchievements(4))
            {
                GameObject.Find("GameController").GetComponent<Achievements>().LoadAchievement(4);
            }
        }
        else if(GameObject.Find("Game Controller"))
        {
            // Same thresholds for a scene whose controller is named with a space; this branch
            // unlocks by string id instead of by index.
            if (saver.playedGames >= 1 && saver.playedGames < 10 && !ShowAchievements(0))
            {
                GameObject.Find("Game Controller").GetComponent<Achievements>().LoadGPGSAchievement("ACHIEVEMENT_ID_1");
            }
            if (saver.playedGames >= 10 && saver.playedGames < 50 && !ShowAchievements(1))
            {
                GameObject.Find("Game Controller").GetComponent<Achievements>().LoadGPGSAchievement("ACHIEVEMENT_ID_2");
            }
            if (saver.playedGames >= 50 && saver.playedGames < 200 && !ShowAchievements(2))
            {
                GameObject.Find("Game Controller").GetComponent<Achievements>().LoadGPGSAchievement("ACHIEVEMENT_ID_3");
            }
            if (saver.playedGames >= 200 && saver.playedGames < 500 && !ShowAchievements(3))
            {
                GameObject.Find("Game Controller").GetComponent<Achievements>().LoadGPGSAchievement("ACHIEVEMENT_ID_4");
            }
            if (saver.playedGames >= 500 && !ShowAchievements(4))
            {
                GameObject.Find("Game Controller").GetComponent<Achievements>().LoadGPGSAchievement("ACHIEVEMENT_ID_5");
            }
        }
}
    IEnumerator Timer()
    {

        print("Current (pre) timer value is: " + timer);

        // Offline credit is given only if energy is below five and at least ten minutes have built
        // up. With timer 28, it adds 2 energy, and anything above 5 is cut back by a negative
        // SaveEnergy.
        if (ShowEnergy() < 5 && timer / 10 >= 1)
        { 
            // On the scene with GameController and no network, the coroutine stops here, so no
            // offline credit is given and no per-minute loop runs.
            if (GameObject.Find("GameController") && Application.internetReachability == NetworkReachability.NotReachable)
            {
                
                GameObject.Find("NoConnection CANVAS").GetComponent<Canvas>().enabled = true;
                Debug.LogError("Error! Check internet connection!");
                yield break;
            }
            else
            {
                SaveEnergy(timer / 10);
                if(ShowEnergy() > 5)
                {
                    SaveEnergy(5 - ShowEnergy());
                }
            }
            if(GameObject.Find("GameController"))
            {
                GameObject.Find("GameController").GetComponent<EnergyManager>().UpdateBar();
            }
        }
        // Leaves the minutes toward the next point, for example 28 becomes 8. This happens even
        // when no energy was added.
        timer %= 10;


        print("Current timer value is: " + timer);

        if (timer < 0)
        {
            timer = 0;
        }

        if(GameObject.Find("GameController"))
        {
            // Shows the minutes still needed, for example 10 - 8 = 2.
            GameObject.Find("EnergyLeft").transform.GetChild(0).GetComponent<Text>().text = (10 - timer).ToString();
        }



        // Each minute saves the current count and time stamp, so a restart resumes from the last
        // tick rather than from the session start.
        while (true)
        {

            yield return new WaitForSeconds(1f * 60);
            timer++;

            print("One minute passed. Timer: " + timer);

            PlayerPrefs.SetInt("waitedTime", timer);
            PlayerPrefs.SetInt("exitTime", DateTime.Now.Minute + DateTime.Now.Hour * 60);
            PlayerPrefs.SetInt("exitDate", DateTime.Now.DayOfYear * 1440 + DateTime.Now.Year * 1440 * 365);

            if (GameObject.Find("GameController"))
            {
                GameObject.Find("EnergyLeft").transform.GetChild(0).GetComponent<Text>().text = (10 - timer).ToString();
            }

            // Every ten minutes one energy is granted if below five; at five, the minutes are used
            // up without adding energy.
            if (timer >= 10)
            {
                timer -= 10;
                PlayerPrefs.SetInt("waitedTime", timer);
                print("1 energy collected!");
                if (ShowEnergy() < 5)
                {
                    SaveEnergy(1);
                }
                if(GameObject.Find("GameController"))
                {
                     GameObject.Find("GameController").GetComponent<EnergyManager>().UpdateBar();
                }
                print("Waited time: " + PlayerPrefs.GetInt("waitedTime") + "; Exit time: "  + PlayerPrefs.GetInt("exitTime"));
                
            }
        }
    }

    private void SaveData()
    {
       
        // JsonUtility writes the public fields. BitConverter then gives "XX-XX-…" pairs, and the
        // dashes are removed, so each byte becomes two uppercase hex characters.
        byte[] byteArray = Encoding.UTF8.GetBytes(JsonUtility.ToJson(saver));

       
        string hex = BitConverter.ToString(byteArray);
        File.WriteAllText(path, hex.Replace("-", ""));
    }

    private GameOverSaver LoadData()
    {
       
        string hex = File.ReadAllText(path);
        int length = hex.Length;
        byte[] byteArray = new byte[length / 2];
        // Reverses SaveData by reading two hex characters per byte, then decoding the bytes as
        // UTF-8 JSON.
        for (int i = 0; i < length; i += 2)
        {
            byteArray[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
        }
        hex = Encoding.UTF8.GetString(byteArray, 0, byteArray.Length);

       
        // Replaces the shared saver, so any unsaved in-memory change is lost.
        saver = JsonUtility.FromJson<GameOverSaver>(hex);
        return saver;
    }
  

    public void SaveMoney(int RoundMoney)
    {
        saver.money += RoundMoney;
        SaveData();
    }

    public void SaveCoef(float coef)
    {
        saver.coefficient = coef;
        SaveData();
    }

    /// <summary>
    /// val can be negative, which Timer uses to bring energy back down to 5. The bar on the
    /// GameController scene is redrawn after the write.
    /// </summary>
    public void SaveEnergy(int val)
    {
        saver.energy += val;
        SaveData();
        if(GameObject.Find("GameController"))
        {
            GameObject.Find("GameController").GetComponent<EnergyManager>().UpdateBar();
        }
    }
    public void SaveLang(string lang)
    {
        saver.lang = lang;
        SaveData();
    }

    public void SaveEducation(bool ed)
    {
        saver.isFirst = ed;
        SaveData();
    }
    public void SaveShopping(bool ed)
    {
        saver.isFirstShopping = ed;
        SaveData();
    }

    public void SaveMusic(float mus)
    {
        saver.musicVol = mus;
        SaveData();
    }

    public void SaveSensivity(float sens)
    {
        saver.camSensivity = sens;
        SaveData();
    }

    public void SavePlayedGames()
    {
        saver.playedGames++;
        SaveData();
    }

    /// <summary>
    /// id must be 0 to 10, or the array index fails.
    /// </summary>
    public void SaveAchievement(int id)
    {
        saver.achievements[id] = true;
        SaveData();
    }

    public int ShowMoney()
    {
        LoadData();
        // Removes the offset that was added when the profile was created.
        return saver.money - saver.offset;
    }

    public float ShowCoef()
    {
        LoadData();
        return saver.coefficient;
    }
    public int ShowEnergy()
    {
        // Every Show method does a full file read and decode on each call.
        LoadData();
        return saver.energy;
    }
    public string ShowLang()
    {
        LoadData();
        return saver.lang;
    }

    public bool ShowEducation()
    {
        LoadData();
        return saver.isFirst;
    }

    public bool ShowShopping()
    {
        LoadData();
        return saver.isFirstShopping;
    }

    public float ShowMusic()
    {
        LoadData();
        return saver.musicVol;
    }

    public float ShowSensivity()
    {
        LoadData();
        return saver.camSensivity;
    }

    public int ShowPlayedGames()
    {
        LoadData();
        return saver.playedGames;
    }

    public bool ShowAchievements(int id)
    {
        LoadData();
        return saver.achievements[id];
    }




}
