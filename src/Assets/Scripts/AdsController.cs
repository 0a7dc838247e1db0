/*
 * Shows Unity rewarded video ads and grants a reward once an ad plays to the end. ShowRewardedAd
 * stores the requesting object and shows an ad if one is ready. HandleShowResult then picks the
 * reward by that object's name and, for any finished ad, unlocks achievement 9 through
 * Achievements. The unlock is saved locally when the scene has "GameController", or reported to
 * Play Games when it has "Game Controller". The "LastSession" PlayerPrefs key holds the time of
 * the last finished "AdReward" view, and CheckTime turns it into elapsed minutes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class AdsController : MonoBehaviour
{
    /// <summary>
    /// Object that requested the current ad; its name selects the reward, and it is cleared after
    /// each result.
    /// </summary>
    GameObject caller;

    private void Start()
    {
        Debug.Log("Last session: " + PlayerPrefs.GetString("LastSession"));
        Advertisement.Initialize("YOUR_GAME_ID");
    }

    public void ShowRewardedAd(GameObject cal)
    {
        // Without a connection the no-connection canvas is shown, but the method still goes on and
        // shows an ad if the SDK reports one ready.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GameObject.Find("NoConnection CANVAS").GetComponent<Canvas>().enabled = true;
            Debug.LogError("Error! Check internet connection!");
        }
        caller = cal;
        if (Advertisement.IsReady())
        {
            var options = new ShowOptions { resultCallback = HandleShowResult  };
            Advertisement.Show(options);
        }
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                // A finished "AdReward" view stamps the current time into "LastSession", hides the
                // reward button and the images of its first two children, and adds 30 money.
                if (caller.name == "AdReward")
                {
                    PlayerPrefs.SetString("LastSession", DateTime.Now.ToString());
                    GameObject.Find("AdReward").GetComponent<Image>().enabled = false;
                    GameObject.Find("AdReward").transform.GetChild(0).GetComponent<Image>().enabled = false;
                    GameObject.Find("AdReward").transform.GetChild(1).GetComponent<Image>().enabled = false;
                    GameObject.Find("GameController").GetComponent<GlobalDataSaving>().SaveMoney(30);
                }
                if(caller.name == "Watch")
                {
                    // Scenes with "GameController" also refresh the EnergyManager bar after adding
                    // energy; scenes with "Game Controller" only save the energy.
                    if (GameObject.Find("GameController"))
                    {
                        GameObject.Find("GameController").GetComponent<GlobalDataSaving>().SaveEnergy(1);
                        GameObject.Find("GameController").GetComponent<EnergyManager>().UpdateBar();
                    }
                    else
                    {
                        GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().SaveEnergy(1);
                    }
                }

                //GPGS & CAmpaign achievement
                if (GameObject.Find("GameController"))
                {
                    if (!GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowAchievements(9))
                    {
                        GameObject.Find("GameController").GetComponent<Achievements>().LoadAchievement(9);
                    }
                }
                    //GPGS & Single achievement
                    else if (GameObject.Find("Game Controller") && !GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().ShowAchievements(9))
                    {
                        GameObject.Find("Game Controller").GetComponent<Achievements>().LoadGPGSAchievement("ACHIEVEMENT_ID_9");
                    }
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
        // Cleared after every result, including skipped and failed ads.
        caller = null;
    }

    /// <summary>
    /// Returns whole minutes since "LastSession"; a gap of 1 day, 2 hours and 5 minutes gives 1440
    /// + 120 + 5 = 1565. With no stored time, it stores the current time and returns 30.
    /// </summary>
    private int CheckTime()
    {
        if(PlayerPrefs.HasKey("LastSession"))
        {
            TimeSpan span = DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("LastSession"));
            return (span.Days * 24 * 60) + (span.Hours * 60) + span.Minutes + (span.Seconds/60);
        }
        else
        {
            PlayerPrefs.SetString("LastSession", DateTime.Now.ToString());
            return 30;
        }
    }
}
