/*
 * Drives the achievement list, the unlock popup and Google Play Games sign-in and achievement
 * reporting, with texts chosen by the language GlobalDataSaving reports. Unity calls Awake first:
 * when a "GameController" object exists, it records the popup's resting height, parks the popup
 * 200 units higher and shows the player's nickname if a user is already signed in. Start asks the
 * user to sign in, but only when a "TotalCommander" object exists. LoadAchievement saves an
 * unlock, fills the popup and runs the Lerper coroutine to slide it in, hold it and slide it back,
 * while UpdateAchivCanvas redraws the list from the same saved flags. LoadAchievement and Lerper
 * use the panel and startPos that Awake sets, so they need Awake to have taken its GameController
 * branch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class Achievements : MonoBehaviour
{
    /// <summary>
    /// Resting y of the popup panel, read in Awake before the panel is raised; Lerper slides the
    /// panel between this value and 200 units above it.
    /// </summary>
    float startPos;
    /// <summary>
    /// Popup that announces an unlock: child 0 holds the Image for the icon and child 1 the Text
    /// for the title.
    /// </summary>
    GameObject panel;
    /// <summary>
    /// List container, found in Awake by a fixed child path under "Achievements CANVAS";
    /// UpdateAchivCanvas climbs three parents up from it to reach the screen title Text at child 1.
    /// </summary>
    GameObject content;
    /// <summary>
    /// One list entry per achievement, indexed like sprites; each has an Image for the icon and, as
    /// child 0, a Button whose own child 0 holds the button Text. It must be at least as long as
    /// sprites, because UpdateAchivCanvas loops over sprites.Length.
    /// </summary>
    public GameObject[] layElements;
    /// <summary>
    /// Icon every list entry shows until its achievement is saved as unlocked.
    /// </summary>
    public Sprite blocked_icon;
    /// <summary>
    /// Unlocked icons, one per achievement index; the length sets how many entries
    /// UpdateAchivCanvas refreshes, and LoadAchievement accepts ids from 0 to sprites.Length - 1.
    /// </summary>
    public Sprite[] sprites;
    /// <summary>
    /// Popup titles, indexed by the same id as sprites and picked when the saved language is "Eng";
    /// titlesRus is used for "Rus".
    /// </summary>
    public string[] titlesEng;
    public string[] titlesRus;

    //GPGS
    private const string ach0 = "ACHIEVEMENT_ID_0";   //Новичок
    private const string ach1 = "ACHIEVEMENT_ID_1";   //Начинающий
    private const string ach2 = "ACHIEVEMENT_ID_2";   //Кадет
    private const string ach3 = "ACHIEVEMENT_ID_3";   //Бывалый
    private const string ach4 = "ACHIEVEMENT_ID_4";   //Профи
    private const string ach5 = "ACHIEVEMENT_ID_5";   //Приключение начинается!
    private const string ach6 = "ACHIEVEMENT_ID_6";   //Становится все сложнее...
    private const string ach7 = "ACHIEVEMENT_ID_7";   //Отступать уже некуда!
    private const string ach8 = "ACHIEVEMENT_ID_8";   //Миссия завершена!
    private const string ach9 = "ACHIEVEMENT_ID_9";    //Почетный спонсор
    private const string ach10 = "ACHIEVEMENT_ID_10";  //финансист
    
    void Awake()
    {
        // Panel setup and the sign-in check run only in scenes that contain a "GameController"
        // object; in other scenes panel and content stay null.
        if (GameObject.Find("GameController"))
        {
            panel = GameObject.Find("FloatingWindow");
            content = GameObject.Find("Achievements CANVAS").transform.GetChild(0).transform.GetChild(2).transform.GetChild(0).transform.GetChild(0).gameObject;
            // startPos is read before the move, so it keeps the visible height; the panel is then
            // parked 200 units higher, for example from y 500 to 700, until LoadAchievement slides
            // it down.
            startPos = panel.transform.position.y;
            panel.transform.position = new Vector3(panel.transform.position.x, panel.transform.position.y + 200, panel.transform.position.z);

            // recommended for debugging:
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
            // Builds a default client configuration and makes Play Games the active Social
            // platform, so the Social.localUser calls below go through it. Nothing here signs the
            // user in; the code only checks whether a user is already authenticated.
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.Activate();
            // The nickname text and GPGS icon are shown with the user name when signed in, and
            // hidden otherwise.
            if (Social.localUser.authenticated)
            {
                GameObject.Find("Nickname").GetComponent<Text>().enabled = true;
                GameObject.Find("GPGS").GetComponent<Image>().enabled = true;
                GameObject.Find("Nickname").GetComponent<Text>().text = Social.localUser.userName;
            }
            else
            {
                GameObject.Find("Nickname").GetComponent<Text>().enabled = false;
                GameObject.Find("GPGS").GetComponent<Image>().enabled = false;
            }
        }
    }

    void Start()
    {
        // Sign-in is requested only in scenes that hold a "TotalCommander" object, and the result
        // is only logged, not shown in the UI.
        if (GameObject.Find("TotalCommander"))
        {
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.DebugLogEnabled = true;

            // Activate the Google Play Games platform
            PlayGamesPlatform.Activate();

            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Debug.Log("GPGS successfully authenticated.");
                }
                else
                {
                    Debug.Log("GPGS authenticate was failed.");
                }
            });
        }
    }

    /// <summary>
    /// Asks the player to sign in only while no user is signed in, using whatever platform
    /// configuration is already active; the outcome is only logged.
    /// </summary>
    public void ActivateGPGS()
    {
        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {

                if (success)
                {
                    Debug.Log("GPGS successfully authenticated.");
                }
                else
                {
                    Debug.Log("GPGS authenticate was failed.");
                }
            });
        }
    }

    /// <summary>
    /// Runs only while signed out: it calls SignOut, rebuilds and activates the platform, then
    /// authenticates. On success it shows the nickname and GPGS icon as Awake does; on failure it
    /// only logs and leaves them as they were.
    /// </summary>
    public void Re_LoginGPGS()
    {
        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.SignOut();
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.Activate();
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Debug.Log("GPGS successfully authenticated.");
                    GameObject.Find("Nickname").GetComponent<Text>().enabled = true;
                    GameObject.Find("GPGS").GetComponent<Image>().enabled = true;
                    GameObject.Find("Nickname").GetComponent<Text>().text = Social.localUser.userName;
                }
                else
                {
                    Debug.Log("GPGS authenticate was failed.");
                }
            });
        }
    }
    
    /// <summary>
    /// Redraws the achievement screen in two passes. The first pass resets every entry to
    /// blocked_icon, disables its button and labels it in the saved language; the second gives each
    /// index for which ShowAchievements(i) is true its own sprite and an enabled button. For
    /// example, with three sprites and only index 1 saved, entries 0 and 2 stay blocked and entry 1
    /// is unlocked. A language other than "Eng" or "Rus" leaves the title and button labels
    /// unchanged.
    /// </summary>
    public void UpdateAchivCanvas()
    {
        if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
        {
            content.transform.parent.transform.parent.transform.parent.transform.GetChild(1).GetComponent<Text>().text = "Achievements";
        }
        else if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Rus")
        {
            content.transform.parent.transform.parent.transform.parent.transform.GetChild(1).GetComponent<Text>().text = "Достижения";
        }
        for (int i = 0; i < sprites.Length; i++)
        {
            layElements[i].GetComponent<Image>().sprite = blocked_icon;
            layElements[i].transform.GetChild(0).GetComponent<Button>().interactable = false;
          
            if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
            {
                layElements[i].transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text = "Check";
            }
            else if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Rus")
            {
                layElements[i].transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text = "Подробности";
            }
        }
        // Because every entry is reset first, an entry whose saved flag is false cannot keep an
        // icon or active button from an earlier redraw.
        for (int i = 0; i < sprites.Length; i++)
        {
            if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowAchievements(i))
            {
                //разблокировка спрайта
                layElements[i].GetComponent<Image>().sprite = sprites[i];
                //сделать кнопку активной
                layElements[i].transform.GetChild(0).GetComponent<Button>().interactable = true;
            }
        }
    }

    /// <summary>
    /// Saves the unlock for index id, sets the popup icon and title, and slides the popup in. id
    /// indexes sprites and the title arrays directly, so it counts from 0. The unlock is saved
    /// again even if it was already set, which is why the ad handler checks ShowAchievements before
    /// calling this.
    /// </summary>
    public void LoadAchievement(int id)
    {
        GameObject.Find("GameController").GetComponent<GlobalDataSaving>().SaveAchievement(id);
        panel.transform.GetChild(0).GetComponent<Image>().sprite = sprites[id];
        if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
        {
            panel.transform.GetChild(1).GetComponent<Text>().text = titlesEng[id];
        }
        else if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Rus")
        {
            panel.transform.GetChild(1).GetComponent<Text>().text = titlesRus[id];
        }

        // Stopping any running slide first lets a new unlock restart the animation from the
        // panel's current position, so two coroutines never move the panel at once.
        StopAllCoroutines();
        StartCoroutine(Lerper(false));
    }

    /// <summary>
    /// Reports id to the Social platform at 100 percent progress, which unlocks it fully; the
    /// result is only logged, and nothing is saved through GlobalDataSaving.
    /// </summary>
    public void LoadGPGSAchievement(string id)
    {
        Social.ReportProgress(id, 100.0f, (bool success) =>
        {
            if (success)
            {
                Debug.Log("GPGS achievement successfully loaded.");
            }
            else
            {
                Debug.Log("Loading GPGS achievement was failed.");
            }
        });
    }

    /// <summary>
    /// Slides the popup down 2 units per step until it reaches startPos, holds it there for 3
    /// seconds, then slides it up 2 units per step until it is back at startPos + 200, where the
    /// coroutine ends. From the parked height that is 100 steps each way, and each step waits at
    /// least 0.01 s, so a low frame rate makes the slide slower. Called with up set to false;
    /// passing true runs only the upward half.
    /// </summary>
    IEnumerator Lerper(bool up)
    {
        while (true)
        {
            if (!up)
            {
                // The comparison is a strict greater-than, so a panel starting between step
                // positions can end up to 2 units below startPos before the hold begins.
                if (panel.transform.position.y > startPos)
                {
                    panel.transform.position -= new Vector3(0, 2f, 0);
                }
                else
                {
                    // The hold happens once, because up becomes true right after it and the next
                    // pass moves the panel upward.
                    yield return new WaitForSeconds(3);
                    up = true;
                }
                yield return new WaitForSeconds(0.01f);
            }
            else
            {
                if (panel.transform.position.y < (startPos + 200))
                {
                    panel.transform.position += new Vector3(0, 2f, 0);
                }
                else
                {
                    break;
                }
                yield return new WaitForSeconds(0.01f);
            }
        }
    }

    /// <summary>
    /// Signs the player out of Play Games when the application quits.
    /// </summary>
    public void OnApplicationQuit()
    {
        PlayGamesPlatform.Instance.SignOut();
    }
    
    /// <summary>
    /// Opens "Info CANVAS" and writes the title and description for an achievement numbered 1 to 11
    /// in the saved language, into the Text components at children 1 and 2 of the canvas's first
    /// child. Any other id, or a language other than "Eng" or "Rus", leaves the texts from the
    /// previous call in place while the canvas is still shown.
    /// </summary>
    public void ShowDescription(int id)
    {
        GameObject.Find("Info CANVAS").GetComponent<Canvas>().enabled = true;
        Text tTitle = GameObject.Find("Info CANVAS").transform.GetChild(0).transform.GetChild(1).GetComponent<Text>();
        Text tDescp = GameObject.Find("Info CANVAS").transform.GetChild(0).transform.GetChild(2).GetComponent<Text>();
        if (id == 1)
        {
            if(GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
            {
                tTitle.text = "Rookie";
                tDescp.text = "Play at least 1 time";
            }
            else if(GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Rus")
            {
                tTitle.text = "Новичок";
                tDescp.text = "Сыграть хотя бы одну игру";
            }
            
        }
        if (id == 2)
        {
            if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
            {
                tTitle.text = "Beginner";
                tDescp.text = "Play at least 5 times";
            }
            else if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Rus")
            {
                tTitle.text = "Начинающий";
                tDescp.text = "Сыграть 5 игр";
            }

        }
        if (id == 3)
        {
            if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
            {
                tTitle.text = "Cadet";
                tDescp.text = "Play at least 50 times";
            }
            else if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Rus")
            {
                tTitle.text = "Кадет";
                tDescp.text = "Сыграть 50 игр";
            }
        }
        if (id == 4)
        {
            if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
            {
                tTitle.text = "Exxperienced";
                tDescp.text = "Play at least 200 times";
            }
            else if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Rus")
            {
                tTitle.text = "Бывалый";
                tDescp.text = "Сыграть 200 игр";
            }
        }
        if (id == 5)
        {
            if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
            {
                tTitle.text = "PRO";
                tDescp.text = "Play at least 500 times";
            }
            else if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Rus")
            {
                tTitle.text = "Профи";
                tDescp.text = "Сыграть 500 игр";
            }
        }
        if (id == 6)
        {
            if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
            {
                tTitle.text = "Adventure begins!";
                tDescp.text = "Reach level 5";
            }
            else if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Rus")
            {
                tTitle.text = "Приключение начинается!";
                tDescp.text = "Достичь уровня 5";
            }
        }
        if (id == 7)
        {
            if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
            {
                tTitle.text = "It's getting harder...";
                tDescp.text = "Reach level 20";
            }
            else if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Rus")
            {
                tTitle.text = "Становится все сложнее...";
                tDescp.text = "Достичь уровня 20";
            }
        }
        if (id == 8)
        {
            if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
            {
                tTitle.text = "Nowhere to retreat!";
                tDescp.text = "Reach level 80";
            }
            else if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Rus")
            {
                tTitle.text = "Отступать уже некуда!";
                tDescp.text = "Достичь уровня 80";
            }
        }
        if (id == 9)
        {
            if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
            {
                tTitle.text = "Mission Complete!";
                tDescp.text = "End the campaign";
            }
            else if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Rus")
            {
                tTitle.text = "Миссия завершена!";
                tDescp.text = "Завершить кампанию";
            }
        }
        if (id == 10)
        {
            if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
            {
                tTitle.text = "Honorary sponsor";
                tDescp.text = "Watch at least 1 ad";
            }
            else if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Rus")
            {
                tTitle.text = "Почетный спонсор";
                tDescp.text = "Посмотреть хотя бы 1 рекламу";
            }
        }
        if (id == 11)
        {
            if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
            {
                tTitle.text = "Embanker";
                tDescp.text = "Buy anything in the coin shop";
            }
            else if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Rus")
            {
                tTitle.text = "Инвестор";
                tDescp.text = "Совершить любую покупку в магазине монет";
            }
        }
    }

}
