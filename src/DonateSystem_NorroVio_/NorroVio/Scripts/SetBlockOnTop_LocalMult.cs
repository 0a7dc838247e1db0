/*
 * Per-block placement for local multiplayer, active only when "Game Controller" carries a
 * TotalBlockCommander_LocalMult. Leaving the platform trigger while no block is being placed runs
 * SettingProcess. That moves the block one unit above the highest block at the build centre, makes
 * it kinematic and passes it to BlockTranslate. Its first collision afterwards turns physics back
 * on and clears thisSetting.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetBlockOnTop_LocalMult : TotalBlockCommander_LocalMult {

    private GameObject CenterGO;
    private Vector3 center;
    public float startTime;
    public bool thisSetting;
    public bool isOnTop;
    

    // Use this for initialization
    void Start()
    {
        if (GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_LocalMult>())
        {
            // Disables the plain SetBlockOnTop on this block so the two scripts do not both place
            // it.
            gameObject.GetComponent<SetBlockOnTop>().enabled = false;
            CenterGO = GameObject.Find("BuildCenter");
            center = CenterGO.transform.position;
            startTime = Time.time;
        }

    }


    void OnCollisionEnter(Collision collision)
    {

        if (gameObject.GetComponent<Rigidbody>().isKinematic && GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_LocalMult>())
        {
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            thisSetting = false;

        }

    }


    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Block")
        {
            if (col.isTrigger && thisSetting && GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_LocalMult>())
            {
                thisSetting = false;
            }
        }
    }


    void OnTriggerExit(Collider col)
    {
        // The shared static isSetting flag means only one block at a time can enter
        // SettingProcess.
        if (col.gameObject.name == "Platform (1)" && !TotalBlockCommander_LocalMult.isSetting)
        {
            if (col.isTrigger && GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_LocalMult>())
            {
                SettingProcess();
            }
        }



    }

    void SettingProcess()
    {
        if (!isGameOver)
        {

            CenterGO.transform.rotation = Quaternion.Euler(30, 0, 0);


            // highestBlock must still point to the previous top block here, because it becomes
            // this block on the next line.
            transform.position = new Vector3(center.x, highestBlock.transform.position.y + 1f, center.z);
            highestBlock = gameObject;


            gameObject.GetComponent<Rigidbody>().isKinematic = true;

            transform.rotation = Quaternion.Euler(90, 0, 0);

            GameObject.Find("Slider").GetComponent<SliderScript>().max = highestBlock.transform.position.y;

            // The blend factor is 0.1 per second since Start, clamped by Lerp: 3 seconds moves the
            // slider 30% of the way toward max, and 10 seconds reaches it.
            GameObject.Find("Slider").GetComponent<Slider>().value = Mathf.Lerp(GameObject.Find("Slider").GetComponent<Slider>().value, GameObject.Find("Slider").GetComponent<SliderScript>().max, (Time.time - startTime) * 0.1f);

            isSetting = true;

            thisSetting = true;

            BlockTranslate(gameObject);

        }

    }
}
