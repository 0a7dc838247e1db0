/*
 * Loading screen: Start maps the saved current level to one of three scene groups, then runs two
 * coroutines side by side. One spins this object as an indicator, and the other loads the matching
 * scene asynchronously while writing its progress to the "LoadingProgress" text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OnScenesLoad : MonoBehaviour
{
    int level_key;
    GameObject img;
    private Text progressText;

    // Use this for initialization
    void Start()
    {
        // Levels 2, 6 and 10 map to key 2, and levels 4 and 8 map to key 3. Every other value,
        // including unknown ones, maps to key 1, so level_key always ends up between 1 and 3.
        switch (gameObject.GetComponent<SaveLevelsStates>().ShowCurrentLevel())
        {
            case 0: level_key = 1;
                break;

            case 1: level_key = 1;
                break;

            case 2: level_key = 2;
                break;

            case 3: level_key = 1;
                break;

            case 4: level_key = 3;
                break;

            case 5: level_key = 1;
                break;

            case 6: level_key = 2;
                break;

            case 7: level_key = 1;
                break;

            case 8: level_key = 3;
                break;

            case 9: level_key = 1;
                break;

            case 10: level_key = 2;
                break;

            case 11: level_key = 1;
                break;

            case 12: level_key = 1;
                break;

            default: level_key = 1;
                break;
        }

        Debug.Log("Loading level " + gameObject.GetComponent<SaveLevelsStates>().ShowCurrentLevel() + ", scene " + level_key);

        img = gameObject;
        progressText = GameObject.Find("LoadingProgress").GetComponent<Text>();
        StartCoroutine(StartAnimation());
        StartCoroutine(Loading());
    }

    /// <summary>
    /// Turns the object 4 degrees per frame with no exit condition, so it runs until the object is
    /// disabled or destroyed.
    /// </summary>
    IEnumerator StartAnimation()
    {
        while (true)
        {
            img.transform.Rotate(0, 0, -4.0f);
            yield return null;
        }
    }

    IEnumerator Loading()
    {

        yield return new WaitForSeconds(0.5f);

        // Keys 1, 2 and 3 load build indices 5, 6 and 7; because the switch in Start always sets
        // one of these keys, operation is never null in the loop below.
        AsyncOperation operation = null;
        if (level_key == 1)
        {
            operation = SceneManager.LoadSceneAsync(5);
        }

        else if (level_key == 2)
        {
            operation = SceneManager.LoadSceneAsync(6);
        }

        else if (level_key == 3)
        {
            operation = SceneManager.LoadSceneAsync(7);
        }

        while (!operation.isDone)
        {
            progressText.text = string.Format("{0:0}%", operation.progress * 100);
            // Brightness grows 2.05 times as fast as progress, so a progress of 0.4 gives a value
            // of 0.82.
            progressText.color = Color.HSVToRGB(0f, 0f, operation.progress * 2.05f);
            yield return null;
        }
    }

    
}
