/*
 * Runs a stacking mode in which six randomly chosen blocks must be moved to the top of the tower.
 * When `generated` is set, Update collects every Block-tagged object, finds the highest one and
 * picks one target index from each band of nine. It then starts ShowNesessaryBlocks, which lights
 * those targets for five seconds while `isShowing` blocks input. After that, each frame marks the
 * blocks near the top, tracks the single block being set and handles selection, push, pull and
 * rotation by raycasting from the cursor. Claim drops the set block, counts it if it is a target
 * and replays the highlight, and `countBlocks` reaching zero calls WinOrLose.GameOver.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using Random = UnityEngine.Random;


public class TotalBlockCommander_NesessaryBlocks : MonoBehaviour
{

    /// <summary>
    /// Distance moved along the cursor ray per frame while push or pull is held; at 60 frames a
    /// second, a one-second hold moves a block 0.9 units.
    /// </summary>
    protected static float pushSensivity = 0.015f;

    /// <summary>
    /// Used as the rotation axis length and as the angle multiplier, so a held rotate turns a block
    /// about 1.5 degrees per second of frame time.
    /// </summary>
    protected static float rotateSensivity = 1.5f;

   

    /// <summary>
    /// Refreshed from GlobalDataSaving.ShowCoef whenever that component reports isWrite.
    /// </summary>
    protected static float coefficient = 1.0f;

    protected static float max = 0f, xOffset = 0f;

    protected static int blockPrice = 20;

    /// <summary>
    /// Set back to zero in Awake and ResetParameters.
    /// </summary>
    protected static int turn = 0;

    /// <summary>
    /// Number of target blocks still to be placed, shown in the LeftBlocks text; while it is zero,
    /// Update calls GameOver(true) every frame.
    /// </summary>
    protected static int countBlocks = 6;

    /// <summary>
    /// These statics are shared by every instance and outlive any one object, which is why Awake
    /// resets them; isShowing starts true, so input handling waits for the first highlight to end.
    /// </summary>
    protected static bool isSetting=false, isSetLang=false, isShowing=true;


    public bool isGameOver;

    /// <summary>
    /// Holds the first block whose SetBlockOnTop_NesessaryBlocks reports thisSetting; the move,
    /// rotate and Claim methods act on it and need it non-null.
    /// </summary>
    protected GameObject settedBlock;
    

    public GameObject Push, Pull, Rotate;

    public static GameObject highestBlock = null;

    /// <summary>
    /// When `generated` becomes true, the next Update picks a new target set and clears the flag.
    /// </summary>
    public bool isPush,isPull,isRotate,generated;

    /// <summary>
    /// Replaced by FindGameObjectsWithTag on each generation; the target indices go up to 53, so at
    /// least 54 blocks must carry the Block tag.
    /// </summary>
    protected static GameObject[] blocks = new GameObject[54];

    /// <summary>
    /// nesessaryBlocks holds six indices into blocks; completeBlocks stores an index once its
    /// target is claimed, with -1 meaning not yet claimed.
    /// </summary>
    int[] nesessaryBlocks = new int[6], completeBlocks = { -1, -1, -1, -1, -1, -1 };

    /// <summary>
    /// promPos is the mouse position at press and is the reference point for choosing the rotation
    /// direction during a drag.
    /// </summary>
    private Vector3 startPos, promPos, prom2Pos;
    
    /// <summary>
    /// Resets shared and instance state on load, because the static fields keep the values from any
    /// earlier run.
    /// </summary>
    void Awake()
    {
        turn = 0;
        isPush = false;
        isPull = false;
        isRotate = false;
        generated = false;
        isSetting = false;
        isSetLang = false;
        isGameOver = false;
        countBlocks = 6;
        GameObject.Find("BuildCenter").GetComponent<CameraMovement>().gameOver = false;
        GameObject.Find("BuildCenter").GetComponent<CameraMovement>().isSlider = false;
        settedBlock = null;
        Push = GameObject.Find("Push_control");
        Pull = GameObject.Find("Pull_control");
        Rotate = GameObject.Find("Rotate_control");
        startPos = Vector3.zero;
        promPos = Vector3.zero;
        prom2Pos = Vector3.zero;
    }

    void Update()
    {
        // Everything below runs only while the Game Controller object carries this component.
        if (GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_NesessaryBlocks>())
        {
            GameObject.Find("LeftBlocks").transform.GetChild(0).gameObject.GetComponent<Text>().text = countBlocks.ToString();

            if (countBlocks == 0)
            {
                Camera.main.GetComponent<WinOrLose>().GameOver(true);
            }            
            if (generated)
            {            
                blocks = GameObject.FindGameObjectsWithTag("Block");
                // Starts from the last block found, then keeps whichever block has the largest y.
                highestBlock = blocks[blocks.Length - 1];
                foreach (GameObject obj in blocks)
                    if (obj.transform.position.y > highestBlock.transform.position.y) highestBlock = obj;
                Debug.Log(highestBlock);
                // Truncating a float draw gives one index from each band of nine, for example a
                // draw of 12.7 in the second band becomes index 12.
                nesessaryBlocks[0] = (int)UnityEngine.Random.Range(0f, 9f);
                nesessaryBlocks[1] = (int)UnityEngine.Random.Range(9f, 18f);
                nesessaryBlocks[2] = (int)UnityEngine.Random.Range(18f, 27f);
                nesessaryBlocks[3] = (int)UnityEngine.Random.Range(27f, 36f);
                nesessaryBlocks[4] = (int)UnityEngine.Random.Range(36f, 45f);
                nesessaryBlocks[5] = (int)UnityEngine.Random.Range(45f, 54f);
                StartCoroutine("ShowNesessaryBlocks");
                generated = false;               

            }    
            if (isGameOver)
            {
                GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled = false;
            }

            if (GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().isWrite)
            {
                coefficient = GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().ShowCoef();
            }


            // Gameplay input is ignored while the targets are being shown.
            if (blocks != null && !isShowing)
            {
                foreach (GameObject obj in blocks)
                {
                    // A block counts as on top when it is less than 0.75 below the highest block:
                    // with the top at y 5.0, a block at 4.3 qualifies and one at 4.2 does not.
                    if (highestBlock.transform.position.y - obj.transform.position.y < 0.75f)
                    {
                        obj.GetComponent<SetBlockOnTop_NesessaryBlocks>().isOnTop = true;
                    }
                    else
                    {
                        obj.GetComponent<SetBlockOnTop_NesessaryBlocks>().isOnTop = false;
                    }
                }

                // Only the first block in the array that reports thisSetting becomes settedBlock.
                foreach (GameObject obj in blocks)
                {
                    if (obj.GetComponent<SetBlockOnTop_NesessaryBlocks>().thisSetting)
                    {
                        settedBlock = obj;
                        break;
                    }
                }

                // While a block is being set, the components on all other blocks are disabled;
                // once that block stops setting, every block's component is re-enabled.
                if (settedBlock != null)
                {
                    foreach (GameObject obj in blocks)
                    {
                        if (obj != settedBlock)
                        {
                            obj.GetComponent<SetBlockOnTop_NesessaryBlocks>().enabled = false;
                        }
                        else if (!settedBlock.GetComponent<SetBlockOnTop_NesessaryBlocks>().thisSetting)
                        {
                            foreach (GameObject Obj in blocks)
                            {
                                Obj.GetComponent<SetBlockOnTop_NesessaryBlocks>().enabled = true;
                            }
                            break;
                        }
                    }
                }

                // The three toggles are read every frame, so each tool stays active only while its
                // toggle is on.
                isPush = Push.GetComponent<Toggle>().isOn;
                isPull = Pull.GetComponent<Toggle>().isOn;
                isRotate = Rotate.GetComponent<Toggle>().isOn;


                if (Input.GetMouseButtonDown(0))
                {
                    startPos = Input.mousePosition;
                    promPos = Input.mousePosition;
                }

                if (Input.GetMouseButton(0))
                {
                    // RaycastAll returns every hit along the ray, and those hits are not
                    // guaranteed to be in distance order.
                    Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
                    RaycastHit[] who = Physics.RaycastAll(ray, Mathf.Infinity);
                    // With no tool active, a press selects the first hit Block that is not on top:
                    // its child MeshRenderer becomes the selection marker, the markers on all
                    // other blocks are turned off, and the tool toggles are enabled.
                    if (!isPush && !isPull && !isRotate)
                    {
                        for (int i = 0; i < who.Length; i++)
                        {
                            if (who[i].transform.gameObject.tag == "Block")
                            {
                                if (!who[i].transform.gameObject.GetComponent<SetBlockOnTop_NesessaryBlocks>().isOnTop)
                                {
                                    for (int j = 0; j < blocks.Length; j++)
                                    {
                                        blocks[j].gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = false;
                                    }
                                    who[i].transform.gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = true;
                                    SetControlButtons(true);

                                    break;
                                }
                            }

                            // Reached on the last hit when no selection broke the loop, and also
                            // when the last hit is a block that is on top; with no hits at all,
                            // the loop never runs and the current selection stays.
                            if (i == who.Length - 1)
                            {
                                // A cursor inside the left strip keeps the selection; on a
                                // 1920x1080 screen that strip is x below 240 with y between 270
                                // and 900, using integer division.
                                if (Input.mousePosition.x > 0)
                                {
                                    if (Input.mousePosition.x < Screen.width / 8)
                                    {
                                        if (Input.mousePosition.y > Screen.height / 4)
                                        {
                                            if (Input.mousePosition.y < Screen.height / 6 * 5)
                                            {
                                                continue;
                                            }
                                        }
                                    }
                                }
                                SetControlButtons(false);

                                for (int j = 0; j < blocks.Length; j++)
                                {
                                    blocks[j].gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = false;
                                }                                
                            }
                        }
                    }
                    // Push and pull move every hit block whose marker is on along the cursor ray,
                    // away from or toward the camera.
                    if (isPush)
                    {
                        for (int j = 0; j < who.Length; j++)
                        {
                            if (who[j].transform.gameObject.tag == "Block")
                            {
                                if (who[j].transform.gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled)
                                {
                                    who[j].transform.position += ray.direction * pushSensivity;
                                }
                            }
                        }
                    }

                    if (isPull)
                    {
                        for (int j = 0; j < who.Length; j++)
                        {
                            if (who[j].transform.gameObject.tag == "Block")
                            {
                                if (who[j].transform.gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled)
                                {
                                    who[j].transform.position -= ray.direction * pushSensivity;
                                }
                            }
                        }
                    }

                    if (isRotate)
                    {
                        for (int j = 0; j < who.Length; j++)
                        {
                            if (who[j].transform.gameObject.tag == "Block")
                            {
                                if (who[j].transform.gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled)
                                {                                
                                    // The direction comes from the horizontal offset from the
                                    // press point, which is not updated during the drag, with a
                                    // 0.1 pixel dead zone.
                                    if (Input.mousePosition.x - promPos.x > 0.1f)
                                    {
                                        who[j].transform.Rotate(new Vector3(0,0,rotateSensivity), Time.deltaTime*rotateSensivity, Space.Self);
                                    }
                                    else if(Input.mousePosition.x - promPos.x < -0.1f)
                                    {
                                        who[j].transform.Rotate(new Vector3(0, 0,- rotateSensivity), Time.deltaTime* rotateSensivity, Space.Self);
                                    }
                                }
                            }
                        }

                    }
                }

            }
            else if (isShowing)
            {
                GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Toggles the translate canvas unless the game is over, in which case it forces the canvas
    /// off.
    /// </summary>
    public void BlockTranslate(GameObject block)
    {
        if (!isGameOver)
        {
            GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled = !GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled;
        }
        else
        {
            GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled = false;
        }
    }

    /// <summary>
    /// Front, Back, Left and Right step the set block 0.05 along world z or x.
    /// </summary>
    public void Front()
    {
        settedBlock.transform.position = new Vector3(settedBlock.transform.position.x, settedBlock.transform.position.y, settedBlock.transform.position.z + 0.05f);
    }

    public void Back()
    {
        settedBlock.transform.position = new Vector3(settedBlock.transform.position.x, settedBlock.transform.position.y, settedBlock.transform.position.z - 0.05f);
    }

    public void Left()
    {
        settedBlock.transform.position = new Vector3(settedBlock.transform.position.x - 0.05f, settedBlock.transform.position.y, settedBlock.transform.position.z);
    }

    public void Right()
    {
        settedBlock.transform.position = new Vector3(settedBlock.transform.position.x + 0.05f, settedBlock.transform.position.y, settedBlock.transform.position.z);
    }

    /// <summary>
    /// The two rotate methods rebuild the rotation from Euler angles with yaw changed by 5 degrees.
    /// </summary>
    public void LeftRotate()
    {
        settedBlock.transform.rotation = Quaternion.Euler(settedBlock.transform.eulerAngles.x, settedBlock.transform.eulerAngles.y - 5f, settedBlock.transform.eulerAngles.z);
    }

    public void RightRotate()
    {
        settedBlock.transform.rotation = Quaternion.Euler(settedBlock.transform.eulerAngles.x, settedBlock.transform.eulerAngles.y + 5f, settedBlock.transform.eulerAngles.z);
    }

    public void Claim()
    {

        isSetting = false;
        // Places the block just under the slider's max height and makes it non-kinematic, so
        // physics drops it onto the tower.
        settedBlock.transform.position = new Vector3(settedBlock.transform.position.x, GameObject.Find("Slider").GetComponent<SliderScript>().max - 0.4f, settedBlock.transform.position.z);
        settedBlock.GetComponent<Rigidbody>().isKinematic = false;
      
        GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled = !GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled;

        // A target is identified by object reference through the blocks array, so blocks must
        // still be the array the targets were drawn from.
        for (int i = 0; i < 6; i++)
        {
            if (blocks[nesessaryBlocks[i]] == settedBlock)
            {
                countBlocks -= 1;
                completeBlocks[i] = nesessaryBlocks[i];
                break;
            }
        }

        // Replays the highlight and holds input again for its five seconds.
        isShowing = true;
        StartCoroutine("ShowNesessaryBlocks");
    }

    /// <summary>
    /// Disables the tools, lights only the unclaimed targets, waits five seconds, hides all six
    /// markers, then re-enables the tools and input.
    /// </summary>
    protected IEnumerator ShowNesessaryBlocks()
    {
        SetControlButtons(false);
        for (int i = 0; i < 6; i++)
        {
            if (nesessaryBlocks[i] != completeBlocks[i])
            {
                blocks[nesessaryBlocks[i]].transform.GetChild(0).GetComponent<MeshRenderer>().enabled = true;
            }
        }
        yield return new WaitForSeconds(5f);
        for(int i =0; i<6; i++)
        {
            blocks[nesessaryBlocks[i]].transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
        }
        SetControlButtons(true);
        isShowing = false;
        yield break;
    }

    /// <summary>
    /// Disabling the tools also switches their toggles off, so any active push, pull or rotate mode
    /// ends.
    /// </summary>
    private void SetControlButtons(bool state)
    {
        if (state)
        {
            Push.GetComponent<Toggle>().interactable = true;
            Pull.GetComponent<Toggle>().interactable = true;
            Rotate.GetComponent<Toggle>().interactable = true;
        }
        else
        {
            Push.GetComponent<Toggle>().interactable = false;
            Pull.GetComponent<Toggle>().interactable = false;
            Rotate.GetComponent<Toggle>().interactable = false;

            Push.GetComponent<Toggle>().isOn = false;
            Pull.GetComponent<Toggle>().isOn = false;
            Rotate.GetComponent<Toggle>().isOn = false;
        }
    }

    /// <summary>
    /// Restores the same start values as Awake and also drops the references to the block and
    /// target arrays, which makes Update skip its input block until blocks is assigned again.
    /// </summary>
    public void ResetParameters()
    {
        turn = 0;
        isPush = false;
        isPull = false;
        isRotate = false;
        generated = false;
        isSetting = false;
        isGameOver = false;
        isSetLang = false;
        GameObject.Find("BuildCenter").GetComponent<CameraMovement>().gameOver = false;
        GameObject.Find("BuildCenter").GetComponent<CameraMovement>().isSlider = false;
        settedBlock = null;
        blocks = null;
        countBlocks = 6;
        nesessaryBlocks = null;
        completeBlocks = null;

    }

}
