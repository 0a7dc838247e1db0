/*
 * Runs a two-player turn loop on one device over the scene's blocks tagged "Block". Each frame,
 * Update takes a snapshot of the blocks once generated is raised and finds the highest one. It
 * then marks the blocks near the top, locks every block but the one being translated, and turns
 * mouse drags into selecting, pushing, pulling or rotating the outlined block. BlockTranslate
 * opens the translate canvas, the move and rotate buttons nudge settedBlock, and Claim drops it
 * with physics on and starts Waiter. Waiter holds input through the static waiting flag during a
 * countdown, then flips isOpponent and rewrites the turn text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TotalBlockCommander_LocalMult : MonoBehaviour
{
	//February 1 2021
	//Special for two player game in one system

	protected static float max;							//Maximal block transform level
	protected static float xOffset;
	protected static bool isSetting;
	/// <summary>
	/// While true, Update skips all block handling; Claim sets it and Waiter clears it once the
	/// countdown ends.
	/// </summary>
	protected static bool waiting;
	/// <summary>
	/// False on the first player's turn and true on the second; Waiter flips it and Update copies
	/// it to isOpponent_W and to SettingsController.isAi.
	/// </summary>
	protected static bool isOpponent;
	/// <summary>
	/// Overwritten each frame from GameOver_W; when true it hides the translate canvas and makes
	/// BlockTranslate do nothing.
	/// </summary>
	protected static bool isGameOver;
	/// <summary>
	/// Set once the first-player turn text has been written, which waits until GlobalDataSaving
	/// reports isWrite.
	/// </summary>
	protected static bool isSetLang;
	/// <summary>
	/// Raised by Skip to end Waiter's countdown early; Waiter clears it afterwards.
	/// </summary>
	public static bool isSkipped;

	/// <summary>
	/// Block that the translate buttons and Claim act on; set by BlockTranslate or by Update
	/// finding a block whose thisSetting is true.
	/// </summary>
	protected GameObject settedBlock;

	//Control Buttons
	public GameObject Push;
	public GameObject Pull;
	public GameObject Rotate;

	/// <summary>
	/// World units moved along the mouse ray on each frame that Push or Pull is held.
	/// </summary>
	protected static float pushSensivity = 0.015f;
	/// <summary>
	/// Serves as the z of the rotate axis and as the angle factor, so a held drag turns the block
	/// Time.deltaTime * 1.5 degrees per frame, about 0.025 degrees at 60 fps.
	/// </summary>
	protected static float rotateSensivity = 1.5f;


	/// <summary>
	/// Block with the greatest world y, picked in Update after generation and refreshed in Waiter.
	/// </summary>
	public static GameObject highestBlock;               //The most high building block 

	//Modifiers
	public bool isPush;											//Whether Push modifier is pressed
	public bool isPull;											//Whether Pull modifier is pressed
	public bool isRotate;                                       //Whether Rotate modifier is pressed
	/// <summary>
	/// Copy of the static isOpponent, refreshed every frame.
	/// </summary>
	public bool isOpponent_W;
	/// <summary>
	/// Source that Update copies into the static isGameOver each frame.
	/// </summary>
	public bool GameOver_W;

	public bool generated;										//Whether the first block is generated for each game mode

	//Positions to implement push, pull and rotate functions
	private Vector3 startPos;
	/// <summary>
	/// Recorded with startPos when the mouse is pressed; the rotate step compares the current mouse
	/// x against it.
	/// </summary>
	private Vector3 promPos;
	private Vector3 prom2Pos;

	//for PvP init
	protected static GameObject[] blocks;



	/// <summary>
	/// Resets every flag, including statics that carry over between instances, and finds the three
	/// modifier toggle objects by name.
	/// </summary>
	void Awake()
	{
		//Setting the initial start states
		isPush = false;
		isPull = false;
		isRotate = false;
		generated = false;
		isSetting = false;
		isSetLang = false;
		isOpponent = false;
		waiting = false;
		isGameOver = false;
		isSkipped = false;
		GameObject.Find("BuildCenter").GetComponent<CameraMovement>().gameOver = false;
		GameObject.Find("BuildCenter").GetComponent<CameraMovement>().isSlider = false;
		GameObject.Find("BuildCenter").GetComponent<CameraMovement>().isTranslate = false;
		settedBlock = null;
		blocks = null;

		//Assigning components
		Push = GameObject.Find("Push_control");
		Pull = GameObject.Find("Pull_control");
		Rotate = GameObject.Find("Rotate_control");

		//Prepare modification variables
		startPos = Vector3.zero;
		promPos = Vector3.zero;
		prom2Pos = Vector3.zero;
	}

    void Update()
    {
		isOpponent_W = isOpponent;
		isGameOver = GameOver_W;
		// All later logic runs only when the Game Controller object carries this component.
		if (GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_LocalMult>())
		{
			GameObject.Find("Settings CANVAS").GetComponent<SettingsController>().isAi = isOpponent;

			if (generated == true)
			{
				blocks = GameObject.FindGameObjectsWithTag("Block");
				// Starts from the last block found and swaps in any block that is strictly higher
				// in y, so on a tie the earlier pick stays.
				highestBlock = blocks[blocks.Length - 1];
				foreach (var bl in blocks)
					if (bl.transform.position.y > highestBlock.transform.position.y) highestBlock = bl;
				// Cleared so the snapshot is taken once; blocks created later join the array only
				// when generated is raised again.
				generated = false;
			}

			if (isGameOver == true)
			{
				GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled = false;
			}

			if (!isSetLang)
			{
				// Until isWrite is true the language is not read, and this check repeats on every
				// later frame.
				if (GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().isWrite == true)
				{
					if (GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
					{
						GameObject.Find("Turn").GetComponent<Text>().text = "Now is first player\'s turn!";
					}
					else
                    {
						GameObject.Find("Turn").GetComponent<Text>().text = "\u0421\u0435\u0439\u0447\u0430\u0441 \u0445\u043E\u0434 \u043F\u0435\u0440\u0432\u043E\u0433\u043E \u0438\u0433\u0440\u043E\u043A\u0430!";
					}
					isSetLang = true;
				}
			}

			if (blocks != null && waiting != true)
			{
				foreach (var bl in blocks)
				{
					//Определение какой блок сверху стены
					if (highestBlock.transform.position.y - bl.transform.position.y < 0.75f)
					{
						bl.GetComponent<SetBlockOnTop_LocalMult>().isOnTop = true;
					}
					else
					{
						bl.GetComponent<SetBlockOnTop_LocalMult>().isOnTop = false;
					}
				}

				//Определеление блока, на котором включен Translate
				foreach (var bl in blocks)
				{
					// The first block with thisSetting set becomes settedBlock; if none has it,
					// the previous value stays.
					if (bl.GetComponent<SetBlockOnTop_LocalMult>().thisSetting == true)
					{
						settedBlock = bl;
						break;
					}
				}

				if (settedBlock != null)
				{
					// While the translated block is still setting, every other block's script is
					// disabled; once its thisSetting turns false, reaching it turns every script
					// back on and ends the loop.
					foreach (var bl in blocks)
					{
						if (bl != settedBlock)
						{
							bl.GetComponent<SetBlockOnTop_LocalMult>().enabled = false; // Дисэйблинг всех скриптоы кроме текущего
						}
						else if (!settedBlock.GetComponent<SetBlockOnTop_LocalMult>().thisSetting)
						{
							foreach (var r in blocks) r.GetComponent<SetBlockOnTop_LocalMult>().enabled = true; // Если блок больше не current, то все скрипты включаются
							break;
						}
					}
				}

				// The toggles are read each frame, so SetControlButtons(false) switching them off
				// also clears the modifiers on the next frame.
				isPush = Push.GetComponent<Toggle>().isOn;
				isPull = Pull.GetComponent<Toggle>().isOn;
				isRotate = Rotate.GetComponent<Toggle>().isOn;

				//Получение координат на экране в первый, второй и третий момент кликов.
				if (Input.GetMouseButtonDown(0))
				{
					// promPos is not updated during the drag, so the rotation direction follows
					// the total horizontal distance from the press point.
					startPos = Input.mousePosition;
					promPos = Input.mousePosition;
				}
				if (Input.GetMouseButton(0))
				{
					// RaycastAll returns every collider along the ray, not just the first one hit.
					Ray myRay = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
					RaycastHit[] hits = Physics.RaycastAll(myRay, Mathf.Infinity);

					//Если режимы Push, Pull и Rotate не выбраны
					if (isPush == false && isPull == false && isRotate == false)
					{
						//Tap on something
						for (var i = 0; i < hits.Length; i++)
						{
							//Tap on block
							if (hits[i].transform.gameObject.tag == "Block" && hits[i].transform.gameObject.GetComponent<SetBlockOnTop_LocalMult>().isOnTop == false)
							{
								//Disable Outline sight on all blocks
								for (var j = 0; j < blocks.Length; j++) blocks[j].gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = false;

								//Enable Outline sight only on second child of block
								hits[i].transform.gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = true;

								// A block that is not on top gets the only visible outline and
								// unlocks the modifier toggles; blocks on top are passed over.
								SetControlButtons(true);
								break;
							}
							//Tap on other object
							else if (i == hits.Length - 1)
							{
								// Reached when the last hit is not a selectable block. A press in
								// the left strip keeps the selection: on a 1920x1080 screen that
								// is x under 240 and y between 270 and 900, using integer
								// division. With no hits at all, nothing is cleared.
								if (Input.mousePosition.x > 0 && Input.mousePosition.x < Screen.width / 8 && Input.mousePosition.y > Screen.height / 4 && Input.mousePosition.y < ((Screen.height / 6) * 5))
								{
									continue;
								}
								else
								{
									// Anywhere else, the toggles are disabled and switched off and
									// every outline is hidden.
									SetControlButtons(false);

									//Disable Outline sight on all blocks if tap on empty space
									for (var j = 0; j < blocks.Length; j++) blocks[j].gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = false;
								}
							}
						}
					}

					//Если Push модификатор включен
					if (isPush == true)
					{
						// Only the block whose outline child renderer is on moves, 0.015 units per
						// frame along the ray, away from the camera.
						for (var i = 0; i < hits.Length; i++)
						{
							if (hits[i].transform.gameObject.tag == "Block" && hits[i].transform.gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled == true) hits[i].transform.position += myRay.direction * pushSensivity;
						}
					}
					//Если Pull модификатор включен
					if (isPull == true)
					{
						// Same test as Push, but it subtracts, bringing the outlined block toward
						// the camera.
						for (var i = 0; i < hits.Length; i++)
						{
							if (hits[i].transform.gameObject.tag == "Block" && hits[i].transform.gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled == true) hits[i].transform.position -= myRay.direction * pushSensivity;
						}
					}
					//Если Rotate модификатор включен
					if (isRotate == true)
					{
						for (var i = 0; i < hits.Length; i++)
						{

							if (hits[i].transform.gameObject.tag == "Block" && hits[i].transform.gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled == true)
							{
								// A 0.1-pixel dead zone around the press x; to the right of it the
								// block turns one way about its local z axis, to the left the
								// other way.
								if (Input.mousePosition.x - promPos.x > 0.1f)
								{
									hits[i].transform.Rotate(new Vector3(0, 0, rotateSensivity), Time.deltaTime * rotateSensivity, Space.Self);
								}
								else if (Input.mousePosition.x - promPos.x < -0.1f)
								{
									hits[i].transform.Rotate(new Vector3(0, 0, -rotateSensivity), Time.deltaTime * rotateSensivity, Space.Self);
								}
							}
						}
					}
				}
			}
		}
    }

	//On 'Translate' button click
	public void BlockTranslate(GameObject block)
	{
		Debug.Log("Block translated");
		// Does nothing after game over; otherwise it targets the given block and toggles the
		// canvas, so a second call hides it again.
		if (isGameOver != true)
		{
			settedBlock = block;
			GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled = !GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled;
		}
	}

	//Client Functions to Move the Block
	public void Front()
	{
		// Each press moves settedBlock 0.05 units along world +z; Back, Left and Right do the same
		// on -z, -x and +x. All of them need settedBlock to be set.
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

	public void LeftRotate()
	{
		// Turns settedBlock 5 degrees about world y per press by rebuilding it from its Euler
		// angles; RightRotate adds the 5 degrees instead.
		settedBlock.transform.rotation = Quaternion.Euler(settedBlock.transform.eulerAngles.x, settedBlock.transform.eulerAngles.y - 5f, settedBlock.transform.eulerAngles.z);
	}

	public void RightRotate()
	{
		settedBlock.transform.rotation = Quaternion.Euler(settedBlock.transform.eulerAngles.x, settedBlock.transform.eulerAngles.y + 5f, settedBlock.transform.eulerAngles.z);
	}

	//On 'Accept' button clicked
	public void Claim()
	{
		//Set block new position
		isSetting = false;
		// Keeps x and z and places the block 0.4 below the SliderScript max height before physics
		// is turned on, so it falls from there.
		settedBlock.transform.position = new Vector3(settedBlock.transform.position.x, GameObject.Find("Slider").GetComponent<SliderScript>().max - 0.4f, settedBlock.transform.position.z);
		GameObject.Find("BuildCenter").GetComponent<CameraMovement>().isTranslate = false;

		//Enable block physics
		settedBlock.GetComponent<Rigidbody>().isKinematic = false;

		//Disable button menu
		GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled = !GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled;
		// Update ignores input until Waiter finishes; the coroutine runs on this component.
		waiting = true;
		StartCoroutine(Waiter());
	}

	/// <summary>
	/// Clears selection and outlines, shows the countdown and skip controls in the saved language,
	/// refreshes highestBlock, counts down, then hands the turn over.
	/// </summary>
	protected IEnumerator Waiter()
	{
		SetControlButtons(false);

		for (var i = 0; i < blocks.Length; i++)
		{
			blocks[i].gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = false;
		}


		// Only "Eng" and "Rus" set the label text; any other value leaves the previous text.
		if (gameObject.GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
		{
			GameObject.Find("Waiter").GetComponent<Text>().text = "The turn changes in";
			GameObject.Find("Waiter").transform.GetChild(1).gameObject.GetComponent<Text>().text = "seconds";

		}
		else if (gameObject.GetComponent<GlobalDataSaving>().ShowLang() == "Rus")
		{
			GameObject.Find("Waiter").GetComponent<Text>().text = "\u0425\u043E\u0434 \u0441\u043C\u0435\u043D\u0438\u0442\u0441\u044F \u0447\u0435\u0440\u0435\u0437";
			GameObject.Find("Waiter").transform.GetChild(1).gameObject.GetComponent<Text>().text = "\u0441\u0435\u043A\u0443\u043D\u0434";
		}
		GameObject.Find("Waiter").GetComponent<Text>().enabled = true;
		GameObject.Find("Waiter").transform.GetChild(0).gameObject.GetComponent<Text>().enabled = true;
		GameObject.Find("Waiter").transform.GetChild(1).gameObject.GetComponent<Text>().enabled = true;
		//for Skip Button
		GameObject.Find("SkipPause").GetComponent<Image>().enabled = true;
		GameObject.Find("SkipPause").transform.GetChild(0).gameObject.GetComponent<Text>().enabled = true;

		// Rescans only the existing snapshot, so blocks added since it was taken are not checked.
		if (generated == false)
		{
			for (var i = 0; i < blocks.Length; i++)
			{
				if (blocks[i].transform.position.y > highestBlock.transform.position.y)
				{
					highestBlock = blocks[i];
				}
			}
		}

		// Counts 10 down to 0 inclusive at one second each, eleven seconds in all; a skip is
		// checked only between steps, so it can take up to a second to act.
		int timer = 10;
		while (timer >= 0)
		{
			if (isSkipped == false)
			{
				GameObject.Find("Waiter").transform.GetChild(0).gameObject.GetComponent<Text>().text = timer.ToString();
				yield return new WaitForSeconds(1f);
				timer -= 1;
			}
			else
			{
				break;
			}
		}
		GameObject.Find("SkipPause").GetComponent<Image>().enabled = false;
		GameObject.Find("SkipPause").transform.GetChild(0).gameObject.GetComponent<Text>().enabled = false;
		// Cleared here so the next countdown starts without a skip.
		isSkipped = false;
		GameObject.Find("Waiter").GetComponent<Text>().enabled = false;
		GameObject.Find("Waiter").transform.GetChild(0).gameObject.GetComponent<Text>().enabled = false;
		GameObject.Find("Waiter").transform.GetChild(1).gameObject.GetComponent<Text>().enabled = false;

		// Alternates the turns, first player to second and back, and writes the matching turn
		// text.
		if (isOpponent == false)
		{
			isOpponent = true;

			if (gameObject.GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
			{
				GameObject.Find("Turn").GetComponent<Text>().text = "Now is second player\'s turn!";

			}
			else if (gameObject.GetComponent<GlobalDataSaving>().ShowLang() == "Rus")
			{
				GameObject.Find("Turn").GetComponent<Text>().text = "\u0421\u0435\u0439\u0447\u0430\u0441 \u0445\u043E\u0434 \u0432\u0442\u043E\u0440\u043E\u0433\u043E \u0438\u0433\u0440\u043E\u043A\u0430!";
			}
		}
		else
		{
			isOpponent = false;

			if (gameObject.GetComponent<GlobalDataSaving>().ShowLang() == "Eng")
			{
				GameObject.Find("Turn").GetComponent<Text>().text = "Now is first player\'s turn!";
			}
			else
			{
				GameObject.Find("Turn").GetComponent<Text>().text = "\u0421\u0435\u0439\u0447\u0430\u0441 \u0445\u043E\u0434 \u043F\u0435\u0440\u0432\u043E\u0433\u043E \u0438\u0433\u0440\u043E\u043A\u0430!";
			}
		}
		waiting = false;
	}


	//Set active parameters for control buttons
	private void SetControlButtons(bool state)
	{
		// Enabling only makes the toggles interactable; disabling also switches them off.
		if (state == true)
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

	public void Skip()
	{
		// A press outside a countdown leaves isSkipped set, so the next Waiter ends its countdown
		// at once.
		isSkipped = true;
	}

	/// <summary>
	/// Restores the same start state as Awake without finding the toggles again; the mouse
	/// positions and highestBlock are left as they are.
	/// </summary>
	public void ResetParameters()
    {
		//Modifiers
		isPush = false;
		isPull = false;
		isRotate = false;

		generated = false;                                        
		isSetting = false;                                       
		isOpponent = false;
		waiting = false;
		isGameOver = false;
		isSkipped = false;
		isSetLang = false;
		GameObject.Find("BuildCenter").GetComponent<CameraMovement>().gameOver = false;
		GameObject.Find("BuildCenter").GetComponent<CameraMovement>().isSlider = false;
		GameObject.Find("BuildCenter").GetComponent<CameraMovement>().isTranslate = false;
		settedBlock = null;
		blocks = null;
	}
}
