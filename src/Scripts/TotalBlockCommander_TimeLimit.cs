/*
 * Runs a turn-based tower game against a computer opponent, with a time limit on the player's
 * turn. Update drives the player's turn from mouse input and the tool toggles, and the public
 * button handlers move, rotate and finally place the chosen block through Claim. Claim stops the
 * TimeLimiter coroutine and starts Waiter, a pause that hands the turn to Thinking. Thinking moves
 * one random block to the top and starts Waiter again, and that second Waiter returns control to
 * the player and restarts TimeLimiter. The static flags AI, waiting and isTimeLimited carry the
 * turn state between these coroutines, while blocks and highestBlock are refreshed from the scene
 * whenever generated is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class TotalBlockCommander_TimeLimit : MonoBehaviour {
	/// <summary>
	/// Static fields are shared by every instance and keep their values across scene loads, which
	/// is why Awake and ResetParameters set them back by hand.
	/// </summary>
	protected static float max;
	protected static float xOffset;
	protected static int turn;
	protected static bool isSetting;
	protected static bool waiting;
	protected static bool isSetLang;
	public bool isGameOver;
	public static bool isSkipped;
	public static bool AI;
	protected GameObject settedBlock;
	public GameObject Push;
	public GameObject Pull;
	public GameObject Rotate;
	public static GameObject highestBlock;

	/// <summary>
	/// Push and pull move the selected block 0.015 units along the mouse ray each frame the button
	/// is held; rotateSensivity scales Time.deltaTime in Update's rotation, giving 1.5 degrees per
	/// second.
	/// </summary>
	protected static float pushSensivity = 0.015f;
	protected static float rotateSensivity = 1.5f;
	protected static float coefficient = 1f;
	/// <summary>
	/// blockPrice turns the number of finished player turns into the coin count Waiter shows, e.g.
	/// 3 turns show 60.
	/// </summary>
	protected static int blockPrice = 20;

	public bool isPush;
	public bool isPull;
	public bool isRotate;
	public bool isAi;
	public bool generated;

	private Vector3 startPos, promPos, prom2Pos;
	/// <summary>
	/// blocks holds every object tagged Block, collected in Update when generated is set;
	/// highestBlock is the one among them with the greatest y.
	/// </summary>
	protected static GameObject[] blocks;
	protected static bool isTimeLimited = true;
	/// <summary>
	/// limiter holds the running TimeLimiter so that Claim can stop that exact coroutine.
	/// </summary>
	IEnumerator limiter;

	/// <summary>
	/// Returns the shared state and the camera flags to a fresh game and looks up the three tool
	/// toggles by name; blocks stays null until generated is set, which keeps the input code in
	/// Update idle.
	/// </summary>
	void Awake() {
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
		isTimeLimited = true;
		GameObject.Find ("BuildCenter").GetComponent<CameraMovement> ().gameOver = false;
		GameObject.Find ("BuildCenter").GetComponent<CameraMovement> ().isSlider = false;
		GameObject.Find ("BuildCenter").GetComponent<CameraMovement> ().isTranslate = false;
		settedBlock = null;
		blocks = null;
		Push = GameObject.Find ("Push_control");
		Pull = GameObject.Find ("Pull_control");
		Rotate = GameObject.Find ("Rotate_control");
		startPos = Vector3.zero;
		promPos = Vector3.zero;
		prom2Pos = Vector3.zero;
	}

	/// <summary>
	/// The player moves first, so the time limit starts with the scene.
	/// </summary>
	void Start() { 
		StartCoroutine (limiter = TimeLimiter ());
	}

	void Update() {
		// Everything below runs only while the Game Controller object carries this component.
		if(GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_TimeLimit>()) {
			isAi = AI;
			GameObject.Find("Settings CANVAS").GetComponent<SettingsController>().isAi = AI;
			// When generated is set, the tower is collected again and highestBlock is found by
			// scanning for the greatest y, starting from the last element; clearing the flag makes
			// the scan run once per request.
			if(generated) {
				blocks = GameObject.FindGameObjectsWithTag("Block");
				highestBlock = blocks[blocks.Length - 1];
				foreach(var block in blocks)
					if(block.transform.position.y > highestBlock.transform.position.y) highestBlock = block;
				generated = false;
			}
			// After game over the translate panel is hidden and every coroutine on this object
			// stops, including TimeLimiter and Waiter, so no turn change follows.
			if(isGameOver) {
				GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled = false;
				StopAllCoroutines();
			}
			// Language text and coefficient are read once, after GlobalDataSaving reports isWrite;
			// isSetLang blocks further reads until ResetParameters clears it.
			if(!isSetLang && GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().isWrite) {
				if(GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().ShowLang() == "Eng") {
					GameObject.Find("Turn").GetComponent<Text>().text = "Look! It's like your turn now!";
				}
				else {
					GameObject.Find("Turn").GetComponent<Text>().text = "Смотри! Кажется, сейчас твой ход!";
				}
				coefficient = GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().ShowCoef();
				isSetLang = true;
			}
			// During the opponent's turn any block still kinematic is given highestBlock's
			// rotation turned 90 degrees about its local z axis and released to physics. All
			// coroutines stop and Waiter starts over, so the countdown restarts from that moment.
			// A released block no longer matches, so this runs once per block.
			if(AI && waiting && !isGameOver) {
				for(int i = 0; i < blocks.Length; i++) {
					if(blocks[i].gameObject.GetComponent<Rigidbody>().isKinematic) {
						Quaternion highestRot = highestBlock.transform.rotation * Quaternion.Euler(0, 0, 90);
						blocks[i].transform.rotation = highestRot;
						blocks[i].gameObject.GetComponent<Rigidbody>().isKinematic = false;
						StopAllCoroutines();
						StartCoroutine(Waiter());
					}
				}
			}
			if(blocks != null) {
				// Player input is handled only on the player's turn and only before Claim sets
				// waiting.
				if(!AI) {
					if(!waiting) {
						// Blocks less than 0.75 units below the highest one count as the top row,
						// e.g. with the top at 3.1 a block at 2.5 is on top and one at 2.2 is not;
						// top blocks can't be picked for push, pull or rotate.
						foreach(var block in blocks) {
							if(highestBlock.transform.position.y - block.transform.position.y < 0.75f) {
								block.GetComponent<SetBlockOnTop_TimeLimit>().isOnTop = true;
							}
							else {
								block.GetComponent<SetBlockOnTop_TimeLimit>().isOnTop = false;
							}
						}
						// settedBlock keeps its old value when no block reports thisSetting, so
						// the next loop can tell that the setting has ended.
						foreach (var block in blocks) {
							if (block.GetComponent<SetBlockOnTop_TimeLimit>().thisSetting) {
								settedBlock = block;
								break;
							}
						}
						// While settedBlock is still setting, both placement scripts are turned
						// off on all other blocks. Once its thisSetting is false, the loop reaches
						// it and turns them back on for every block, including any disabled
						// earlier in the same pass.
						if (settedBlock != null) {
							foreach(var otherBlock in blocks) {
								if(otherBlock != settedBlock) {
									otherBlock.GetComponent<SetBlockOnTop>().enabled = false;
									otherBlock.GetComponent<SetBlockOnTop_TimeLimit>().enabled = false;
								}
								else if(!settedBlock.GetComponent<SetBlockOnTop_TimeLimit>().thisSetting) {
									foreach(var block in blocks) {
										block.GetComponent<SetBlockOnTop>().enabled = true;
										block.GetComponent<SetBlockOnTop_TimeLimit>().enabled = true;
									}
									break;
								}
							}
						}
						// Toggle states are read every frame; SetControlButtons(false) switches
						// the toggles off, which clears these flags on the next frame.
						isPush = Push.GetComponent<Toggle>().isOn;
						isPull = Pull.GetComponent<Toggle>().isOn;
						isRotate = Rotate.GetComponent<Toggle>().isOn;
						// promPos is set only on press, so the rotate direction below depends on
						// where the drag started, not on the last frame.
						if (Input.GetMouseButtonDown(0)) {
							startPos = Input.mousePosition;
							promPos = Input.mousePosition;
						}

						if (Input.GetMouseButton(0)) {
							// RaycastAll returns every collider along the ray, so the loops below
							// act on all hits rather than just the nearest.
							Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
							RaycastHit[] hit = Physics.RaycastAll(ray, Mathf.Infinity);
							// With no tool active, a held click selects the first non-top block
							// hit: all highlight children are hidden, then the hit block's child
							// renderer is shown and the toggles are made usable. If no hit
							// matches, the selection is cleared unless the pointer is in the left
							// strip, x below width/8 and y between height/4 and 5/6 of height,
							// e.g. on 1600x900 x under 200 and y between 225 and 750. With no hits
							// nothing changes.
							if (!isPush && !isPull && !isRotate) {
								for (int i = 0; i < hit.Length; i++) {
									if (hit[i].transform.gameObject.tag == "Block" && !hit[i].transform.gameObject.GetComponent<SetBlockOnTop_TimeLimit>().isOnTop) {
										for (int j = 0; j < blocks.Length; j++) {
											blocks[j].gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = false;
										}
										hit[i].transform.gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = true;
										SetControlButtons(true);
										break;
									}
									else if (i == hit.Length - 1) {
										if (Input.mousePosition.x > 0 && Input.mousePosition.x < Screen.width / 8 && Input.mousePosition.y > Screen.height / 4 && Input.mousePosition.y < Screen.height / 6 * 5) {
											continue;
										}
										else {
											SetControlButtons(false);
											for (int j = 0; j < blocks.Length; j++) {
												blocks[j].gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = false;
											}
										}
									}
								}
							}
							// Push and pull move only hits whose highlight renderer is on, that is
							// the selected block, by 0.015 units along the ray each frame; at 60
							// frames per second that is 0.9 units a second.
							if (isPush) {
								for (int i = 0; i < hit.Length; i++) {
									if (hit[i].transform.gameObject.tag == "Block") {
										if (hit[i].transform.gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled) {
											hit[i].transform.position += ray.direction * pushSensivity;
										}
									}
								}
							}

							if (isPull) {
								for (int i = 0; i < hit.Length; i++) {
									if (hit[i].transform.gameObject.tag == "Block") {
										if (hit[i].transform.gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled) {
											hit[i].transform.position -= ray.direction * pushSensivity;
										}
									}
								}
							}

							// Rotation has a 0.1-pixel dead zone around the press point; past it
							// the block turns about its local z axis, in the direction given by
							// the sign of the axis.
							if (isRotate) {
								for (int i = 0; i < hit.Length; i++) {
									if (hit[i].transform.gameObject.tag == "Block") {
										if (hit[i].transform.gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled) {
											if (Input.mousePosition.x - promPos.x > 0.1f) {
												hit[i].transform.Rotate(new Vector3(0, 0, rotateSensivity), Time.deltaTime * rotateSensivity, Space.Self);
											}
											else if (Input.mousePosition.x - promPos.x < -0.1f) {
												hit[i].transform.Rotate(new Vector3(0, 0, -rotateSensivity), Time.deltaTime * rotateSensivity, Space.Self);
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Records the block chosen for manual placement as settedBlock and shows or hides the
	/// translate panel; it does nothing on the opponent's turn or after game over.
	/// </summary>
	public void BlockTranslate(GameObject block)
	{
		if(!AI && !isGameOver) {
			settedBlock = block;
			GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled = !GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled;
		}
	}

	/// <summary>
	/// Front, Back, Left and Right shift settedBlock 0.05 units along world z or x, so settedBlock
	/// must already be set by BlockTranslate or Update.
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
	/// LeftRotate and RightRotate rebuild the rotation from euler angles with only y shifted by 5
	/// degrees, which turns the block about the world y axis.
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
	/// Ends the player's move: the block is set at the slider's max minus 0.4 (e.g. max 3.0 gives y
	/// 2.6) and handed to physics, and the panel is toggled. waiting then blocks further input, the
	/// time limit is stopped and hidden, and Waiter starts the pause before the opponent's turn.
	/// </summary>
	public void Claim()
	{
		isSetting = false;
		settedBlock.transform.position = new Vector3(settedBlock.transform.position.x, GameObject.Find("Slider").GetComponent<SliderScript>().max - 0.4f, settedBlock.transform.position.z);
		GameObject.Find("BuildCenter").GetComponent<CameraMovement>().isTranslate = false;
		settedBlock.GetComponent<Rigidbody>().isKinematic = false;
		GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled = !GameObject.Find("BlockTranslate CANVAS").GetComponent<Canvas>().enabled;
		waiting = true;
		StopCoroutine(limiter);
		isTimeLimited = false;
		GameObject.Find("TimeLimiter").GetComponent<Text>().enabled = false;
		GameObject.Find("TimeLimiter").transform.GetChild(0).gameObject.GetComponent<Text>().enabled = false;
		GameObject.Find("TimeLimiter").transform.GetChild(1).gameObject.GetComponent<Text>().enabled = false;
		StartCoroutine(Waiter());
	}

	/// <summary>
	/// Plays the opponent's turn: it picks a block to pull, starts a camera motion for it, works
	/// out a free place on top, drops the block there and starts Waiter to hand the turn back.
	/// </summary>
	protected IEnumerator Thinking()
	{
		if(!isGameOver) {
			GameObject platform = GameObject.Find ("Platform (1)");
			float highestY = highestBlock.transform.position.y;
			// the highest block's z angle, -360 to 0, as GenerateBlocks gives it (-180, -270); at x = 90 a yaw is the same turn, so it counts here and the yaw given below is 0
			float highestZ = (Quaternion.Euler(-90, 0, 0) * highestBlock.transform.rotation).eulerAngles.z - 360f;
			GameObject RandBlock;
			int tries = 0;
			while(true) {
				int i = UnityEngine.Random.Range(0, blocks.Length);
				RandBlock = blocks[i];
				// Rows are counted from the platform in steps of 0.31 units, the same step the new
				// position below adds. Even rows test the candidate's z and odd rows its x, which
				// must lie between 249.5 and 250.5, and the block must not be in the top row. E.g.
				// a block 0.7 above the platform is row 2, which is even, so its z is tested.
				if((int)((RandBlock.transform.position.y - platform.transform.position.y) / 0.31f) % 2 == 0) {
					if(RandBlock.transform.position.z > 249.5f) {
						if(RandBlock.transform.position.z < 250.5f && !RandBlock.gameObject.GetComponent<SetBlockOnTop_TimeLimit>().isOnTop) {
							break;
						}
					}
				}
				else if(RandBlock.transform.position.x > 249.5f) {
					if(RandBlock.transform.position.x < 250.5f && !RandBlock.gameObject.GetComponent<SetBlockOnTop_TimeLimit>().isOnTop) {
						break;
					}   
				}  
				// After each run of blocks.Length failed draws the search yields a frame, so a
				// long search is spread over frames.
				if(++tries % blocks.Length == 0) yield return null;
			}
			// The float Random.Range can return its upper bound, so tool is 0 or 1 and rarely 2;
			// the two ranges below are disjoint, so exactly one camera motion starts.
			int tool = (int)UnityEngine.Random.Range (0f, 2f);

			if (tool >= 0 && tool < 1) {
				StartCoroutine (OperatingWithBlock (1, RandBlock));
			}
			if (tool >= 1 && tool <= 2) {
				StartCoroutine(OperatingWithBlock(2, RandBlock));
			}

			Vector3 position = Vector3.zero;
			Quaternion rot = Quaternion.identity;
			// highestRow gathers the top blocks within 0.25 below highestY into three slots;
			// iterator counts them and picks the case below.
			GameObject[] highestRow = new GameObject[3];
			int iterator = 0;
			for(int i = 0; i < blocks.Length; i++) {
				if(blocks[i].gameObject.GetComponent<SetBlockOnTop_TimeLimit>().isOnTop) {
					if(blocks[i].transform.position.y > highestY - 0.25f) {
						highestRow[iterator++] = blocks[i];
					}
				}
			}

			// One block in the top row: the new block takes the same orientation and its place
			// depends on where that block sits, with 249.69 and 250.31 as slot edges. E.g. a block
			// at z 250.5 sends the new one to a random z between 249.3 and 249.69, and a middle
			// block sends it to 249.3 or 250.7 by a coin flip, since the int Random.Range(0, 2)
			// gives 0 or 1.
			if(iterator == 1) {
				GameObject highestObj = null;
				for(int i = 0; i < 3; i++) {
					if(highestRow[i] != null) {
						highestObj = highestRow[i];
					}
				}
				if(highestZ > -300 && highestZ < -240) {
					rot = Quaternion.Euler (90, 0, -270);
					if(highestObj.transform.position.z > 250.31f) {
						position = new Vector3(250f, highestY + 0.31f, UnityEngine.Random.Range(249.3f, 249.69f));
					}
					else if(highestObj.transform.position.z < 249.69f) {
						position = new Vector3(250f, highestY + 0.31f, UnityEngine.Random.Range(250.31f, 250.7f));
					}
					else {
						int j = UnityEngine.Random.Range(0, 2);
						if(j < 1) {
							position = new Vector3(250f, highestY + 0.31f, 249.3f);
						}
						else {
							position = new Vector3(250f, highestY + 0.31f, 250.7f);
						}
					}
				}
				else {
					rot = Quaternion.Euler (90, 0, -180);
					if(highestObj.transform.position.x > 250.31f) {
						position = new Vector3(UnityEngine.Random.Range(249.3f, 249.69f), highestY + 0.31f, 250f);
					}
					else if(highestObj.transform.position.x < 249.69f) {
						position = new Vector3(UnityEngine.Random.Range(250.31f, 250.7f), highestY + 0.31f, 250f);
					}
					else {
						int j = UnityEngine.Random.Range(0, 2);
						if(j < 1) {
							position = new Vector3(249.3f, highestY + 0.31f, 250f);
						}
						else {
							position = new Vector3(250.7f, highestY + 0.31f, 250f);
						}
					}
				}
			}
			else if(iterator == 2) {
				// The first non-null slot is taken and cleared, so the second loop finds the other
				// block.
				GameObject highestObj1 = null, highestObj2 = null;
				for(int i = 0; i < 3; i++) {
					if(highestRow[i] != null) {
						highestObj1 = highestRow[i];
						highestRow[i] = null;
						break;
					}
				}
				for(int i = 0; i < 3; i++) {
					if(highestRow[i] != null) {
						highestObj2 = highestRow[i];
						break;
					}
				}
				// With two blocks the new one fills the slot left open: an end on each side leaves
				// the middle, e.g. z 250.5 and 249.5 give a z between 249.69 and 250.31, while an
				// end plus the middle gives the other end.
				if(highestZ > -300 && highestZ < -240) {
					rot = Quaternion.Euler (90, 0, -270);
					if(highestObj1.transform.position.z > 250.31f) {
						if(highestObj2.transform.position.z < 249.69f) {
							position = new Vector3(250f, highestY + 0.31f, UnityEngine.Random.Range(249.69f, 250.31f));
						}
						else if(highestObj2.transform.position.z > 249.69f) {
							position = new Vector3(250f, highestY + 0.31f, UnityEngine.Random.Range(249.3f, 249.69f));
						}
					}
					else if(highestObj1.transform.position.z < 249.69f) {
						if(highestObj2.transform.position.z > 250.31f) {
							position = new Vector3(250f, highestY + 0.31f, UnityEngine.Random.Range(249.69f, 250.31f));
						}
						else if(highestObj2.transform.position.z < 250.31f) {
							position = new Vector3(250f, highestY + 0.31f, UnityEngine.Random.Range(250.31f, 250.7f));
						}
					}
					else if(highestObj2.transform.position.z < 249.69f) {
						position = new Vector3(250f, highestY + 0.31f, 250.7f);
					}
					else if(highestObj2.transform.position.z > 250.31f) {
						position = new Vector3(250f, highestY + 0.31f, 249.3f);
					}
				}
				else {
					rot = Quaternion.Euler (90, 0, -180);
					if(highestObj1.transform.position.x > 250.31f) {
						if(highestObj2.transform.position.x < 249.69f) {
							position = new Vector3(UnityEngine.Random.Range(249.69f, 250.31f), highestY + 0.31f, 250f);
						}
						else if(highestObj2.transform.position.x > 249.69f) {
							position = new Vector3(UnityEngine.Random.Range(249.3f, 249.69f), highestY + 0.31f, 250f);
						}
					}
					else if(highestObj1.transform.position.x < 249.69f) {
						if(highestObj2.transform.position.x > 250.31f) {
							position = new Vector3(UnityEngine.Random.Range(249.69f, 250.31f), highestY + 0.31f, 250f);
						}
						else if(highestObj2.transform.position.x < 250.31f) {
							position = new Vector3(UnityEngine.Random.Range(250.31f, 250.7f), highestY + 0.31f, 250f);
						}
					}
					else if(highestObj2.transform.position.x < 249.69f) {
						position = new Vector3(250.7f, highestY + 0.31f, 250f);
					}
					else if(highestObj2.transform.position.x > 250.31f) {
						position = new Vector3(249.3f, highestY + 0.31f, 250f);
					}
				}
			}
			else {
				// With zero or three blocks a new row starts at highestY + 0.31, turned the other
				// way from the top row, e.g. a top row near -270 gives -180.
				position = new Vector3(UnityEngine.Random.Range(249.3f, 250.7f), highestY + 0.31f, UnityEngine.Random.Range(249.8f, 250.1f));
				if(highestZ > -300 && highestZ < -240) {
					rot = Quaternion.Euler (90, 0, -180);
				}
				else {
					rot = Quaternion.Euler (90, 0, -270);
				}
			}
			iterator = 0;

			// The block is moved in one step and released to physics, and one frame passes before
			// Waiter starts.
			RandBlock.transform.position = position;
			RandBlock.transform.rotation = rot;
			RandBlock.GetComponent<Rigidbody>().isKinematic = false;
			yield return null;
			StartCoroutine(Waiter());
		}
	}

	/// <summary>
	/// Turns the camera rig to a random angle level with the chosen block, then nudges the block
	/// along the ray through the screen centre, tool 1 away from the camera and tool 2 toward it,
	/// every 0.4 seconds while it is below highestBlock. The first nudge, 0.0000015 units, happens
	/// at once; Thinking lifts the block to highestY + 0.31 in the same frame, so the loop normally
	/// ends at its next check.
	/// </summary>
	protected IEnumerator OperatingWithBlock(int tool, GameObject RandBlock) {
		if (tool == 1) {
			float xAngle = UnityEngine.Random.Range (-20f, 20f);
			float yAngle = UnityEngine.Random.Range (-110f, -70f);
			GameObject.Find ("BuildCenter").transform.rotation = Quaternion.Euler (xAngle, yAngle, 0);
			GameObject.Find ("BuildCenter").transform.position = new Vector3(GameObject.Find("BuildCenter").transform.position.x, RandBlock.transform.position.y, GameObject.Find("BuildCenter").transform.position.z);
			Ray ray = Camera.main.ScreenPointToRay (new Vector3 (Screen.width / 2, Screen.height / 2, 1));
			while(RandBlock.transform.position.y < highestBlock.transform.position.y) {
				RandBlock.transform.position += ray.direction * pushSensivity / 10000;
				yield return new WaitForSeconds (0.4f);
			}
		}
		if (tool == 2) {
			float xAngle = UnityEngine.Random.Range (-20f, 20f);
			float yAngle = UnityEngine.Random.Range (-110f, -70f);
			GameObject.Find ("BuildCenter").transform.rotation = Quaternion.Euler (xAngle, yAngle, 0);
			GameObject.Find ("BuildCenter").transform.position = new Vector3(GameObject.Find("BuildCenter").transform.position.x, RandBlock.transform.position.y, GameObject.Find("BuildCenter").transform.position.z);
			Ray ray = Camera.main.ScreenPointToRay (new Vector3 (Screen.width / 2, Screen.height / 2, 1));
			while(RandBlock.transform.position.y < highestBlock.transform.position.y) {
				RandBlock.transform.position -= ray.direction * pushSensivity / 10000;
				yield return new WaitForSeconds (0.4f);
			}
		}
	}

	/// <summary>
	/// Pause between turns: clears the selection and toggles, shows a localized countdown and, on
	/// the opponent's turn, the skip button, then passes the turn once the count ends.
	/// </summary>
	protected IEnumerator Waiter() {
		SetControlButtons(false);
		for(int i = 0; i < blocks.Length; i++) {
			blocks[i].gameObject.transform.GetChild(0).gameObject.GetComponent<MeshRenderer>().enabled = false;
		}
		if(gameObject.GetComponent<GlobalDataSaving>().ShowLang() == "Eng") {
			GameObject.Find("Waiter").GetComponent<Text>().text = "The turn changes in";
			GameObject.Find("Waiter").transform.GetChild(1).gameObject.GetComponent<Text>().text = "seconds";
		}
		else if(gameObject.GetComponent<GlobalDataSaving>().ShowLang() == "Rus") {
			GameObject.Find("Waiter").GetComponent<Text>().text = "Ход сменится через";
			GameObject.Find("Waiter").transform.GetChild(1).gameObject.GetComponent<Text>().text = "секунд";
		}
		GameObject.Find("Waiter").GetComponent<Text>().enabled = true;
		GameObject.Find("Waiter").transform.GetChild(0).gameObject.GetComponent<Text>().enabled = true;
		GameObject.Find("Waiter").transform.GetChild(1).gameObject.GetComponent<Text>().enabled = true;

		if(AI) {
			GameObject.Find("SkipPause").GetComponent<Image>().enabled = true;
			GameObject.Find("SkipPause").transform.GetChild(0).gameObject.GetComponent<Text>().enabled = true;
		}

		// Unless a rescan is pending, highestBlock is updated to the highest block now standing,
		// counting the one just placed.
		if(!generated) {
			for(int i = 0; i < blocks.Length; i++) {
				if(blocks[i].transform.position.y > highestBlock.transform.position.y) {
					highestBlock = blocks[i];
				}
			}
		}
		// Counts from 10 down to 0, showing each value for a second, about eleven seconds in all;
		// Skip ends the count at the next check.
		int timer = 10;
		while(timer >= 0) {
			if(isSkipped) {break;}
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
		// After the player's move, turn is counted, coins show turn times 20 and the opponent
		// starts thinking. After the opponent's move, clearing waiting lets Update take input
		// again, and a new time limit starts.
		if(!AI) {
			turn++;
			GameObject.Find("Coins").GetComponent<Text>().text = (turn * blockPrice).ToString();
			AI = true;
			if(gameObject.GetComponent<GlobalDataSaving>().ShowLang() == "Eng") {
				GameObject.Find("Turn").GetComponent<Text>().text = "Hey! It's your opponent's turn now!";
			}
			else {
				GameObject.Find("Turn").GetComponent<Text>().text = "Эй! Сейчас ход твоего оппонента!";
			}
			StartCoroutine(Thinking());
		}
		else {
			AI = false;
			waiting = false;
			if(gameObject.GetComponent<GlobalDataSaving>().ShowLang() == "Eng") {
				GameObject.Find("Turn").GetComponent<Text>().text = "Look! It's like your turn now!";
			}
			else {
				GameObject.Find("Turn").GetComponent<Text>().text = "Смотри! Кажется, сейчас твой ход!";
			}
			isTimeLimited = true;
			StartCoroutine(limiter = TimeLimiter());
		}
	}

	/// <summary>
	/// Gives the player 15 seconds to Claim: it shows a localized warning and counts from 15 down
	/// while isTimeLimited holds. If time runs out the loop leaves with timer at -1, about sixteen
	/// seconds after it started, so the timer check passes and the game is lost; Claim clears
	/// isTimeLimited and stops this coroutine, and game over stops it as well.
	/// </summary>
	IEnumerator TimeLimiter() {
		if(GameObject.Find("Game Controller").GetComponent<TotalBlockCommander_TimeLimit>()) {
			if(GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().ShowLang() == "Eng") {
				GameObject.Find("TimeLimiter").GetComponent<Text>().text = "Warning!";
				GameObject.Find("TimeLimiter").transform.GetChild(1).gameObject.GetComponent<Text>().text = "seconds left for your lose!";
			}
			else if(GameObject.Find("Game Controller").GetComponent<GlobalDataSaving>().ShowLang() == "Rus") {
				GameObject.Find("TimeLimiter").GetComponent<Text>().text = "Внимание!";
				GameObject.Find("TimeLimiter").transform.GetChild(1).gameObject.GetComponent<Text>().text = "секунд осталось до проигрыша!";
			}
			GameObject.Find("TimeLimiter").GetComponent<Text>().enabled = true;
			GameObject.Find("TimeLimiter").transform.GetChild(0).gameObject.GetComponent<Text>().enabled = true;
			GameObject.Find("TimeLimiter").transform.GetChild(1).gameObject.GetComponent<Text>().enabled = true;
			int timer = 15;
			while(timer >= 0 && isTimeLimited) {
				GameObject.Find("TimeLimiter").transform.GetChild(0).gameObject.GetComponent<Text>().text = timer.ToString();
				yield return new WaitForSeconds(1f);
				timer--;
			}
			if(isTimeLimited) {
				if(timer <= 0) {
					GameObject.Find("SkipPause").GetComponent<Image>().enabled = false;
					GameObject.Find("SkipPause").transform.GetChild(0).gameObject.GetComponent<Text>().enabled = false;
					isSkipped = false;
					GameObject.Find("Waiter").GetComponent<Text>().enabled = false;
					GameObject.Find("Waiter").transform.GetChild(0).gameObject.GetComponent<Text>().enabled = false;
					GameObject.Find("Waiter").transform.GetChild(1).gameObject.GetComponent<Text>().enabled = false;
					GameObject.Find("TimeLimiter").GetComponent<Text>().enabled = false;
					GameObject.Find("TimeLimiter").transform.GetChild(0).gameObject.GetComponent<Text>().enabled = false;
					GameObject.Find("TimeLimiter").transform.GetChild(1).gameObject.GetComponent<Text>().enabled = false;
					Camera.main.GetComponent<WinOrLose>().GameOver(false);
				}
			}
		}
	}

	/// <summary>
	/// Enables or disables the three tool toggles; disabling also switches them off, so no tool
	/// stays active between turns.
	/// </summary>
	private void SetControlButtons(bool state) {
		if(state) {
			Push.GetComponent<Toggle>().interactable = true;
			Pull.GetComponent<Toggle>().interactable = true;
			Rotate.GetComponent<Toggle>().interactable = true;
		} else {
			Push.GetComponent<Toggle>().interactable = false;
			Pull.GetComponent<Toggle>().interactable = false;
			Rotate.GetComponent<Toggle>().interactable = false;
			Push.GetComponent<Toggle>().isOn = false;
			Pull.GetComponent<Toggle>().isOn = false;
			Rotate.GetComponent<Toggle>().isOn = false;
		}
	}

	/// <summary>
	/// Waiter reads this flag, ends its countdown at the next check and clears it.
	/// </summary>
	public void Skip() {
		isSkipped = true;
	}

	/// <summary>
	/// Puts the shared and per-instance state back to a new game as Awake does, and also clears max
	/// and highestBlock; the tool toggles and any running coroutines are left as they are.
	/// </summary>
	public void ResetParameters() {
		max = 0;
		turn = 0;
		isPush = false;
		isPull = false;
		isRotate = false;
		generated = false;
		isSetLang = false;
		isSetting = false;
		isTimeLimited = true;
		highestBlock = null;
		AI = false;
		waiting = false;
		isGameOver = false;
		isSkipped = false;
		isSetLang = false;
		GameObject.Find ("BuildCenter").GetComponent<CameraMovement> ().gameOver = false;
		GameObject.Find ("BuildCenter").GetComponent<CameraMovement> ().isSlider = false;
		GameObject.Find ("BuildCenter").GetComponent<CameraMovement> ().isTranslate = false;
		settedBlock = null;
		blocks = null;
	}
}
