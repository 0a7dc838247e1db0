/*
 * Hides the pause canvas at load, toggles any given canvas, and quits on Android when Escape or
 * Menu is held.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class TogglePanel : MonoBehaviour {

	void Awake()
	{
		GameObject.Find ("Pause CANVAS").GetComponent<Canvas>().enabled = true;
		// The canvas ends inactive but with its Canvas component enabled, so toggling it on later
		// shows it.
		GameObject.Find ("Pause CANVAS").SetActive (GameObject.Find ("Pause CANVAS").activeSelf ? false : true);
	}
	public void TogglePanels(GameObject canvas)
	{
		canvas.SetActive (canvas.activeSelf ? false : true);
	}

    private void Update()
    {
		if (Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.Menu)) 
			{
				Application.Quit ();
			}
		}
	}
}
