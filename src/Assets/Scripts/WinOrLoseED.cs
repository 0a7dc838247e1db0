/*
 * Ends a round in this mode and resets its state, using the turn counter, price and flags
 * inherited from TotalBlockCommanderED. GameOver freezes the HUD and camera, pays coins through
 * GlobalDataSaving on "Game Controller", and shows the victory or defeat canvas with a line in the
 * saved language. ResetParameters puts the inherited flags and the camera flags back for a new
 * round.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class WinOrLoseED : TotalBlockCommanderED
{
    public void GameOver(bool win)
    {
        Canvas victoryCanvas = GameObject.Find("Victory CANVAS").GetComponent<Canvas>();
        Canvas gameOverCanvas = GameObject.Find("Defeat CANVAS").GetComponent<Canvas>();
        // If either canvas is already enabled the round has ended, so repeat calls do nothing and
        // coins are paid only once.
        if (!(victoryCanvas.enabled || gameOverCanvas.enabled))
        {
            AudioListener.volume = 0.4f;
            GameObject.Find("Waiter").GetComponent<Text>().enabled = false;
            GameObject.Find("Waiter").transform.GetChild(0).gameObject.GetComponent<Text>().enabled = false;
            GameObject.Find("Waiter").transform.GetChild(1).gameObject.GetComponent<Text>().enabled = false;
            GameObject.Find("Turn").GetComponent<Text>().enabled = false;
            // Setting gameOver stops CameraMovement from rotating the camera by drag.
            GameObject.Find("BuildCenter").GetComponent<CameraMovement>().gameOver = true;
            GameObject.Find("Push_control").GetComponent<Toggle>().enabled = false;
            GameObject.Find("Pull_control").GetComponent<Toggle>().enabled = false;
            GameObject.Find("Rotate_control").GetComponent<Toggle>().enabled = false;
            Destroy(GameObject.Find("Slider"));
            Destroy(GameObject.Find("Menu"));
            GameObject.Find("RestartButton").GetComponent<Image>().enabled = false;
            GameObject.Find("Push_control").transform.GetChild(0).gameObject.GetComponent<Image>().enabled = false;
            GameObject.Find("Pull_control").transform.GetChild(0).gameObject.GetComponent<Image>().enabled = false;
            GameObject.Find("Rotate_control").transform.GetChild(0).gameObject.GetComponent<Image>().enabled = false;
            isGameOver = true;
            string lang = GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().ShowLang();
            GameObject.Find("Dialog Window").GetComponent<Image>().enabled = true;
            GameObject.Find("Dialog Window").transform.GetChild(0).GetComponent<Text>().enabled = true;
            // A win pays turn * blockPrice, so 10 turns at a price of 50 give 500 coins. A loss
            // pays that amount / 100 * coefficient, so the same round with a coefficient of 20
            // gives 5 * 20 = 100.
            if (win)
            {
                victoryCanvas.enabled = true;
                GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().SaveMoney(turn * blockPrice);
                if (lang == "Eng")
                {
                    GameObject.Find("Dialog Window").transform.GetChild(0).gameObject.GetComponent<Text>().text =
                        "Wow, you've really beat me! Good luck!)";
                }
                else if (lang == "Rus")
                {
                    GameObject.Find("Dialog Window").transform.GetChild(0).gameObject.GetComponent<Text>().text =
                        "Вау, ты действительно выиграл! Удачи!)";
                }
            }
            else
            {
                gameOverCanvas.enabled = true;
                GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().SaveMoney((turn * blockPrice) / 100 * coefficient);
                if (lang == "Eng")
                {
                    GameObject.Find("Dialog Window").transform.GetChild(0).gameObject.GetComponent<Text>().text =
                        "Hah, you'll never beat me) Good luck next time!";
                }
                else if (lang == "Rus")
                {
                    GameObject.Find("Dialog Window").transform.GetChild(0).gameObject.GetComponent<Text>().text =
                        "Ха, ты ни за что не выиграешь у меня) Удачи в следующий раз!";
                }
            }

            // Disabling the platform's block destroyer stops later falling blocks from triggering
            // the end of the round again.
            GameObject.Find("Platform").GetComponent<BlockDestroyerED>().enabled = false;
        }
    }

    /// <summary>
    /// Clears the inherited round state and the camera's gameOver, isSlider and isTranslate flags
    /// so a new round can start; the block references are set to null, not destroyed.
    /// </summary>
    public void ResetParameters()
    {
        turn = 0;
        isPush = false;
        isPull = false;
        isRotate = false;
        isSetting = false;
        AI = false;
        waiting = false;
        isGameOver = false;
        isSkipped = false;
        GameObject.Find("BuildCenter").GetComponent<CameraMovement>().gameOver = false;
        GameObject.Find("BuildCenter").GetComponent<CameraMovement>().isSlider = false;
        GameObject.Find("BuildCenter").GetComponent<CameraMovement>().isTranslate = false;
        settedBlock = null;
        blocks = null;
    }
    
    /// <summary>
    /// Stores false as the education flag in GlobalDataSaving on "Game Controller".
    /// </summary>
    public void SaveEducation()
    {
        GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().SaveEducation(false);
    }
}
