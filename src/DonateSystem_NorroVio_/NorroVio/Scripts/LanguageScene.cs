/*
 * Language picker that is shown only while education is not yet done. Start jumps straight to the
 * lobby once ShowEducation returns false. SetLang stores the chosen language, clears that flag and
 * opens the level loader.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LanguageScene : MonoBehaviour
{
    private GameObject Eng;
    private GameObject Rus;


    // Use this for initialization
    void Start()
    {
        if (!gameObject.GetComponent<GlobalDataSaving>().ShowEducation())
        {
            SceneManager.LoadScene("Loadin'Lobby", LoadSceneMode.Single);
        }

        Eng = GameObject.Find("English");
        Rus = GameObject.Find("Russian");
    }


    public void SetLang(string lang)
    {
        gameObject.GetComponent<GlobalDataSaving>().SaveLang(lang);
        gameObject.GetComponent<GlobalDataSaving>().SaveEducation(false);
        SceneManager.LoadScene("Loadin'Level", LoadSceneMode.Single);

    }


}
