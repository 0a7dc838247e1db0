/*
 * Handles the Push, Pull and Rotate tool toggles, which Awake finds by name. Each handler leaves
 * the isOn state of the toggle it is given unchanged and inverts the interactable flag of the
 * other two tools. So when calls alternate between on and off, choosing one tool locks the others
 * and releasing it unlocks them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToolsToggle : MonoBehaviour
{
    public GameObject Push;
    public GameObject Pull;
    public GameObject Rotate;

    private void Awake()
    {
        Push = GameObject.Find("Push_control");
        Pull = GameObject.Find("Pull_control");
        Rotate = GameObject.Find("Rotate_control");
    }

    public void Pushing(GameObject button)
    {
        // isOn is written back with the value it already has, so only the interactable flips below
        // have any effect.
        if (button.GetComponent<Toggle>().isOn)
        {
            button.GetComponent<Toggle>().isOn = true;
        }
        else
        {
            button.GetComponent<Toggle>().isOn = false;
        }
        // These invert rather than set the flags, so an on call followed by an off call returns
        // Pull and Rotate to their first state.
        Pull.gameObject.GetComponent<Toggle>().interactable = !Pull.gameObject.GetComponent<Toggle>().interactable;
        Rotate.gameObject.GetComponent<Toggle>().interactable = !Rotate.gameObject.GetComponent<Toggle>().interactable;
    }

    public void Pulling(GameObject button)
    {
        if (button.GetComponent<Toggle>().isOn)
        {
            button.GetComponent<Toggle>().isOn = true;
        }
        else
        {
            button.GetComponent<Toggle>().isOn = false;
        }
        Push.gameObject.GetComponent<Toggle>().interactable = !Push.gameObject.GetComponent<Toggle>().interactable;
        Rotate.gameObject.GetComponent<Toggle>().interactable = !Rotate.gameObject.GetComponent<Toggle>().interactable;
    }
    public void Rotating(GameObject button)
    {
        if (button.GetComponent<Toggle>().isOn)
        {
            button.GetComponent<Toggle>().isOn = true;
        }
        else
        {
            button.GetComponent<Toggle>().isOn = false;
        }
        Pull.gameObject.GetComponent<Toggle>().interactable = !Pull.gameObject.GetComponent<Toggle>().interactable;
        Push.gameObject.GetComponent<Toggle>().interactable = !Push.gameObject.GetComponent<Toggle>().interactable;

    }


}
