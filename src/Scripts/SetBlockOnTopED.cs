/*
 * Lifts a block onto the top of the tower once it leaves the trigger of Platform (1), and holds it
 * there for placing. SettingProcess runs only when no block is being set and the game is not over.
 * It moves the block one unit above the stored highest block at the x and z of BuildCenter and
 * makes it kinematic. It then records it as the highest and set block, raises the slider and calls
 * BlockTranslate. The hold ends when the kinematic block hits something, which turns its physics
 * back on, or when its trigger meets another block's trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetBlockOnTopED : TotalBlockCommanderED
{
    private GameObject CenterGO;
    private Vector3 center;

    public float startTime;
    public bool thisSetting = false;
    public bool isOnTop;

    private void Start()
    {
        CenterGO = GameObject.Find("BuildCenter");
        center = CenterGO.transform.position;
        // Start time for the slider easing in SettingProcess.
        startTime = Time.time;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (gameObject.GetComponent<Rigidbody>().isKinematic)
        {
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            thisSetting = false;
            CenterGO.GetComponent<CameraMovement>().isTranslate = false;
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Block" && col.isTrigger && thisSetting)
        {
            thisSetting = false;
            CenterGO.GetComponent<CameraMovement>().isTranslate = false;
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.name == "Platform (1)" && !TotalBlockCommanderED.isSetting && col.isTrigger)
        {
            SettingProcess();
        }
    }

    private void SettingProcess()
    {
        if (!TotalBlockCommanderED.isGameOver)
        {
            CenterGO.GetComponent<CameraMovement>().isTranslate = false;
            CenterGO.transform.rotation = Quaternion.Euler(30, 0, 0);

            // Example: if the highest block is at y 5.8, this block is placed at y 6.8.
            gameObject.transform.position = new Vector3(center.x, TotalBlockCommanderED.highestBlock.transform.position.y + 1, center.z);
            TotalBlockCommanderED.highestBlock = gameObject;

            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            gameObject.transform.rotation = Quaternion.Euler(90, 0, 0);

            GameObject.Find("Slider").GetComponent<SliderScriptED>().max = TotalBlockCommanderED.highestBlock.transform.position.y;
            // The easing factor is (Time.time - startTime) * 0.1. Four seconds after Start the
            // slider moves 40% of the way to the new max, and from ten seconds on Mathf.Lerp
            // clamps the factor to 1, so it jumps straight there.
            GameObject.Find("Slider").GetComponent<Slider>().value = Mathf.Lerp(GameObject.Find("Slider").GetComponent<Slider>().value, GameObject.Find("Slider").GetComponent<SliderScriptED>().max, (Time.time - startTime) * 0.1f);
            TotalBlockCommanderED.isSetting = true;
            thisSetting = true;

            settedBlock = gameObject;
            BlockTranslate(gameObject);
        }
    }
}
