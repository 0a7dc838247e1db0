/*
 * Draws and spends the five-slot energy bar. Start runs only where an "EnergyBar" object exists;
 * it caches the bar and the fill colour of its first slot, then redraws the bar. RemoveEnergy
 * spends one unit through GlobalDataSaving on "GameController" (updating the bar) or "Game
 * Controller" (no bar). When nothing is left, it opens "Energy CANVAS". Time_0 and Time_1 pause
 * and resume game time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EnergyManager : MonoBehaviour
{

    private Color col;
    GameObject bar;
	// Use this for initialization
	void Start ()
	{
		if (GameObject.Find("EnergyBar"))
		{
            bar = GameObject.Find("EnergyBar");
		    // Each slot holds its fill image as its own first child, and col is the colour
		    // restored on fills later.
		    col = bar.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().color;
            UpdateBar();
        }


	}

    public void UpdateBar()
    {
        print("Bar: "+ bar);
        // All five fills are hidden first, so the else branch only has to switch on the filled
        // ones.
        for (int i = 0; i < 5; i++)
	    {
	        bar.transform.GetChild(i).transform.GetChild(0).GetComponent<Image>().enabled = false;
	    }
        // Any stored UnlimEnergy value counts, and in that case the whole bar and the EnergyLeft
        // texts are hidden instead of drawn.
        if (PlayerPrefs.HasKey("UnlimEnergy"))
        {
            bar.GetComponent<Image>().enabled = false;
            for (int j = 0; j < 5; j++)
            {
                bar.transform.GetChild(j).GetComponent<Image>().enabled = false;
            }
            GameObject.Find("EnergyLeft").GetComponent<Text>().enabled = false;
            GameObject.Find("EnergyLeft").transform.GetChild(0).GetComponent<Text>().enabled = false;
        }



        else
        {
            if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowEnergy() > 5)
            {
                // Energy above five is pulled back using the same signed-change form as
                // SaveEnergy(-1) below, so a stored 7 passes -2.
                GameObject.Find("GameController").GetComponent<GlobalDataSaving>().SaveEnergy(5-GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowEnergy());
            }
            // An energy of 3 lights slots 0 to 2, and zero or less lights none.
            for (int i = 0; i < GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowEnergy(); i++)
            {
                bar.transform.GetChild(i).transform.GetChild(0).GetComponent<Image>().color = col;
                bar.transform.GetChild(i).transform.GetChild(0).GetComponent<Image>().enabled = true;
            }
        }
    }

    //Same with save but here we remove the energy
	public int RemoveEnergy()
    {
        if (GameObject.Find("GameController"))
        {
            if (GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowEnergy() > (0))
            {
                // The slot to clear is energy minus one, so an energy of 3 hides slot 2 before the
                // stored value drops by one.
                bar.transform.GetChild(GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowEnergy()-1).transform.GetChild(0).GetComponent<Image>().color = Color.Lerp(col, Color.black, Time.deltaTime);
                bar.transform.GetChild(GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowEnergy()-1).transform.GetChild(0).GetComponent<Image>().enabled = false;
                bar.transform.GetChild(GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowEnergy()-1).transform.GetChild(0).GetComponent<Image>().color = col;
                GameObject.Find("GameController").GetComponent<GlobalDataSaving>().SaveEnergy(-1);
            }
            else 
            {
                GameObject.Find("Energy CANVAS").GetComponent<Canvas>().enabled = true;

                // Returns 1 when no energy was left and the refill canvas is shown, and 0
                // otherwise, including when neither controller exists.
                return 1;
            }
        }
        else if (GameObject.Find("Game Controller"))
        {
            Debug.Log("Level's callback. Energy: "+ GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().ShowEnergy());
            if (GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().ShowEnergy() > (0))
            {
                GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().SaveEnergy(-1);
                Debug.Log("-Energy");
            }
            else 
            {
                GameObject.Find("Energy CANVAS").GetComponent<Canvas>().enabled = true;
                return 1;
            }
        }
        return 0;

    }


    public void Time_0()
    {
        Time.timeScale = 0f;
    }

    public void Time_1()
    {
        Time.timeScale = 1f;
    }
}
