/*
 * Two small scene helpers. LoadMoneyValues copies the saved money into the "Coins" text every
 * frame once the save file is ready, reading it from the GlobalDataSaving on the same object.
 * LoadScene loads scenes by build index and starts loading index 3 right away when it is on the
 * object named LoadingIcon.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadMoneyValues : MonoBehaviour
{
    void Update()
    {
        if (gameObject.GetComponent<GlobalDataSaving>().isWrite)
        {
            // ShowMoney rereads the save file, so this happens every frame.
            GameObject.Find("Coins").GetComponent<Text>().text = gameObject.GetComponent<GlobalDataSaving>().ShowMoney().ToString();
        }    
    }
}
public class LoadScene : MonoBehaviour
{
    void Start()
    {
        if ((gameObject.name) == ("LoadingIcon"))
        {
            LoadScenes(3);
        }
    }
    public void LoadScenes(int sceneID)
    {
        SceneManager.LoadScene(sceneID);
    }
}
