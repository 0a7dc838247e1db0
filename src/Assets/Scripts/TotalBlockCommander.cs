/*
 * Runs a turn-based block-stacking game between the player and a computer opponent, with all turn
 * state held in static fields. Once the blocks are generated, Update collects them and finds the
 * highest one. During the player's turn it lets the mouse select a lower block and push, pull or
 * spin it, and it tracks which top block is being set through the translate buttons. Claim drops
 * that block and starts the Waiter countdown, which hands the turn to Thinking. Thinking pulls a
 * middle block out and drops it on top, then runs Waiter again, which returns the turn to the
 * player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TotalBlockCommander : MonoBehaviour
{
    protected static float max = 0, xOffset = 0;
    /// <summary>
    /// Counts the player's completed turns. Waiter increments it at the end of each player turn and
    /// turns it into the coin total.
    /// </summary>
    protected static int turn;
    /// <summary>
    /// AI is true for the opponent's turn. waiting is set by Claim and cleared when the opponent's
    /// turn ends. Update's player-input branch runs only while both are false.
    /// </summary>
    protected static bool isSetting, AI, waiting, isGameOver, isSetLang;
    /// <summary>
    /// Set by Skip and read once per second by the Waiter countdown, which clears it when the
    /// countdown ends.
    /// </summary>
    public static bool isSkipped;
    /// <summary>
    /// The block whose SetBlockOnTop reports thisSetting. Front, Back, Left, Right, the two
    /// rotations and Claim all dereference it, so they must only be called after Update has found
    /// one.
    /// </summary>
    protected GameObject settedBlock;
    public GameObject Push, Pull, Rotate;
    public static GameObject highestBlock;
    /// <summary>
    /// generated is raised outside this class. The next Update then collects the blocks, finds the
    /// highest one and clears the flag.
    /// </summary>
    public bool isPush, isPull, isRotate, generated;
    /// <summary>
    /// promPos is recorded on mouse press and not moved while the button is held, so the rotate
    /// direction follows the total drag from the press point, not the last frame's motion.
    /// </summary>
    private Vector3 startPos, promPos, prom2Pos;
    /// <summary>
    /// Stays null until the first generated pass, which keeps Update's player branch idle until the
    /// tower exists.
    /// </summary>
    protected static GameObject[] blocks;
    /// <summary>
    /// pushSensivity is world units moved per frame while held. rotateSensivity is used as degrees
    /// per second in Update's spin.
    /// </summary>
    protected static float pushSensivity = 0.015f, rotateSensivity = 1.5f,
                            coefficient = 1.00f;
    /// <summary>
    /// Coins earned per player turn: after turn 3 the display shows 3 * 20 = 60.
    /// </summary>
    protected static int blockPrice = 20;

    /// <summary>
    /// Static fields keep their values between scene loads, so every flag is reset here along with
    /// the camera's flags. The three tool toggles are then looked up by object name.
    /// </summary>
    private void Awake()
    {
        turn = 0;
        isPush = false;
        isPull = false;
        isRotate = false;
        generated = false;
        isSetting = false;
        isSetLang = false;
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

    /// <summary>
    /// Each frame it syncs the opponent flag to the settings canvas and refreshes the block list
    /// after generation. It applies the language once and releases stray kinematic blocks during
    /// the opponent's turn. During the player's turn it handles block selection and the push, pull
    /// and rotate tools.
    /// </summary>
    private void Update()
    {
        if (GameObject.Find("Game Controller").GetComponent<TotalBlockCommander>())
        {
            GameObject.Find("Settings CANVAS").GetComponent<SettingsController>().isAi = AI;
            if (generated)
            {
                // The highest block starts as the last entry and is replaced by any block with a
                // greater y, so ties keep the later-found candidate only if it is strictly higher.
                blocks = GameObject.FindGameObjectsWithTag("Block");
                highestBlock = blocks[blocks.Length - 1];
                foreach (GameObject b in blocks)
                    if (b.transform.position.y > highestBlock.transform.position.y) highestBlock = b;
                generated = false;
            }
            if (isGameOver)
            {
                GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled = false;
            }
            // Runs once per scene, after GlobalDataSaving reports isWrite. Any language value
            // other than "Eng" gets the Russian text.
            if (!isSetLang && GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().isWrite)
            {
                if (GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
                {
                    GameObject.Find("Turn").GetComponent<Text>().text = "Look! It's like your turn now!";
                }
                else
                {
                    GameObject.Find("Turn").GetComponent<Text>().text = "Смотри! Кажется, сейчас твой ход!";
                }

                coefficient = GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().ShowCoef();
                isSetLang = true;
            }
            // During the opponent's turn after a claim, any block still kinematic is turned 90
            // degrees about z relative to the highest block and released to physics. All
            // coroutines, including Thinking and a running countdown, are stopped, and the
            // countdown restarts.
            if (AI && waiting && !isGameOver)
            {
                for (int i = 0; i < blocks.Length; i++)
                {
                    if (blocks[i].gameObject.GetComponent<Rigidbody>().isKinematic)
                    {
                        Quaternion rot = highestBlock.transform.rotation * Quaternion.Euler(0, 0, 90);
                        blocks[i].transform.rotation = rot;
                        blocks[i].gameObject.GetComponent<Rigidbody>().isKinematic = false;
                        StopAllCoroutines();
                        StartCoroutine(Waiter());
                    }
                }
            }
            if (blocks != null && !AI && !waiting)
            {
                foreach (GameObject i in blocks)
                {
                    // Blocks less than 0.75 below the top count as on top. With the 0.31 layer
                    // height used in Thinking, a block 0.62 lower is on top and one 0.93 lower is
                    // not, so roughly the top three layers are off-limits for pulling.
                    if (highestBlock.transform.position.y - i.transform.position.y < 0.75f)
                    {
                        i.GetComponent<SetBlockOnTop>().isOnTop = true;
                    }
                    else
                    {
                        i.GetComponent<SetBlockOnTop>().isOnTop = false;
                    }
                }
                // Picks the first block whose SetBlockOnTop is in setting mode. If none is,
                // settedBlock keeps its earlier value.
                foreach (GameObject j in blocks)
                {
                    if (j.GetComponent<SetBlockOnTop>().thisSetting)
                    {
                        settedBlock = j;
                        break;
                    }
                }
                if (settedBlock != null)
                {
                   // While a block is being set, every other block's SetBlockOnTop is disabled so
                   // only one can be set. Once the kept block leaves setting mode, the loop
                   // reaches it, re-enables every block and stops.
                   foreach (GameObject k in blocks)
                    {
                        if (k != settedBlock)
                        {
                            k.GetComponent<SetBlockOnTop>().enabled = false;
                        }
                        else if (!settedBlock.GetComponent<SetBlockOnTop>().thisSetting)
                        {
                            foreach (GameObject l in blocks)
                            {
                                l.GetComponent<SetBlockOnTop>().enabled = true;
                            }
                            break;
                        }
                    }
                }
                // Tool state is read from the toggles each frame. SetControlButtons turns them all
                // off whenever the selection is lost.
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
                        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
                        RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity);
                    // With no tool active, a held click selects the first hit block that is not on
                    // top. All highlight meshes (child 0) are hidden, then the chosen block's
                    // highlight is shown. The visible highlight is how the tool branches below
                    // recognise the selected block.
                    if (!isPush && !isPull && !isRotate)
                    {
                        for (int i = 0; i < hits.Length; i++)
                        {
                            if (hits[i].transform.gameObject.tag == "Block"
                            && !hits[i].transform.gameObject.GetComponent<SetBlockOnTop>().isOnTop)
                            {
                                for (int k = 0; k < blocks.Length; k++)
                                {
                                    blocks[k].gameObject.transform.GetChild(0).gameObject.GetComponent
                                                                <MeshRenderer>().enabled = false;
                                }
                                hits[i].transform.gameObject.transform.GetChild(0).gameObject.GetComponent
                                                            <MeshRenderer>().enabled = true;
                                SetControlButtons(true);
                                break;
                            }
                            // Reached only when the last hit is not a selectable block. If the ray
                            // hits nothing, the loop body never runs and the selection stays as it
                            // was.
                            if (i == hits.Length - 1)
                            {
                                // The left strip of the screen keeps the selection. With integer
                                // division on a 1920x1080 screen, that is x in (0, 240) and y in
                                // (270, 900), so the pointer can reach the tool toggles without
                                // losing focus.
                                if (Input.mousePosition.x > 0 && Input.mousePosition.x < Screen.width / 8
                                    && Input.mousePosition.y > Screen.height / 4 && Input.mousePosition.y < Screen.height / 6 * 5)
                                {
                                    // Keep moving
                                }
                                else
                                {
                                    SetControlButtons(false); // Nobody focused
                                for (int l = 0; l < blocks.Length; l++)
                                    {
                                        blocks[l].gameObject.transform.GetChild(0).gameObject.GetComponent
                                                                    <MeshRenderer>().enabled = false;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    // Push moves the highlighted block along the pointer ray, away from the
                    // camera, by 0.015 units per frame. Pull below moves it back toward the
                    // camera.
                    if (isPush)
                    {
                        for (int i = 0; i < hits.Length; i++)
                        {
                            if (hits[i].transform.gameObject.tag == "Block"
                            && hits[i].transform.gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled)
                            {
                                hits[i].transform.position = hits[i].transform.position + ray.direction * pushSensivity;
                            }
                        }
                    }
                    if (isPull)
                    {
                        for (int i = 0; i < hits.Length; i++)
                        {
                            if (hits[i].transform.gameObject.tag == "Block"
                            && hits[i].transform.gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled)
                            {
                                hits[i].transform.position = hits[i].transform.position - ray.direction * pushSensivity;
                            }
                        }
                    }
                    if (isRotate)
                    {
                        for (int i = 0; i < hits.Length; i++)
                        {
                            if (hits[i].transform.gameObject.tag == "Block"
                            && hits[i].transform.gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled)
                            {
                                // Spins the highlighted block about its own z axis by
                                // Time.deltaTime * 1.5 degrees per frame, about 1.5 degrees per
                                // second. The sign of the axis sets the direction. A drag within
                                // 0.1 pixels of the press point does nothing.
                                if (Input.mousePosition.x - promPos.x > 0.1f)
                                {
                                    hits[i].transform.Rotate(
                                        new Vector3(0, 0, rotateSensivity),
                                                        Time.deltaTime * rotateSensivity, Space.Self);
                                }
                                else if (Input.mousePosition.x - promPos.x < -0.1f)
                                {
                                    hits[i].transform.Rotate(
                                        new Vector3(0, 0, -rotateSensivity),
                                                        Time.deltaTime * rotateSensivity, Space.Self);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows or hides the translate panel on each call, only during the player's turn and before
    /// game over.
    /// </summary>
    public void BlockTranslate(GameObject block)
    {
        if (!AI && !isGameOver)
        {
            GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled
                                                        = !GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled;
        }
    }

    /// <summary>
    /// Front and Back shift the set block 0.05 along world z, and Left and Right shift it 0.05
    /// along world x.
    /// </summary>
    public void Front()
    {
        settedBlock.transform.position = new Vector3(settedBlock.transform.position.x,
                                                    settedBlock.transform.position.y,
                                                    settedBlock.transform.position.z + 0.05f);
    }

    public void Back()
    {
        settedBlock.transform.position = new Vector3(settedBlock.transform.position.x,
                                                    settedBlock.transform.position.y,
                                                    settedBlock.transform.position.z - 0.05f);
    }

    public void Left()
    {
        settedBlock.transform.position = new Vector3(settedBlock.transform.position.x - 0.05f,
                                                    settedBlock.transform.position.y,
                                                    settedBlock.transform.position.z);
    }

    public void Right()
    {
        settedBlock.transform.position = new Vector3(settedBlock.transform.position.x + 0.05f,
                                                    settedBlock.transform.position.y,
                                                    settedBlock.transform.position.z);
    }

    /// <summary>
    /// Turns the set block 5 degrees about world y by rebuilding its rotation from Euler angles.
    /// RightRotate turns it the other way.
    /// </summary>
    public void LeftRotate()
    {
        settedBlock.transform.rotation = Quaternion.Euler(settedBlock.transform.eulerAngles.x,
                                                        settedBlock.transform.eulerAngles.y - 5,
                                                        settedBlock.transform.eulerAngles.z);
    }

    public void RightRotate()
    {
        settedBlock.transform.rotation = Quaternion.Euler(settedBlock.transform.eulerAngles.x,
                                                        settedBlock.transform.eulerAngles.y + 5,
                                                        settedBlock.transform.eulerAngles.z);
    }

    /// <summary>
    /// Finishes the player's placement. It sets the block's y to 0.4 below the slider's max, hands
    /// it to physics and hides the translate panel by toggling it. It then sets waiting, which
    /// blocks player input, and starts the countdown that passes the turn to the opponent.
    /// </summary>
    public void Claim()
    {
        isSetting = false;
        settedBlock.transform.position = new Vector3(settedBlock.transform.position.x,
                                                    GameObject.Find("Slider").GetComponent<SliderScript>().max - 0.4f,
                                                    settedBlock.transform.position.z);
        GameObject.Find("BuildCenter").GetComponent<CameraMovement>().isTranslate = false;
        settedBlock.GetComponent<Rigidbody>().isKinematic = false;
        GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled
                                                    = !GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled;
        waiting = true;
        StartCoroutine(Waiter());
    }

    /// <summary>
    /// The opponent's move: choose a pull-out block, start a push or pull on it, then work out a
    /// top slot from how many blocks share the top layer. The block is placed there, released, and
    /// the countdown that returns the turn is started.
    /// </summary>
    protected IEnumerator Thinking()
    {
        if (!isGameOver)
        {
            // The platform's y is the base for the layer index used in the selection test below.
            GameObject platform = GameObject.Find("Platform (1)");
            float highestY = highestBlock.transform.position.y;
            // the highest block's z angle, -360 to 0, as GenerateBlocks gives it (-180, -270); at x = 90 a yaw is the same turn, so it counts here and the yaw given below is 0
            float highestZ = (Quaternion.Euler(-90, 0, 0) * highestBlock.transform.rotation).eulerAngles.z - 360f;
            GameObject RandBlock;
            int tries = 0;
            // Retries until it finds a block that is not on top and sits in the middle of its
            // layer. A layer's index is its height above the platform divided by 0.31. Even layers
            // require z in (249.5, 250.5) and odd layers x in (249.5, 250.5); a block at platform
            // y + 0.62 is layer 2, so its z is tested. After every blocks.Length tries it yields a
            // frame, so an unlucky search spreads over frames instead of blocking one.
            do
            {
                if (++tries % blocks.Length == 0) yield return null;
                int gen_b = Random.Range(0, blocks.Length);
                RandBlock = blocks[gen_b];
            } while (((int)((RandBlock.transform.position.y - platform.transform.position.y) / 0.31f) % 2 == 0
                    && (RandBlock.transform.position.z <= 249.5f || RandBlock.transform.position.z >= 250.5f
                        || RandBlock.gameObject.GetComponent<SetBlockOnTop>().isOnTop)
                    || ((int)((RandBlock.transform.position.y - platform.transform.position.y) / 0.31f) % 2 != 0
                    && (RandBlock.transform.position.x <= 249.5f || RandBlock.transform.position.x >= 250.5f)
                        || RandBlock.gameObject.GetComponent<SetBlockOnTop>().isOnTop)));

            // Random.Range over floats can return its upper bound, so tool is 0 or 1 and rarely 2.
            // Tool 0 starts a push, and 1 or 2 start a pull.
            int tool = (int)Random.Range(0f, 2f);
            if (tool >= 0 && tool < 1)
            {
                StartCoroutine(OperatingWithBlock(1, RandBlock));
            }
            else if (tool >= 1 && tool <= 2)
            {
                StartCoroutine(OperatingWithBlock(2, RandBlock));
            }
            Vector3 position = Vector3.zero;
            Quaternion rot = Quaternion.identity;
            // Collects the on-top blocks within 0.25 of the highest y, which is the current top
            // layer. The array holds three, one full layer.
            GameObject[] highestRow = new GameObject[3];
            int iterator = 0;
            for (int i = 0; i < blocks.Length; i++)
            {
                if (blocks[i].gameObject.GetComponent<SetBlockOnTop>().isOnTop)
                {
                    if (blocks[i].transform.position.y > highestY - 0.25f)
                    {
                        highestRow[iterator++] = blocks[i];
                    }
                }
            }
            // One block on the top layer: the new block keeps the layer's orientation and goes on
            // the opposite side. With z placement, a block at z 250.5 sends the new one to a z in
            // [249.3, 249.69]. A block between 249.69 and 250.31 sends it to 249.3 or 250.7 at
            // random. All placements are 0.31 above the top and are left to fall.
            if (iterator == 1)
            {
                GameObject not_random = null;
                for (int i = 0; i < 3; i++)
                {
                    if (highestRow[i] != null)
                    {
                        not_random = highestRow[i];
                    }
                }
                // A top-block angle near -270 lays the layer along z at x = 250. Otherwise the
                // layer lies along x at z = 250.
                if (highestZ > -300f && highestZ < -240f)
                {
                    rot = Quaternion.Euler(90, 0, -270);
                    if (not_random.transform.position.z > 250.31f)
                    {
                        position = new Vector3(250, highestY + 0.31f, Random.Range(249.3f, 249.69f));
                    } else if (not_random.transform.position.z < 249.69f)
                    {
                        position = new Vector3(250, highestY + 0.31f, Random.Range(250.31f, 250.7f));
                    }
                    else
                    {
                        int num = Random.Range(0, 2);
                        if (num < 1)
                        {
                            position = new Vector3(250, highestY + 0.31f, 249.3f);
                        }
                        else
                        {
                            position = new Vector3(250, highestY + 0.31f, 250.7f);
                        }
                    }
                }
                else
                {
                    rot = Quaternion.Euler(90, 0, -180);
                    if (not_random.transform.position.x > 250.31f)
                    {
                        position = new Vector3(Random.Range(249.3f, 249.69f), highestY + 0.31f, 250);
                    } else if (not_random.transform.position.x < 249.69f)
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
                        else
                        {
                            position = new Vector3(250.7f, highestY + 0.31f, 250);
                        }
                    }
                }
            }
            else if (iterator == 2)
            {
                // Two blocks on the top layer: left and right are the first and second non-null
                // entries, and left's slot is cleared so the second loop finds the other one. The
                // new block fills the slot neither occupies: edges at 249.3 to 249.69 or 250.31 to
                // 250.7, centre at 249.69 to 250.31.
                GameObject left = null,
                right = null;
                for (int i = 0; i < 3; i++)
                {
                    if (highestRow[i] != null)
                    {
                        left = highestRow[i];
                        highestRow[i] = null;
                        break;
                    }
                }
                for (int i = 0; i < 3; i++)
                {
                    if (highestRow[i] != null)
                    {
                        right = highestRow[i];
                        break;
                    }
                }
                 // Example on z: left at 250.5 and right at 249.5 leaves the centre, so z is drawn
                 // from [249.69, 250.31]. Left centred and right at 249.5 sends it to 250.7.
                 if (highestZ > -300f && highestZ < -240f)
                {
                    rot = Quaternion.Euler(90, 0, -270);
                    if (left.transform.position.z > 250.31f)
                    {
                        if (right.transform.position.z < 249.69f)
                        {
                            position = new Vector3(250, highestY + 0.31f, Random.Range(249.69f, 250.31f));
                        }
                        else if (right.transform.position.z > 249.69f)
                        {
                            position = new Vector3(250, highestY + 0.31f, Random.Range(249.3f, 249.69f));
                        }
                    }
                    else if (left.transform.position.z <  249.69f)
                    {
                        if (right.transform.position.z > 250.31f)
                        {
                            position = new Vector3(250, highestY + 0.31f, Random.Range(249.69f, 250.31f));
                        }
                        else if (right.transform.position.z < 250.31f)
                        {
                            position = new Vector3(250, highestY + 0.31f, Random.Range(250.31f, 250.7f));
                        }
                    }
                    else if (right.transform.position.z < 249.69f)
                    {
                        position = new Vector3(250, highestY + 0.31f, 250.7f);
                    }
                    else if (right.transform.position.z > 250.31f)
                    {
                        position = new Vector3(250, highestY + 0.31f, 249.3f);
                    }
                } 
                else
                {
                    rot = Quaternion.Euler(90, 0, -180);
                    if (left.transform.position.x > 250.31f)
                    {
                        if (right.transform.position.x < 249.69f)
                        {
                            position = new Vector3(Random.Range(249.69f, 250.31f), highestY + 0.31f, 250);
                        }
                        else if (right.transform.position.x > 249.69f)
                        {
                            position = new Vector3(Random.Range(249.3f, 249.69f), highestY + 0.31f, 250);
                        }
                    }
                    else if (left.transform.position.x <  249.69f)
                    {
                        if (right.transform.position.x > 250.31f)
                        {
                            position = new Vector3(Random.Range(249.69f, 250.31f), highestY + 0.31f, 250);
                        }
                        else if (right.transform.position.x < 250.31f)
                        {
                            position = new Vector3(Random.Range(250.31f, 250.7f), highestY + 0.31f, 250);
                        }
                    }
                    else if (right.transform.position.x < 249.69f)
                    {
                        position = new Vector3(250.7f, highestY + 0.31f, 250);
                    }
                    else if (right.transform.position.x > 250.31f)
                    {
                        position = new Vector3(249.3f, highestY + 0.31f, 250);
                    }
                }
            }
            else
            {
                // Three blocks, a full layer: the new block starts a fresh layer across the old
                // one, with the orientation swapped and its position drawn near the centre.
                position = new Vector3(Random.Range(249.3f, 250.7f), highestY + 0.31f, Random.Range(249.8f, 250.1f));
                if (highestZ > -300 && highestZ < -240f)
                {
                    rot = Quaternion.Euler(90, 0, -180);
                }
                else
                {
                    rot = Quaternion.Euler(90, 0, -270);
                }
            }
            iterator = 0;
            // The chosen block is moved into its slot and given physics. The yield lets one frame
            // of physics run before the countdown begins.
            RandBlock.transform.position = position;
            RandBlock.transform.rotation = rot;
            RandBlock.GetComponent<Rigidbody>().isKinematic = false;
            yield return null;
            StartCoroutine(Waiter());
        }
    }

    /// <summary>
    /// Aims the camera rig at a random angle around yaw -90 and at the block's height, then nudges
    /// the block along the screen-centre ray every 0.4 seconds while it is below the highest block.
    /// Tool 1 pushes it away from the camera and tool 2 pulls it toward the camera. Once Thinking
    /// lifts the block above the top, the loop ends.
    /// </summary>
    protected IEnumerator OperatingWithBlock(int tool, GameObject RandBlock)
    {
        if (tool == 1)
        {
            float xAngle = Random.Range(-20.0f, 20.0f);
            float yAngle = Random.Range(-110.0f, -70.0f);
            GameObject.Find("BuildCenter").transform.rotation = Quaternion.Euler(xAngle, yAngle, 0);
            GameObject.Find("BuildCenter").transform.position = new Vector3(GameObject.Find("BuildCenter").transform.position.x,
                                                                            RandBlock.transform.position.y,
                                                                            GameObject.Find("BuildCenter").transform.position.z);
            
            // The ray is taken once, after the rig moves, so every step uses the same direction.
            // Each step is pushSensivity / 10000 = 0.0000015 units.
            Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 1));
            while (RandBlock.transform.position.y < highestBlock.transform.position.y)
            {
                RandBlock.transform.position = RandBlock.transform.position + ray.direction * pushSensivity/10000;
                yield return new WaitForSeconds(0.4f);
            }
        }
        if (tool == 2)
        {
            float xAngle = Random.Range(-20.0f, 20.0f);
            float yAngle = Random.Range(-110.0f, -70.0f);
            GameObject.Find("BuildCenter").transform.rotation = Quaternion.Euler(xAngle, yAngle, 0);
            GameObject.Find("BuildCenter").transform.position = new Vector3(GameObject.Find("BuildCenter").transform.position.x,
                                                                            RandBlock.transform.position.y,
                                                                            GameObject.Find("BuildCenter").transform.position.z);
            
            Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 1));
            while (RandBlock.transform.position.y < highestBlock.transform.position.y)
            {
                RandBlock.transform.position = RandBlock.transform.position - ray.direction * pushSensivity/10000;
                yield return new WaitForSeconds(0.4f);
            }
        }
    }

    /// <summary>
    /// Countdown between turns. It disables and clears the tools, hides highlights, shows localized
    /// countdown text and, on the opponent's turn, the skip button. It then counts down and hands
    /// the turn to the other side.
    /// </summary>
    protected IEnumerator Waiter()
    {
        SetControlButtons(false);
        for (int i = 0; i < blocks.Length; i++)
        {
            blocks[i].gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = false;
        }
        // Only "Eng" and "Rus" set the label texts. Any other language leaves the earlier text in
        // place.
        if (GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
                {
                    GameObject.Find("Waiter").GetComponent<Text>().text = "The turn changes in";
                    GameObject.Find("Waiter").transform.GetChild(1).gameObject.GetComponent<Text>().text = "seconds";
                }
        else if (GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().ShowLang() == "Rus")
                {
                    GameObject.Find("Waiter").GetComponent<Text>().text = "Ход сменится через";
                    GameObject.Find("Waiter").transform.GetChild(1).gameObject.GetComponent<Text>().text = "секунд";
                }
            GameObject.Find("Waiter").GetComponent<Text>().enabled = true;
        GameObject.Find("Waiter").transform.GetChild(0).gameObject.GetComponent<Text>().enabled = true;
        GameObject.Find("Waiter").transform.GetChild(1).gameObject.GetComponent<Text>().enabled = true;
        if (AI)
        {
            GameObject.Find("SkipPause").GetComponent<Image>().enabled = true;
            GameObject.Find("SkipPause").transform.GetChild(0).gameObject.GetComponent<Text>().enabled = true;
        }
        // Raises highestBlock if any block has risen above it. A block that fell keeps its place
        // until a taller one appears.
        if (!generated)
        {
            for (int i = 0; i < blocks.Length; i++)
            {
                if (blocks[i].transform.position.y > highestBlock.transform.position.y)
                {
                    highestBlock = blocks[i];
                }
            }
        }
        // Counts 10 down to 0 with a one-second wait after each shown number, so a full countdown
        // lasts about 11 seconds. A skip takes effect at the next check, up to a second after Skip
        // is called.
        int timer = 10;
        while (timer >= 0)
        {
            if (isSkipped)
            {
                break;
            }
            GameObject.Find("Waiter").transform.GetChild(0).gameObject.GetComponent<Text>().text = timer.ToString();
            yield return new WaitForSeconds(1f);
            timer--;
        }
        GameObject.Find("SkipPause").GetComponent<Image>().enabled = false;
        GameObject.Find("SkipPause").transform.GetChild(0).gameObject.GetComponent<Text>().enabled = false;
        isSkipped = false;
        GameObject.Find("Waiter").GetComponent<Text>().enabled = false;
        GameObject.Find("Waiter").transform.GetChild(0).gameObject.GetComponent<Text>().enabled = false;
        GameObject.Find("Waiter").transform.GetChild(1).gameObject.GetComponent<Text>().enabled = false;
        // After the player's turn: the turn count and coins update, the opponent flag is set and
        // Thinking runs. After the opponent's turn, both AI and waiting clear, which re-opens
        // Update's player branch.
        if (!AI)
        {
            turn++;
            GameObject.Find("Coins").GetComponent<Text>().text = (turn * blockPrice).ToString();
            AI = true;
            if (GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
            {
                GameObject.Find("Turn").GetComponent<Text>().text = "Hey! It's your opponent's turn now!";
            } else
            {
                GameObject.Find("Turn").GetComponent<Text>().text = "Эй! Сейчас ход твоего оппонента!";
            }
            StartCoroutine(Thinking());
        }
        else
        {
            AI = false;
            waiting = false;
            if (GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
                {
                    GameObject.Find("Turn").GetComponent<Text>().text = "Look! It's like your turn now!";
                }
                else if (GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().ShowLang() == "Rus")
                {
                    GameObject.Find("Turn").GetComponent<Text>().text = "Смотри! Кажется, сейчас твой ход!";
                }
        }
    }

    /// <summary>
    /// Turning the tools off also unchecks them, so no push, pull or rotate stays active once
    /// selection or the turn ends.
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
    /// Bound to the skip button shown during the opponent's countdown. Waiter clears the flag after
    /// the countdown ends.
    /// </summary>
    public void Skip()
    {
        isSkipped = true;
    }
}
