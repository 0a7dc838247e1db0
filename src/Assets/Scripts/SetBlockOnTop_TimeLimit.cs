using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls the new block's starting position and it's setting position in time limit mode
/// Extends from TotalBlockCommander_TimeLimit class
/// </summary>
public class SetBlockOnTop_TimeLimit : TotalBlockCommander_TimeLimit
{
    /// <summary>
    /// Game GameObject Center, an empty GameObject attached to the center of the fence
    /// </summary>
    GameObject CenterGO;
    /// <summary>
    /// Center's position which every block should be centering
    /// </summary>
    Vector3 center;

    public float startTime; //Used to control the falling speed of the block by using linear interpolation

    public bool thisSetting; //The specialized setting boolean for this block
    public bool isOnTop; //A boolean used to determine whether the block is set or not, used to control the clear block function 

    /// <summary>
    /// Find the Center GameObject and initialize the center position and start time
    /// </summary>
    void Start()
    {
        // Every callback repeats this check, so the script acts only when the Game Controller
        // carries the time limit commander.
        if (GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_TimeLimit>())
        {
            // Turns off the other setting script so only this one places the block.
            gameObject.GetComponent<SetBlockOnTop>().enabled = false;
            CenterGO = GameObject.Find("BuildCenter");
            center = CenterGO.transform.position;
            startTime = Time.time;
        }
    }
    /// <summary>
    /// Set kinematic to false when the block is colliding with something
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        // Only a block still kinematic is handed back to physics, so later collisions change
        // nothing.
        if (gameObject.GetComponent<Rigidbody>().isKinematic && GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_TimeLimit>())
        {
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            thisSetting = false;
        }
    }
    /// <summary>
    /// Set thisSetting to false when the block is entering the trigger of another block
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Block" && col.isTrigger && thisSetting && GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_TimeLimit>())
        {
            thisSetting = false;
        }
    }
    /// <summary>
    /// Detect whether the block is leaving the platform trigger, if yes then set the block to specific position
    /// </summary>
    void OnTriggerExit(Collider col)
    {
        // The static isSetting flag lets just one block be set at a time, and the platform name
        // must match exactly.
        if (col.gameObject.name == "Platform (1)" && !TotalBlockCommander_TimeLimit.isSetting && col.isTrigger && GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_TimeLimit>())
        {
            SettingProcess();
        }
    }
    /// <summary>
    /// Set that block to the centering position, set kinematic to true to make it stable, and slide the slider upwards
    /// </summary>
    void SettingProcess()
    {
        if (!isGameOver)
        {
            CenterGO.transform.rotation = Quaternion.Euler(30, 0, 0);
            // Reads the old highest block before it is replaced on the next line; a highest block
            // at y 4 puts this one at y 5.
            gameObject.transform.position = new Vector3(center.x, highestBlock.transform.position.y + 1, center.z);
            highestBlock = gameObject;
            gameObject.GetComponent<Rigidbody>().isKinematic = true;

            gameObject.transform.rotation = Quaternion.Euler(90, 0, 0);
            GameObject.Find("Slider").GetComponent<SliderScript>().max = highestBlock.transform.position.y;
            // The blend factor grows with time since Start and Lerp clamps it at 1: after 5
            // seconds it is 0.5, and after 10 or more the slider jumps to max.
            GameObject.Find("Slider").GetComponent<Slider>().value = Mathf.Lerp(GameObject.Find("Slider").GetComponent<Slider>().value, GameObject.Find("Slider").GetComponent<SliderScript>().max, (Time.time - startTime) * 0.1f);

            isSetting = true;
            thisSetting = true;
            BlockTranslate(gameObject);
        }
    }
}
