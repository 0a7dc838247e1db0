/*
 * Keeps level progress (current level, highest level, unlocked flags and scores) in a LevelSaver
 * and mirrors it to LevelsData.json under the persistent data path. The file holds the object's
 * JSON as UTF-8 bytes written as uppercase hex pairs with no separators, and SaveData and LoadData
 * convert each way. Awake must run before anything else, because it sets the path and either loads
 * the file or writes defaults. Every setter saves at once, and every getter rereads the file
 * before answering. Start grants level-count achievements through whichever controller object the
 * scene has.
 */
using UnityEngine;
using System.IO;
using System.Text;

    /// <summary>
    /// Serializable record that JsonUtility writes and reads; its public fields are the whole saved
    /// state.
    /// </summary>
    [System.Serializable]
    public class LevelSaver{
    
    /// <summary>
    /// Starting length of levels; the setters below grow both arrays past it on demand.
    /// </summary>
    const int size = 12;

    public int currentLevel = 1;
    public int maxLevel = 1;
    public bool[] levels = new bool[size];

    /// <summary>
    /// Starts empty and is grown by SaveScore to index + 1, so any skipped slots hold zero.
    /// </summary>
    public int[] scores = new int[0];
    
    /// <summary>
    /// A fresh record unlocks only levels[0], the first level; the rest stay locked.
    /// </summary>
    public LevelSaver(){
      for(int i = 0; i < size; i++){
        levels[i] = false;
      }
        levels[0] = true;
    }

}

    public class SaveLevelsStates : MonoBehaviour
    {

      string path; //only for save/load
      public int levelsQuan; // in scene
      /// <summary>
      /// Live in-memory state; LoadData replaces this instance with the one read from disk.
      /// </summary>
      LevelSaver saver = new LevelSaver();

      public bool isWrite = false;
      void Awake(){
        // Both branches leave the file present and saver in step with it; on first run the
        // LevelSaver constructor defaults are written.
        path = Path.Combine(Application.persistentDataPath, "LevelsData.json");
        if(File.Exists(path) == true){
          LoadData();
          isWrite = true;
        }
        else{
        SaveData();
        isWrite = true;
        }
      }

      void Start(){
        // Thresholds 5, 20, 80 and 200 on maxLevel map to achievement numbers 5 to 8, and each is
        // granted only when ShowAchievements reports it not yet shown. Start runs after Awake, so
        // saver already holds the loaded data.
        if(GameObject.Find("GameController")){
          if(saver.maxLevel >= 5 && GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowAchievements(5)==false)
          {
            GameObject.Find("GameController").GetComponent<Achievements>().LoadAchievement(5);
          }
          if(saver.maxLevel >= 20 && GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowAchievements(6)==false)
          {
            GameObject.Find("GameController").GetComponent<Achievements>().LoadAchievement(6);
            }
          if(saver.maxLevel >= 80 && GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowAchievements(7)==false)
          {
            GameObject.Find("GameController").GetComponent<Achievements>().LoadAchievement(7);
          }
          if(saver.maxLevel >= 200 && GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowAchievements(8)==false)
          {
            GameObject.Find("GameController").GetComponent<Achievements>().LoadAchievement(8);
          }
        }else if(GameObject.Find("Game Controller")){
           if(saver.maxLevel >= 5 && GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().ShowAchievements(5)==false)
           {
             GameObject.Find("Game Controller").GetComponent<Achievements>().LoadGPGSAchievement(GooglePlayGamesServices.achievement_adventure_begins);}
           if(saver.maxLevel >= 20 && GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().ShowAchievements(6)==false){ GameObject.Find("Game Controller").GetComponent<Achievements>().LoadGPGSAchievement(GooglePlayGamesServices.achievement_its_getting_harder);}
           if(saver.maxLevel >= 80 && GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().ShowAchievements(7)==false){ GameObject.Find("Game Controller").GetComponent<Achievements>().LoadGPGSAchievement(GooglePlayGamesServices.achievement_nowhere_to_retreat);}
           if(saver.maxLevel >= 200 && GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().ShowAchievements(8)==false){ GameObject.Find("Game Controller").GetComponent<Achievements>().LoadGPGSAchievement(GooglePlayGamesServices.achievement_mission_complete);}
        }
      }

      void SaveData(){
        // For example, bytes 0x41 0x42 become "41-42" from BitConverter and "4142" once the dashes
        // are removed, two hex characters per byte.
        byte[] bytes = Encoding.UTF8.GetBytes(JsonUtility.ToJson(saver));
        string toWrite = System.BitConverter.ToString(bytes);
        File.WriteAllText(path, toWrite.Replace("-", string.Empty));
      }

      LevelSaver LoadData(){
        // Reverses SaveData: each pair of characters is parsed base 16 into one byte, so "4142"
        // yields two bytes. The file is expected to hold an even number of hex characters, as
        // SaveData writes it.
        string loadFromEncoded = File.ReadAllText(path);
        int bytes_length = loadFromEncoded.Length;
        byte[] NewBytes = new byte[bytes_length / 2];
        for (int i = 0; i < bytes_length; i += 2)
        {
             NewBytes[i / 2] = System.Convert.ToByte(loadFromEncoded.Substring(i, 2), 16);
        }

        loadFromEncoded = Encoding.UTF8.GetString(NewBytes, 0, NewBytes.Length);
        // Replaces saver wholesale, dropping any in-memory change not yet saved.
        saver = JsonUtility.FromJson<LevelSaver>(loadFromEncoded);
        return saver;
      }

      /// <summary>
      /// currentLevel is written before the energy check, so it stays saved even when RemoveEnergy
      /// returns 1 and the scene load is skipped.
      /// </summary>
      public void SaveCurrentLevel(int index){
        saver.currentLevel = index;
        SaveData();
        // Without the UnlimEnergy preference key, playing costs energy and counts a played game
        // before scene 4 loads; with the key, scene 4 loads directly.
        if(PlayerPrefs.HasKey("UnlimEnergy")==false){
          if(GameObject.Find("Game Controller")){
            if(GameObject.Find("Game Controller").GetComponent<EnergyManager>().RemoveEnergy() == 1){
              return;
            }
            GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().SavePlayedGames();
            GameObject.Find("Game Controller").GetComponent<LoadScene>().LoadScenes(4);
          }
          else if(GameObject.Find("GameController")){
            if(GameObject.Find("GameController").GetComponent<EnergyManager>().RemoveEnergy() == 1){
              return;
            }
            GameObject.Find("GameController").GetComponent<GlobalDataSaving>().SavePlayedGames();
            // Under the GameController setup the scene loader sits on the Play_LocalMultiplayer
            // object, not on the controller.
            GameObject.Find("Play_LocalMultiplayer").GetComponent<LoadScene>().LoadScenes(4);
          }
        }else{
          if(GameObject.Find("Game Controller")){
            GameObject.Find("Game Controller").GetComponent<LoadScene>().LoadScenes(4);
          }
          else if(GameObject.Find("GameController")){
            GameObject.Find("Play_LocalMultiplayer").GetComponent<LoadScene>().LoadScenes(4);
          }
        }
      }
      /// <summary>
      /// maxLevel is 1-based while levels is 0-based: index 13 on a 12-slot array resizes it to 13
      /// and sets levels[12]. Zero is ignored, and any other value replaces maxLevel even when it
      /// is lower.
      /// </summary>
      public void SaveMaxLevel(int index){
        if(index != 0){
          saver.maxLevel = index;
          if(index > saver.levels.Length) System.Array.Resize(ref saver.levels, index);
          saver.levels[index-1] = true;
          SaveData();
        }
      }
      /// <summary>
      /// Takes a 0-based index; index 12 on a 12-slot array grows it to 13 before setting
      /// levels[12].
      /// </summary>
      public void SaveUnblock(int index){
        if(index >= saver.levels.Length) System.Array.Resize(ref saver.levels, index + 1);
        saver.levels[index] = true;
        SaveData();
      }


      /// <summary>
      /// Growing to index + 1 keeps earlier scores; for example, index 3 on an empty array gives
      /// four slots, with scores[3] set and the rest 0.
      /// </summary>
      public void SaveScore(int index, int score){
        if(index >= saver.scores.Length) System.Array.Resize(ref saver.scores, index + 1);
        saver.scores[index] = score;
        SaveData();
      }

      /// <summary>
      /// Each getter rereads the file first, so its answer reflects the last SaveData.
      /// </summary>
      public int ShowCurrentLevel(){
        LoadData();
        return saver.currentLevel;
      }
      public int ShowMaxLevel(){
        LoadData();
        return saver.maxLevel;
      }
      public bool ShowSafety(int index){
        LoadData();

        // Indexes past the end count as locked instead of throwing.
        return index < saver.levels.Length && saver.levels[index];
      }
      public int ShowScore(int index){
        LoadData();

        // Levels with no stored score report 0.
        return index < saver.scores.Length ? saver.scores[index] : 0;
      }
      
    }
