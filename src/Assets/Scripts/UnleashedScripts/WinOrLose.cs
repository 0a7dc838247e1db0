/*
 * Ends a round and resets it, on top of TotalBlockCommander's state. GameOver runs once per round:
 * it may show an ad, lowers the saved music volume, turns off the play controls, marks game over
 * on whichever commander variant the controller has, updates level progress and money, and shows
 * the win or loss canvas. FixedUpdate keeps the global audio volume in step with the saved
 * setting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Monetization;

[RequireComponent(typeof(AudioSource))]
public class WinOrLose : TotalBlockCommander
{

    void FixedUpdate()
    {
        // Reads the saved volume from disk on every physics step, so a SaveMusic call takes effect
        // within one step.
        this.SetVolume(GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().ShowMusic());
    }

    public void GameOver(bool win)
    {
        // Once either result canvas is shown, later calls do nothing, so rewards are paid only
        // once.
        if ((!GameObject.Find("Victory CANVAS").GetComponent<Canvas>().enabled) && (!GameObject.Find("Defeat CANVAS").GetComponent<Canvas>().enabled))
        {
            // Shows an ad when the play count is a multiple of three, including zero.
            if (GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().ShowPlayedGames() % 3 == 0)
            {
                StartCoroutine(ShowAdWhenReady());
            }
            // Together with FixedUpdate, this drops the volume to 0.4 on the result screen, and
            // the value stays saved.
            GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().SaveMusic(0.4f);
          
            if (GameObject.Find("Game Controller").GetComponent<TotalBlockCommander>() || GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_TimeLimit>() || GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_LocalMult>())
            {
                GameObject.Find("Waiter").GetComponent<Text>().enabled = false;
                GameObject.Find("Waiter").transform.GetChild(0).gameObject.GetComponent<Text>().enabled = false;
                GameObject.Find("Waiter").transform.GetChild(1).gameObject.GetComponent<Text>().enabled = false;
                GameObject.Find("Turn").GetComponent<Text>().enabled = false;
            }

            GameObject.Find("BuildCenter").GetComponent<CameraMovement>().gameOver = true;

            GameObject.Find("Push_control").GetComponent<Toggle>().enabled = false;
            GameObject.Find("Pull_control").GetComponent<Toggle>().enabled = false;
            GameObject.Find("Rotate_control").GetComponent<Toggle>().enabled = false;

            GameObject.Destroy(GameObject.Find("Slider"));
            GameObject.Destroy(GameObject.Find("Menu"));

            GameObject.Find("RestartButton").GetComponent<Image>().enabled = false;
            GameObject.Find("Push_control").transform.GetChild(0).gameObject.GetComponent<Image>().enabled = false;
            GameObject.Find("Pull_control").transform.GetChild(0).gameObject.GetComponent<Image>().enabled = false;
            GameObject.Find("Rotate_control").transform.GetChild(0).gameObject.GetComponent<Image>().enabled = false;

            // Only the first commander type found gets its game-over flag set.
            if (GameObject.Find("Game Controller").GetComponent<TotalBlockCommander>())
            {
                isGameOver = true;
            }
            else if (GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_TimeLimit>())
            {
                GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_TimeLimit>().isGameOver = true;
            }
            else if (GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_NesessaryBlocks>())
            {
                GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_NesessaryBlocks>().isGameOver = true;
            }
            else if (GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_LocalMult>())
            {
                GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_LocalMult>().GameOver_W = true;
            }
            if (win)
            {
                // The next level is unlocked only when the player beats the highest level reached
                // so far, and never for level 0.
                if (GameObject.Find("Game Controller").GetComponent<SaveLevelsStates>() != null && GameObject.Find("Game Controller").GetComponent<SaveLevelsStates>().ShowCurrentLevel() == GameObject.Find("Game Controller").GetComponent<SaveLevelsStates>().ShowMaxLevel() && GameObject.Find("Game Controller").GetComponent<SaveLevelsStates>().ShowCurrentLevel() != 0)                
                {
                    GameObject.Find("Game Controller").GetComponent<SaveLevelsStates>().SaveMaxLevel(GameObject.Find("Game Controller").GetComponent<SaveLevelsStates>().ShowCurrentLevel() + 1);
                }
                if(GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_LocalMult>())
                {
                    GameObject.Find("Victory CANVAS").transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text = "P l a y e r  1\nw i n !";
                }
                else
                {
                    // Win reward is turn*blockPrice*coefficient, cut to an int; a loss pays a
                    // tenth of that. Example: turn 12, blockPrice 5, coefficient 1.5 gives 90 for
                    // a win and 9 for a loss.
                    GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().SaveMoney((int)(turn * blockPrice * coefficient));
                }
                GameObject.Find("Victory CANVAS").GetComponent<Canvas>().enabled = true;
            }
            else
            {
                // In the base mode, a loss hides one button and its label inside the victory
                // canvas.
                if (GameObject.Find("Game Controller").GetComponent<TotalBlockCommander>())
                {
                    GameObject.Find("Victory CANVAS").transform.GetChild(0).transform.GetChild(1).transform.GetChild(2).GetComponent<Image>().enabled = false;
                    GameObject.Find("Victory CANVAS").transform.GetChild(0).transform.GetChild(1).transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().enabled = false;
                }
                // The local two-player mode pays no money either way; the victory canvas shows
                // which player won.
                if(GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_LocalMult>())
                {
                    GameObject.Find("Victory CANVAS").transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text = "P l a y e r  2\nw i n !";
                    GameObject.Find("Victory CANVAS").GetComponent<Canvas>().enabled = true;
                }
                else
                {
                    GameObject.Find("Defeat CANVAS").GetComponent<Canvas>().enabled = true;
                    GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().SaveMoney((int)(turn * blockPrice / 10 * coefficient));
                }
            }
            GameObject.Find("Platform").GetComponent<BlockDestroyer>().enabled = false;
        }
    }

    public void SetNextLevel(bool is_next)
    {
        // A current level of 0 is written back as 0.
        if (GameObject.Find("Game Controller").GetComponent<SaveLevelsStates>().ShowCurrentLevel() == 0)
        {
            GameObject.Find("Game Controller").GetComponent<SaveLevelsStates>().SaveCurrentLevel(0);
        }
        // With is_next false, the same level is saved again so it is replayed; otherwise the level
        // goes up by one.
        if (!is_next)
        {
            GameObject.Find("Game Controller").GetComponent<SaveLevelsStates>().SaveCurrentLevel(GameObject.Find("Game Controller").GetComponent<SaveLevelsStates>().ShowCurrentLevel());
        }
        else
        {
            GameObject.Find("Game Controller").GetComponent<SaveLevelsStates>().SaveCurrentLevel(GameObject.Find("Game Controller").GetComponent<SaveLevelsStates>().ShowCurrentLevel() + 1);
        }
    }

    IEnumerator ShowAdWhenReady()
    {
        ShowAdPlacementContent ad = null;

        // The cast gives null when the "video" placement is missing or is not show-ad content, and
        // then no ad is shown.
        ad = Monetization.GetPlacementContent("video") as ShowAdPlacementContent;

        if (ad != null)
        {
            ad.Show();
        }

        yield return null;
    }

    /// <summary>
    /// Clears the inherited round state and the camera flags so a new round starts fresh; the block
    /// references are dropped.
    /// </summary>
    public void ResetParameters()
    {
        turn = 0;

        isPush = false;
        isPull = false;
        isRotate = false;

        generated = false;

        isSetting = false;

        AI = false;

        waiting = false;

        isGameOver = false;

        isSkipped = false;

        isSetLang = false;
        GameObject.Find("BuildCenter").GetComponent<CameraMovement>().gameOver = false;
        GameObject.Find("BuildCenter").GetComponent<CameraMovement>().isSlider = false;
        GameObject.Find("BuildCenter").GetComponent<CameraMovement>().isTranslate = false;

        settedBlock = null;
        blocks = null;

    }
    public void ResetParameters_TimeLimit()
    {
        GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_TimeLimit>().ResetParameters();
    }
      public void ResetParameters_NesessaryBlocks()
    {
        GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_NesessaryBlocks>().ResetParameters();
    }
    public void SetVolume(float vol)
    {
        // AudioListener.volume is global, so this sets the volume for all sound in the scene.
        AudioListener.volume = vol;
    }
}
