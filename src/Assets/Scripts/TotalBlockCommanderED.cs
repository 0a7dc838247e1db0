/*
 * Runs turns in a block-tower game where the player and a computer opponent take turns moving
 * blocks, and keeps the tutorial dialog and UI controls in step with those turns. Update rebuilds
 * the shared block list each frame and tracks the highest block. While it is the player's turn it
 * marks the top blocks, selects a block under the mouse and pushes, pulls or rotates it through
 * three toggles. Claim drops the block being placed and starts Waiter, a countdown that hands the
 * turn to Thinking. Thinking moves one random lower block onto the top for the opponent and then
 * calls Waiter again to give the turn back. All turn flags are static, so every instance of this
 * script shares them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TotalBlockCommanderED : MonoBehaviour {

    protected static float max;
    protected static float xOffset;

    protected static bool isSetting;
    /// <summary>
    /// Count of finished player turns. Waiter raises it when the player's countdown ends and
    /// multiplies it by blockPrice for the coin text.
    /// </summary>
    protected static int turn;
    /// <summary>
    /// True from the end of the player's countdown until the end of the opponent's countdown.
    /// Update skips all player input while it is set.
    /// </summary>
    protected static bool AI;
    /// <summary>
    /// Set by Claim when the player's placement starts its countdown, and cleared only when the
    /// opponent's countdown ends. With AI it makes up the state in which Update releases held
    /// blocks.
    /// </summary>
    protected static bool waiting;
    protected static bool isGameOver;
    /// <summary>
    /// Set by Skip and read once per second by Waiter. Waiter clears it after the countdown loop,
    /// so a press counts for one countdown only.
    /// </summary>
    public static bool isSkipped;

    /// <summary>
    /// World units added per frame while the mouse is held with Push or Pull on. At 60 fps that is
    /// 0.9 units per second along the mouse ray.
    /// </summary>
    protected  static float pushSensivity = 0.015f;
    /// <summary>
    /// Used both as the z part of the rotation axis and as the per-second angle factor. At 60 fps
    /// each frame turns the block about 1.5 / 60 = 0.025 degrees.
    /// </summary>
    protected static float rotateSensivity = 1.5f;
    
    /// <summary>
    /// Block whose SetBlockOnTopED reports thisSetting. Update picks it, and the Front, Back, Left,
    /// Right, rotate and Claim handlers move it, so those handlers need Update to have found one
    /// first.
    /// </summary>
    protected GameObject settedBlock;
    public GameObject Push;
    public GameObject Pull;
    public GameObject Rotate;

    /// <summary>
    /// Recomputed every frame from blocks. Thinking, OperatingWithBlock and the on-top test all
    /// measure heights against it.
    /// </summary>
    public static GameObject highestBlock;

    /// <summary>
    /// Copied from the Push, Pull and Rotate toggles each frame of the player's turn. When all
    /// three are off, holding the mouse selects a block instead of moving it.
    /// </summary>
    public bool isPush = false;
    public bool isPull = false;
    public bool isRotate = false;

    /// <summary>
    /// Both hold the mouse position from the last press below the top quarter. Rotation compares
    /// the current x to promPos, so the drag is measured from the press point and not from the
    /// previous frame.
    /// </summary>
    private Vector3 startPos;
    private Vector3 promPos;
    private Vector3 prom2Pos;

    /// <summary>
    /// Refilled from the "Block" tag whenever the game controller reports generated. Waiter,
    /// Thinking and the release loop index it directly, so they need at least one refill first.
    /// </summary>
    public  static GameObject[] blocks;
    protected static int blockPrice = 20;
    protected static int coefficient = 5;

    /// <summary>
    /// Static fields keep their values beyond this object's lifetime, so Awake puts every turn flag
    /// back to its starting state. It also clears the camera controller's flags and finds the three
    /// tool toggles by name before Update uses them.
    /// </summary>
    private void Awake()
    {
        turn = 0;
        isPush = false;
        isPull = false;
        isRotate = false;
        isSetting = false;
        AI = false;
        waiting = false;
        isGameOver = false;
        isSkipped = false;

        GameObject.Find("BuildCenter").GetComponent<CameraMovement>().gameOver = false;
        GameObject.Find("BuildCenter").GetComponent<CameraMovement>().isSlider = false;
        GameObject.Find("BuildCenter").GetComponent<CameraMovement>().isTranslate = false;


        settedBlock = null;
        blocks = null;
        Push = GameObject.Find("Push_control");
        Pull = GameObject.Find("Pull_control");
        Rotate = GameObject.Find("Rotate_control");
        startPos = Vector3.zero;
        promPos = Vector3.zero;

        prom2Pos = Vector3.zero;
    }

    // Update is called once per frame
    void Update ()
    {
        // At dialog step 19 the translate canvas is forced off whenever it is on. Flipping the
        // enabled flag while it is true always gives false.
        if(GameObject.Find("Game Controller").GetComponent<EDcommander>().dialogTurn== 19 && GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled)
        {
            GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled = !(GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled);
            
        }



            // The list is refreshed and its last element is taken as a first guess at the highest
            // block. The loop below then corrects that guess.
            if (GameObject.Find("Game Controller").GetComponent<EDcommander>().generated)
        {
            blocks = GameObject.FindGameObjectsWithTag("Block");
            highestBlock = blocks[blocks.Length - 1];
        }

        if(isGameOver)
        {
                GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled = false;
        }

        // Keeps the block with the largest y. Because of the >= test, a later block at the same
        // height replaces the current one.
        if (highestBlock != null)
        {
            for (int i = 0; i < blocks.Length - 1; i++)
            {
                if (blocks[i].transform.position.y >= highestBlock.transform.position.y)
                {
                    highestBlock = blocks[i];
                }
            }
        }


            // During the opponent's countdown, each block still kinematic is given the highest
            // block's rotation turned 90 degrees about z and is released to physics.
            // StopAllCoroutines ends any running countdown, Thinking and OperatingWithBlock before
            // a fresh Waiter starts.
            if (AI && waiting && !isGameOver)
        {
            for (int i = 0; i < blocks.Length; i++)
            {
                if(blocks[i].gameObject.GetComponent<Rigidbody>().isKinematic)
                {

                    Quaternion rot = highestBlock.transform.rotation * Quaternion.Euler(0f, 0f, 90f);
                    blocks[i].transform.rotation = rot;
                    blocks[i].gameObject.GetComponent<Rigidbody>().isKinematic = false;
                    StopAllCoroutines();
                    StartCoroutine(Waiter());
                }
            }
        }



        // Player input runs only when the block list exists, no one is waiting, and the game
        // controller's specialCommand is set.
        if (blocks != null && !AI && !waiting && GameObject.Find("Game Controller").GetComponent<EDcommander>().specialCommand)
        {
            foreach (GameObject block in blocks)
            {
                // A block counts as on top when it is within 0.5 units below the highest block.
                // For example, with the highest at y = 3.1, a block at 2.8 gives 0.3 and is on
                // top, and one at 2.4 gives 0.7 and is not.
                if (highestBlock.transform.position.y - block.transform.position.y < 0.5f)
                {
                    block.GetComponent<SetBlockOnTopED>().isOnTop = true;
                }
                else { block.GetComponent<SetBlockOnTopED>().isOnTop = false; }
            }

            // Takes the first block that reports thisSetting. settedBlock is never reset to null
            // here, so it keeps the last found block after the flag clears.
            foreach (GameObject block in blocks)
            {

                if(block.GetComponent<SetBlockOnTopED>().thisSetting)
                {
                    settedBlock = block; break;
                }
            }


            // While a block is being set, SetBlockOnTopED is turned off on every other block. Once
            // the kept block no longer reports thisSetting, the scripts are turned back on for all
            // blocks.
            if(settedBlock!= null)
            {
            foreach (GameObject block in blocks)
            {
                if(block != settedBlock)
                {
                        block.GetComponent<SetBlockOnTopED>().enabled = false;
                } else if (!settedBlock.GetComponent<SetBlockOnTopED>().thisSetting) { foreach (GameObject bl in blocks) { bl.GetComponent<SetBlockOnTopED>().enabled = true; } break; }
                    
            } 
            }

            isPush = Push.GetComponent<Toggle>().isOn;
            isPull = Pull.GetComponent<Toggle>().isOn;
            isRotate = Rotate.GetComponent<Toggle>().isOn;


            // Presses in the top quarter are ignored. With Screen.height 1080, integer division
            // gives 270 * 3 = 810, so a press above y = 810 returns before the start positions
            // change.
            if (Input.GetMouseButtonDown(0))
            {
                if(Input.mousePosition.y>(Screen.height / 4)*3)
                {
                    return;
                }
                    startPos = Input.mousePosition;
                    promPos = Input.mousePosition;                
            }



         


            if (Input.GetMouseButton(0))
            {
             
                   
                // Every collider along the mouse ray is collected, so the loops below can reach a
                // block behind other objects.
                Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y,10));
                RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity);

                // In selection mode the first hit that is a block and not on top becomes the
                // selection. Its child 0 renderer is shown as a highlight, all other highlights
                // are hidden and the tool toggles become usable. Top blocks can never be selected.
                if (!isPush && !isPull && !isRotate)
                {
                        
                    for (int i = 0; i < hits.Length; i++)
                    {
                        if (hits[i].transform.gameObject.tag == "Block" && !hits[i].transform.gameObject.GetComponent<SetBlockOnTopED>().isOnTop)
                        {
                                // Selecting a block at dialog step 14 moves the tutorial on
                                // through Unlock14.
                                if (GameObject.Find("Game Controller").GetComponent<EDcommander>().dialogTurn == 14)
                                {
                                        GameObject.Find("Game Controller").GetComponent<EDcommander>().Unlock14();
                                }

                                for (int j = 0; j < blocks.Length; j++)
                            {

                                blocks[j].gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = false;

                            }



                            hits[i].transform.gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = true;
                            SetControlButtons(true);
                            break;
                        }
                        else if(i == hits.Length-1)
                            {
                                {
                                    // Reached only on the last hit when nothing earlier was
                                    // selectable. A cursor in the left eighth of the screen,
                                    // between a quarter and five sixths of its height, keeps the
                                    // current selection. Anywhere else the selection and toggles
                                    // are cleared. If the ray hits nothing, this loop does not run
                                    // and nothing is cleared.
                                    if (Input.mousePosition.x> 0 &&  Input.mousePosition.x<Screen.width/8 && Input.mousePosition.y >Screen.height /4 && Input.mousePosition.y < (Screen.height / 6) *5) { continue; }
                                    
                                    SetControlButtons(false);
                                    for (int j = 0; j < blocks.Length; j++)
                                    {

                                        blocks[j].gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = false;
                                    }
                                }
                            }
                    }
                    }

                    // Push and Pull move only blocks that are both under the cursor and
                    // highlighted, so the highlight doubles as the selection marker. Both toggles
                    // on at once cancel out.
                    if (isPush)
                    {
                        for (int i = 0; i < hits.Length; i++)
                        {
                            if (hits[i].transform.gameObject.tag == "Block" && hits[i].transform.gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled)
                            {
                                hits[i].transform.position += ray.direction * pushSensivity;
                            }
                        }
                    }


                    if (isPull)
                    {
                        for (int i = 0; i < hits.Length; i++)
                        {
                            if (hits[i].transform.gameObject.tag == "Block" && hits[i].transform.gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled)
                            {
                                hits[i].transform.position -= ray.direction *pushSensivity;
                            }
                        }
                    }


                    if (isRotate)
                    {
                        for (int i = 0; i < hits.Length; i++)
                        {
                            if (hits[i].transform.gameObject.tag == "Block" && hits[i].transform.gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled)
                            {
                                // Rotation turns the block about world z. A drag more than 0.1
                                // pixels right of the press point turns it one way, left turns it
                                // the other, and within that band it stays still.
                                if (Input.mousePosition.x - promPos.x > 0.1f)
                                {
                                    hits[i].transform.Rotate(new Vector3(0, 0, rotateSensivity), Time.deltaTime * rotateSensivity, Space.World);
                                }
                                else if (Input.mousePosition.x - promPos.x < -0.1f)
                                {
                                    hits[i].transform.Rotate(new Vector3(0, 0, -rotateSensivity), Time.deltaTime * rotateSensivity, Space.World);
                                }
                            }
                        }
                    }
                }            
        }

        // When specialCommand is off, the toggles are disabled and every highlight is hidden,
        // every frame.
        if ( !GameObject.Find("Game Controller").GetComponent<EDcommander>().specialCommand && blocks != null)
        {
                SetControlButtons(false);
                for (int j = 0; j < blocks.Length; j++)

                {

                    blocks[j].gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = false;

                }
        }
    }


    /// <summary>
    /// Button handler that shows or hides the translate canvas and tells the camera controller a
    /// translate is in progress. It does nothing during the opponent's turn or after game over.
    /// </summary>
    public void BlockTranslate(GameObject block)
    {
        if(!AI && !isGameOver)
        {
            // At dialog step 18 the canvas is turned off, and the flip below then turns it back
            // on. The net result on this step is always an enabled canvas.
            if (GameObject.Find("Game Controller").GetComponent<EDcommander>().dialogTurn == 18 )
            {
                GameObject.Find("Game Controller").GetComponent<EDcommander>().Unlock18();
                GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled = false;

            }
            
               
            GameObject.Find("BuildCenter").GetComponent<CameraMovement>().isTranslate = true;
            GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled = !(GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled);
            
        }
    }

    /// <summary>
    /// Moves the block being set 0.05 world units along +z. Back, Left and Right do the same along
    /// -z, -x and +x.
    /// </summary>
    public void Front()
    {
        settedBlock.transform.position = new Vector3(settedBlock.transform.position.x, settedBlock.transform.position.y, settedBlock.transform.position.z+0.05f);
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
    /// Rebuilds the rotation from Euler angles with yaw lowered by 5 degrees. RightRotate raises it
    /// by 5.
    /// </summary>
    public void LeftRotate()
    {
        settedBlock.transform.rotation = Quaternion.Euler(settedBlock.transform.eulerAngles.x, settedBlock.transform.eulerAngles.y - 5, settedBlock.transform.eulerAngles.z);
    }

    public void RightRotate()
    {
        settedBlock.transform.rotation = Quaternion.Euler(settedBlock.transform.eulerAngles.x, settedBlock.transform.eulerAngles.y + 5, settedBlock.transform.eulerAngles.z);
    }

    /// <summary>
    /// Ends the player's placement. The block is dropped just below the slider's max height and
    /// released to physics. Unless the tutorial is at step 20, the countdown that leads to the
    /// opponent's turn starts here.
    /// </summary>
    public void Claim()
    {
        isSetting = false;
        // The block keeps its x and z, and its y is set 0.4 below the slider's max. For example, a
        // max of 5.0 places it at y = 4.6.
        settedBlock.transform.position = new Vector3(settedBlock.transform.position.x, GameObject.Find("Slider").GetComponent<SliderScriptED>().max - 0.4f, settedBlock.transform.position.z);
        GameObject.Find("BuildCenter").GetComponent<CameraMovement>().isTranslate = false;
        settedBlock.GetComponent<Rigidbody>().isKinematic = false;
        GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled = !(GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled);

        // At step 20 the tutorial advances and no countdown starts, so the turn does not pass to
        // the opponent.
        if (GameObject.Find("Game Controller").GetComponent<EDcommander>().dialogTurn == 20)
        {
            GameObject.Find("Game Controller").GetComponent<EDcommander>().Unlock20();
        }
        else
        {
            waiting = true;
            StartCoroutine(Waiter());
        }
    }


    /// <summary>
    /// Opponent move. It picks a random block that is not on top and lies near the tower's centre
    /// line, nudges it with a tool coroutine, then sets it above the top row with a position and
    /// rotation chosen from how that row is filled. Finally it releases the block and starts the
    /// countdown that returns the turn.
    /// </summary>
    IEnumerator Thinking()
    {

        if(!isGameOver)
        {
            GameObject platform = GameObject.Find("Platform (1)");
            // Both heights are read once, so later moves by other code do not change the target
            // layer.
            float highestY = highestBlock.transform.position.y;
            // the highest block's z angle, -360 to 0, as GenerateBlocks gives it (-180, -270); at x = 90 a yaw is the same turn, so it counts here and the yaw given below is 0
            float highestZ = (Quaternion.Euler(-90f, 0f, 0f) * highestBlock.transform.rotation).eulerAngles.z - 360f;

            GameObject RandBlock;
            int tries = 0;

            while (true)
            {
                int rand = Random.Range(0, blocks.Length);
                RandBlock = blocks[rand];
                // The height above the platform divided by 0.31 and truncated gives a layer index,
                // whose parity decides which axis must be near the centre. For example, 0.7 / 0.31
                // = 2.26 gives 2, which is even, so z must be in (249.5, 250.5). 1.0 / 0.31 = 3.2
                // gives 3, which is odd, so x is tested instead.
                if ((int)((RandBlock.transform.position.y - platform.transform.position.y) / 0.31f) % 2 == 0)
                {
                    if (RandBlock.transform.position.z > 249.5f)
                    {
                        if (RandBlock.transform.position.z < 250.5f && !RandBlock.gameObject.GetComponent<SetBlockOnTopED>().isOnTop)
                        {
                            break;

                        }

                    }
                }
                else if (RandBlock.transform.position.x > 249.5f)
                {
                    if (RandBlock.transform.position.x < 250.5f && !RandBlock.gameObject.GetComponent<SetBlockOnTopED>().isOnTop)
                    {
                        break;

                    }

                }
                // After every blocks.Length failed picks the coroutine waits one frame, so a long
                // search is spread across frames.
                if (++tries % blocks.Length == 0) yield return null;
            }



            // The float is truncated to an int. A value below 1 selects tool 1 (push), and
            // anything from 1 up selects tool 2 (pull).
            int tool = (int)Random.Range(0f, 2f);
            if(tool >= 0 && tool<1) 
            {
                // StartCoroutine runs the tool up to its first wait right away, so the block gets
                // one nudge before it is moved below.
                StartCoroutine(OperatingWithBlock(1, RandBlock));           
            }
            else if(tool >= 1 && tool <= 2) 
            {
                StartCoroutine(OperatingWithBlock(2, RandBlock));            
            }


            Vector3 position = Vector3.zero;
            Quaternion rot = Quaternion.identity;
            // Gathers up to three on-top blocks within 0.25 of the captured top height. How many
            // are found decides where the new block goes.
            GameObject[] highestRow = new GameObject[3];

            int iterator = 0;
            for (int i = 0; i < blocks.Length; i ++)
            {
                if (blocks[i].gameObject.GetComponent<SetBlockOnTopED>().isOnTop)
                {
                    if(blocks[i].transform.position.y> highestY-0.25f)
                    {

                        highestRow[iterator++] = blocks[i];
                        if(iterator>=3) { break; }
                    }
                    
                }
                
            }

            // With one block in the top row, the rotation follows the top block's angle. An angle
            // between -300 and -240 gives z -270 and a spot along z. Any other angle gives z -180
            // and a spot along x. Either way the spot is on the side away from the existing block.
            if (iterator == 1)
            {
                GameObject tempBlock = null;
                for (int i = 0; i < 3; i++)
                {
                    if (highestRow[i] != null)
                    {
                        tempBlock = highestRow[i];
                    }
                }



                //rotation
                if (highestZ > -300f)
                {
                    if (highestZ < -240)
                    {
                        rot = Quaternion.Euler(90f, 0f, -270);                        
                        // Example: an existing block at z 250.5 (above 250.31) sends the new one
                        // to a random z in 249.3 to 249.69. A block near the middle sends it to
                        // one end, 249.3 or 250.7, chosen at random.
                        if (tempBlock.transform.position.z > 250.31f)
                        {
                            position = new Vector3(250, highestY + 0.31f, Random.Range(249.3f, 249.69f));
                        }
                        else if (tempBlock.transform.position.z < 249.69f)
                        {
                            position = new Vector3(250, highestY + 0.31f, Random.Range(250.31f, 250.7f));

                        }
                        else
                        {
                            int rand = Random.Range(0, 2);
                            if (rand < 1)
                            {
                                position = new Vector3(250, highestY + 0.31f, 249.3f);
                            }
                            else position = new Vector3(250, highestY + 0.31f, 250.7f);
                        }

                    }
                    else
                    {
                        rot = Quaternion.Euler(90f, 0f, -180);
                        if (tempBlock.transform.position.x > 250.31f)
                        {
                            position = new Vector3(Random.Range(249.3f, 249.69f), highestY + 0.31f, 250);
                        }
                        else if (tempBlock.transform.position.x < 249.69f)
                        {
                            position = new Vector3(Random.Range(250.31f, 250.7f), highestY + 0.31f, 250);
                        }
                        else
                        {
                            int rand = Random.Range(0, 2);
                            if (rand < 1)
                            {
                                position = new Vector3(249.3f, highestY + 0.31f, 250);
                            }
                            else position = new Vector3(250.7f, highestY + 0.31f, 250);
                        }
                    }
                }
                else
                {
                    rot = Quaternion.Euler(90f, 0f, -180);
                    if (tempBlock.transform.position.x > 250.31f)
                    {
                        position = new Vector3(Random.Range(249.3f, 249.69f), highestY + 0.31f, 250);
                    }
                    else if (tempBlock.transform.position.x < 249.69f)
                    {
                        position = new Vector3(Random.Range(250.31f, 250.7f), highestY + 0.31f, 250);
                    }
                    else
                    {
                        int rand = Random.Range(0, 2);
                        if (rand < 1)
                        {
                            position = new Vector3(249.3f, highestY + 0.31f, 250);
                        }
                        else position = new Vector3(250.7f, highestY + 0.31f, 250);
                    }
                }
            }
           



            else if (iterator == 2)
            {

                // The first non-null entry is taken and cleared from the array, so the second scan
                // finds the other block.
                GameObject firstTemp = null;
                GameObject secondTemp = null;
                int index = 1;

                for (int i = 0; i < 3; i++)
                {
                    if (highestRow[i] !=null)
                    {
                        firstTemp = highestRow[i];
                        highestRow[i] = null;
                        break;
                    }
                }
                for (int i = 0; i < 3; i++)
                {
                    if (highestRow[i] != null)
                    {
                        secondTemp = highestRow[i];
                        break;
                    }
                }

                if (highestZ > -300f)
                {
                    if (highestZ < -240)
                    {
                        rot = Quaternion.Euler(90f, 0f, -270);

                        // With two blocks in the row, the new one goes to the free slot. For
                        // example, a first block at z 250.6 and a second at 249.5 leave the middle
                        // free, so z is random in 249.69 to 250.31. Pairs not covered here leave
                        // position at zero.
                        if (firstTemp.transform.position.z > 250.31f)
                        {
                            if (secondTemp.transform.position.z < 249.69f)
                            {
                                position = new Vector3(250, highestY + 0.31f, Random.Range(249.69f, 250.31f));
                            }
                            else if (secondTemp.transform.position.z > 249.69f)
                            {
                                position = new Vector3(250, highestY + 0.31f, Random.Range(249.3f, 249.69f));
                            }

                        }
                        else if (firstTemp.transform.position.z < 249.69f)
                        {
                            if (secondTemp.transform.position.z > 250.31f)
                            {
                                position = new Vector3(250, highestY + 0.31f, Random.Range(249.69f, 250.31f));
                            }
                            else if (secondTemp.transform.position.z < 250.31f)
                            {
                                position = new Vector3(250, highestY + 0.31f, Random.Range(250.31f, 250.7f));
                            }


                        }
                        else
                        {
                            if (secondTemp.transform.position.z < 249.69f)
                            {
                                position = new Vector3(250, highestY + 0.31f, 250.7f);
                            }
                            else if (secondTemp.transform.position.z > 250.31f)
                            {
                                position = new Vector3(250, highestY + 0.31f, 249.3f);
                            }
                        }

                    }
                    else
                    {
         
                        rot = Quaternion.Euler(90f, 0f, -180);
                        if (firstTemp.transform.position.x > 250.31f)
                        {
                            if (secondTemp.transform.position.x < 249.69f)
                            {
                                position = new Vector3(Random.Range(249.69f, 250.31f), highestY + 0.31f, 250);
                            }
                            else if (secondTemp.transform.position.x > 249.69f)
                            {

                                position = new Vector3(Random.Range(249.3f, 249.69f), highestY + 0.31f, 250);

                            }

                        }
                        else if (firstTemp.transform.position.x < 249.69f)
                        {
                            if (secondTemp.transform.position.x > 250.31f)
                            {
                                position = new Vector3(Random.Range(249.69f, 250.31f), highestY + 0.31f, 250);
                            }
                            else if (secondTemp.transform.position.x < 250.31f)
                            {
                                position = new Vector3(Random.Range(250.31f, 250.7f), highestY + 0.31f, 250);
                            }


                        }
                        else
                        {
                            if (secondTemp.transform.position.x < 249.69f)
                            {
                                position = new Vector3(250.7f, highestY + 0.31f, 250);
                            }
                            else if (secondTemp.transform.position.x > 250.31f)
                            {
                                position = new Vector3(249.3f, highestY + 0.31f, 250);
                            }
                        }
                    }
                }
                else
                {

                    rot = Quaternion.Euler(90f, 0f, -180);
                    if (firstTemp.transform.position.x > 250.31f)
                    {
                        if (secondTemp.transform.position.x < 249.69f)
                        {
                            position = new Vector3(Random.Range(249.69f, 250.31f), highestY + 0.31f, 250);
                        }
                        else if (secondTemp.transform.position.x > 249.69f)
                        {

                            position = new Vector3(Random.Range(249.3f, 249.69f), highestY + 0.31f, 250);

                        }

                    }
                    else if (firstTemp.transform.position.x < 249.69f)
                    {
                        if (secondTemp.transform.position.x > 250.31f)
                        {
                            position = new Vector3(Random.Range(249.69f, 250.31f), highestY + 0.31f, 250);
                        }
                        else if (secondTemp.transform.position.x < 250.31f)
                        {
                            position = new Vector3(Random.Range(250.31f, 250.7f), highestY + 0.31f, 250);
                        }


                    }
                    else
                    {
                        if (secondTemp.transform.position.x < 249.69f)
                        {
                            position = new Vector3(250.7f, highestY + 0.31f, 250);
                        }
                        else if (secondTemp.transform.position.x > 250.31f)
                        {
                            position = new Vector3(249.3f, highestY + 0.31f, 250);
                        }
                    }

                }
            }
            else
            {
                // With zero or three blocks the row is empty or full, so a new layer starts near
                // the centre. Its rotation is the other one from the top block's: an angle of -270
                // gives z -180, and -180 or below -300 gives z -270.
                position = new Vector3(Random.Range(249.3f, 250.7f), highestY + 0.31f, Random.Range(249.8f, 250.1f));


                if (highestZ > -300f)
                {
                    if (highestZ < -240)
                    {
                        rot = Quaternion.Euler(90f, 0f, -180);
                    }
                    else
                    {
                        rot = Quaternion.Euler(90f, 0f, -270);
                    }
                }
                else
                {
                    rot = Quaternion.Euler(90f, 0f, -270);
                }
            }

            iterator = 0;
            // The block is placed and released to physics. The one-frame wait comes before Waiter
            // starts, so the move is applied first.
            RandBlock.transform.position = position;
            RandBlock.transform.rotation = rot;
            RandBlock.GetComponent<Rigidbody>().isKinematic = false;                     
            yield return null;
            StartCoroutine(Waiter());
        }
    }

    /// <summary>
    /// Points the camera pivot in a random direction about 90 degrees left, at the chosen block's
    /// height. It then moves the block along the screen-centre ray, forward for tool 1 and backward
    /// for tool 2, every 0.4 seconds. This goes on until the block is no lower than the highest
    /// block.
    /// </summary>
    IEnumerator OperatingWithBlock(int tool, GameObject RandBlock)
    {

        if (tool == 1)
        {
            float xAngle = Random.Range(-20f, 20f);
            float yAngle = Random.Range(-110f, -70f);
            GameObject.Find("BuildCenter").transform.rotation = Quaternion.Euler(xAngle, yAngle, 0);
            GameObject.Find("BuildCenter").transform.position = new Vector3(GameObject.Find("BuildCenter").transform.position.x, RandBlock.transform.position.y, GameObject.Find("BuildCenter").transform.position.z);
            // The ray is taken once, after the pivot turns, so every step follows the same
            // direction.
            Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 1));
            while (RandBlock.transform.position.y < highestBlock.transform.position.y)
            {
                // Each step is 0.015 / 10000 = 0.0000015 units. Thinking lifts the block above the
                // top, so the loop usually ends at its first check.
                RandBlock.transform.position += ray.direction * pushSensivity / 10000;
                yield return new WaitForSeconds(0.4f);
            }
        }
        if (tool == 2)
        {
            float xAngle = Random.Range(-20f, 20f);
            float yAngle = Random.Range(-110f, -70f);
            GameObject.Find("BuildCenter").transform.rotation = Quaternion.Euler(xAngle, yAngle, 0);
            GameObject.Find("BuildCenter").transform.position = new Vector3(GameObject.Find("BuildCenter").transform.position.x, RandBlock.transform.position.y, GameObject.Find("BuildCenter").transform.position.z);
            Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 1));
            while (RandBlock.transform.position.y < highestBlock.transform.position.y)
            {
                RandBlock.transform.position -= ray.direction * pushSensivity / 10000;
                yield return new WaitForSeconds(0.4f);
            }
        }
        
        

    }








    /// <summary>
    /// Shared countdown between turns. It clears the selection and shows the waiting texts and skip
    /// button, counts down, then either passes the turn to the opponent or gives it back to the
    /// player, depending on AI.
    /// </summary>
    IEnumerator Waiter()
    {
        SetControlButtons(false);
        for (int j = 0; j < blocks.Length; j++)

        {

            blocks[j].gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = false;

        }

        GameObject.Find("Waiter").GetComponent<Text>().enabled = true;
        GameObject.Find("Waiter").transform.GetChild(0).gameObject.GetComponent<Text>().enabled = true;
        GameObject.Find("Waiter").transform.GetChild(1).gameObject.GetComponent<Text>().enabled = true;
        GameObject.Find("SkipPause").GetComponent<Image>().enabled = true;
        GameObject.Find("SkipPause").transform.GetChild(0).gameObject.GetComponent<Text>().enabled = true;

        // Counts 10 down to 0, showing each value for one second, so a full wait is 11 seconds. A
        // skip is noticed at the next check, up to one second after the press.
        int timer = 10;       

        while (timer>=0)
        {   if(isSkipped)
            {
                
                break;
            }
            
            GameObject.Find("Waiter").transform.GetChild(0).gameObject.GetComponent<Text>().text = timer.ToString();
            yield return new WaitForSeconds(1);
            timer--;
        }

        GameObject.Find("SkipPause").GetComponent<Image>().enabled = false;
        GameObject.Find("SkipPause").transform.GetChild(0).gameObject.GetComponent<Text>().enabled = false;

        isSkipped = false;

        GameObject.Find("Waiter").GetComponent<Text>().enabled = false;
        GameObject.Find("Waiter").transform.GetChild(0).gameObject.GetComponent<Text>().enabled = false;
        GameObject.Find("Waiter").transform.GetChild(1).gameObject.GetComponent<Text>().enabled = false;
        if (!AI)
        {
            
            // After the player's countdown the turn count rises and the coin text becomes turn *
            // blockPrice, for example 3 * 20 = 60. The opponent's move then starts.
            turn++;
            GameObject.Find("Coins").GetComponent<Text>().text = (turn * blockPrice).ToString();
            AI = true;
            // The turn message is chosen by comparing the saved language with "Eng". Any other
            // value shows the second text.
            if (gameObject.GetComponent<GlobalDataSaving>().ShowLang() == "Eng") { GameObject.Find("Turn").GetComponent<Text>().text = "Hey! It's your opponent's turn now!"; }
            else { GameObject.Find("Turn").GetComponent<Text>().text = "Эй! Сейчас ход твоего оппонента!"; }
            StartCoroutine(Thinking());
        }
        else
        {
            // After the opponent's countdown both AI and waiting are cleared, which lets Update
            // accept player input again.
            AI = false;
            waiting = false;
            if (gameObject.GetComponent<GlobalDataSaving>().ShowLang() == "Eng") { GameObject.Find("Turn").GetComponent<Text>().text = "Look! It's like your turn now!"; }
            else { GameObject.Find("Turn").GetComponent<Text>().text = "Смотри! Кажется, сейчас твой ход!"; }
        }
    }
    
    /// <summary>
    /// Turns the interactable state of the Push, Pull and Rotate toggles on or off together.
    /// </summary>
    private void SetControlButtons(bool state)
    {
        if(state)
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
        }
    }

    /// <summary>
    /// Button handler for the skip button shown during the countdown. It only sets the flag, and
    /// Waiter acts on it at its next one-second check.
    /// </summary>
    public void Skip()
    {
        isSkipped = true;
    }

}
