/*
 * Drives a player that runs along a zigzag path of cubes, switching between the -X and -Z axes on
 * each click or Space press while a GameManager holds the score and game-over state. Update sets
 * the velocity every frame and ends the game when nothing lies below or the player drops under
 * -0.5. It also schedules GenerateNextCube whenever the newest piece is within 25 units. Every
 * tenth point cycles the wall colors and speeds the player up, and every fifth pulses an animator
 * flag. Trigger and collision callbacks handle pickups, walls and crowd sounds.
 */
using UnityEngine;

public class ZigZagMovement : MonoBehaviour {

	private Rigidbody rb;
	private bool firstTap = false;
	/// <summary>
	/// Start zeroes these velocities, so the player stays still until the first tap.
	/// </summary>
	private int velX = -25, velZ = -25;
	private bool isXAxisNow = true;
	/// <summary>
	/// This is negative so movement runs toward -X or -Z, and each tenth point lowers it by 2, e.g.
	/// -15 to -17.
	/// </summary>
	private int constantVel = -15;
	/// <summary>
	/// This is where the next piece goes; each step moves it 5 units, so a Z step from (-10, -40)
	/// puts a cube at (-10, -4.25, -45).
	/// </summary>
	private float XOffset = -10, ZOffset = -40, Y = -4.25f;

	private int CurrentOtherWall = 0;

	public GameManager gm;

	private bool Lock = false;

	private bool changeColor = false;
	private float colorLerpT = 1f;
	private float speedLerp = 0.4f;
	public Material bigWallMat, smallWallMat;
	public AnimationClip GameOverScoreClip;
	private Color blue, red, white, green, purple, yellow;

	public AudioSource music, crowdCheer;

	/// <summary>
	/// ChangeColor cycles this from 1 to 6 and then back to 0; 0 has no case in Update, so the
	/// walls keep the blue and yellow that 6 set.
	/// </summary>
	private int colNow = 0;


	// For generating cubes endlessly.
	private int distanceToMake = 25;
	/// <summary>
	/// Direction of the last generated piece: 0 along X, 1 along Z, 2 a big chunk.
	/// </summary>
	private int prevDir = 1;

	public Animator santaAnim, unityChanAnim;

	public GameObject lastCube, primitiveCube, bigChunk, DropChunk;
	private GameObject prevCube;
	private bool dropChunk = false;

	void Start () {
		gm = GameObject.Find ("GameManager").GetComponent<GameManager>();

		// PrevCube initialized.
		prevCube = lastCube;
		prevDir = 1;
		velX = velZ = 0;

		if(GoogleAnalytics.instance)
		{
			GoogleAnalytics.instance.LogScreen("Mannequin Scene");
		}

		// Color data.
		blue = new Color32 (0, 255, 255, 1);
		red = new Color32 (255, 64, 64, 1);
		green = new Color32 (109, 255, 90, 1);
		white = new Color32 (163, 163, 163, 1);
		purple = new Color32 (165, 127, 255, 1);
		yellow = new Color32 (255, 195, 0, 1);

		// Set default color.
		bigWallMat.color = blue;
		smallWallMat.color = yellow;
		colNow = 0;

		rb = gameObject.GetComponent<Rigidbody>();
	}

	void Update () {
		if (!gm.gameOver) {
			// Horizontal and Vertical movement of character.
			rb.velocity = new Vector3 (velX, 0, velZ);

			// Set Gameover.
			if (!Physics.Raycast (transform.position, -Vector3.up)) {
				// With no ground below, the player is pushed downward and its collider is turned
				// off so it falls through, and the game-over flag stops this block from running
				// again.
				rb.velocity = new Vector3 (-2, -10, -2);
				gameObject.GetComponent<SphereCollider> ().enabled = false;
				gm.gameOver = true;
				gm.GAMEOVER ();
			}

			// Generate next cube when:
			if (Vector3.Distance (transform.position, lastCube.transform.position) < distanceToMake) {
				// Pieces keep being scheduled for as long as the player stays within 25 units of
				// the newest one.
				Invoke ("GenerateNextCube", 0.0f);
			}

			// Switch direction of character when tap.
			if (Input.GetMouseButtonDown (0) || Input.GetKeyDown (KeyCode.Space)) {
				gm.ScoreUp ();
				// Change color every 10 taps
				if (gm.score % 10 == 0) {
					// The score is read after ScoreUp, so on the 10th, 20th and later taps this
					// flag is set and the color block below consumes it in this same frame.
					changeColor = true;
					ChangeColor ();
					constantVel -= 2;
				}

				// Unity chan animation.
				if (gm.score % 5 == 0) {
					unityChanAnim.SetBool ("Next", true);
					Invoke ("SetBoolFalse", 0.1f);
				}

				// The first tap sets only velZ; the toggle below then flips isXAxisNow from true
				// to false, which sets velZ again and clears velX, so the run starts along -Z.
				if (firstTap == false) {
					velZ = constantVel;
					gm.FirstTap ();
					firstTap = true;
				}

				isXAxisNow = !isXAxisNow;
				if (isXAxisNow) {
					transform.GetChild (0).rotation = Quaternion.AngleAxis (-90, Vector3.up);
					velX = constantVel;
					velZ = 0;
				} else {
					transform.GetChild (0).rotation = Quaternion.AngleAxis (90, Vector3.up);
					transform.GetChild (0).Rotate (0, 90, 0);
					velZ = constantVel;
					velX = 0;
				}
			} else {
				Lock = false;
			}
			// Colors are applied once per flagged tap, because changeColor is cleared right after;
			// colorLerpT only gates the block and is reset to 1 otherwise.
			if (changeColor && colorLerpT > 0) {
				colorLerpT -= Time.timeScale * speedLerp;
				if (colNow == 1) {
					bigWallMat.color = yellow;
					smallWallMat.color = blue;
				}
				if (colNow == 2) {
					bigWallMat.color = white;
					smallWallMat.color = green;
				}
				if (colNow == 3) {
					bigWallMat.color = purple;
					smallWallMat.color = blue;
				}
				if (colNow == 4) {
					bigWallMat.color = red;
					smallWallMat.color = green;
				}
				if (colNow == 5) {
					bigWallMat.color = green;
					smallWallMat.color = white;
				}
				if (colNow == 6) {
					bigWallMat.color = blue;
					smallWallMat.color = yellow;
				}
				changeColor = false;
			} else {
				colorLerpT = 1f;
			}
		}
		// This check sits outside the game-over block, and the gameOver guard lets it call
		// GAMEOVER at most once.
		if (gameObject.transform.position.y < -0.5f && gm.gameOver == false) {
			gm.gameOver = true;
			gm.GAMEOVER ();
		}
		if (Input.GetKeyDown (KeyCode.Return)) {
			// Return reloads scene 0 at any time, including after game over.
			Application.LoadLevel (0);
		}
	}


	void SetBoolFalse(){
		unityChanAnim.SetBool ("Next", false);
	}
	void ChangeColor(){
		music.Play ();
		colNow++;
		if (colNow == 7) {
			colNow = 0;
		}
	}

	void OnCollisionEnter(Collision other){
		if (other.gameObject.tag == "wall" && !gm.gameOver) {
			gm.gameOver = true;
			gm.GAMEOVER ();
			santaAnim.SetBool ("hit", true);
		}
		if (other.gameObject.tag == "crowd") {
			crowdCheer.Play ();
		}
	}

	void OnTriggerEnter(Collider other){
		 //Collect Coins
		if (other.tag == "diamond") {
			gm.PlayCoin ();
			other.gameObject.SetActive (false);
			// The parent's second child is shown in place of the diamond.
			other.gameObject.transform.parent.GetChild (1).gameObject.SetActive (true);
			gm.DiamondUp ();
		}

		// Get Powerup.
		if (other.tag == "gift") {
			// Cancels the pending pitch reset, so only the latest one stays scheduled.
			CancelInvoke ("ResetGiftPitch");
			gm.PlayGift ();
			// Pickups less than a second apart each add 0.1, e.g. 1 rises to 1.3 after three,
			// until ResetGiftPitch restores 1.
			gm.giftPitch += 0.1f;
			Invoke ("ResetGiftPitch", 1f);
			other.transform.GetChild (0).gameObject.SetActive (true);
			other.transform.GetChild (1).gameObject.SetActive (false);
			other.transform.GetChild (2).gameObject.SetActive (false);

		}
		if (other.tag == "drop") {
			CancelInvoke ("ResetGiftPitch");
			gm.PlayGift ();
			gm.giftPitch += 0.1f;
			Invoke ("ResetGiftPitch", 1f);
			other.transform.GetChild (0).gameObject.SetActive (false);
			other.transform.GetChild (1).gameObject.SetActive (true);
			other.transform.GetChild (2).gameObject.SetActive (true);
			// Same pitch handling as a gift, but the child visibility is reversed and GiftUp is
			// counted.
			gm.GiftUp ();
		}
	}

	void ResetGiftPitch(){
		gm.giftPitch = 1f;
	}

	// Cube generation functions.
	void GenerateNextCube(){
		// The integer Range excludes its upper bound, so this is 0 (step along X) or 1 (step along
		// Z).
		int RandomNumber = Random.Range (0, 2);

		GameObject CubeGene;
		// On a nonzero multiple of 20, a chunk is placed 20 units further along -Z, alternating
		// between bigChunk and DropChunk; prevDir 2 keeps the very next call from placing another.
		if (gm.score%20 == 0 && gm.score != 0 && prevDir != 2) {
			ZOffset -= 20f;
			if (!dropChunk) {
				CubeGene = Instantiate (bigChunk, new Vector3 (XOffset, Y, ZOffset), Quaternion.identity) as GameObject;
			} else {
				CubeGene = Instantiate (DropChunk, new Vector3 (XOffset, Y, ZOffset), Quaternion.identity) as GameObject;
			}
			dropChunk = !dropChunk;
			prevDir = 2;
		} else if (prevDir != 2) {
			if (RandomNumber == 0) {
				XOffset -= 5f;
				// On a turn from Z to X, the previous cube is replaced by a fresh one at the same
				// x and z with identity rotation, forming the corner.
				if (prevDir == 1) {
					prevDir = 0;
					CubeGene = Instantiate (primitiveCube, new Vector3 (XOffset, Y, ZOffset), Quaternion.Euler(0, 90, 0)) as GameObject;
					Instantiate (primitiveCube, new Vector3 (prevCube.transform.position.x, Y, prevCube.transform.position.z), Quaternion.identity);
					Destroy (prevCube);
				} else {
					CubeGene = Instantiate (primitiveCube, new Vector3 (XOffset, Y, ZOffset), Quaternion.Euler(0, 90, 0)) as GameObject;
				}
			} else {
				ZOffset -= 5f;
				if (prevDir == 0) {
					prevDir = 1;
					CubeGene = Instantiate (primitiveCube, new Vector3 (XOffset, Y, ZOffset), Quaternion.identity) as GameObject;
					Instantiate (primitiveCube, new Vector3 (prevCube.transform.position.x, Y, prevCube.transform.position.z), Quaternion.Euler(0, 180, 0));
					Destroy (prevCube);
				} else {
					CubeGene = Instantiate (primitiveCube, new Vector3 (XOffset, Y, ZOffset), Quaternion.identity) as GameObject;
				}
			}
		} else {
			// After a chunk, one cube is placed 10 units along -X and 20 units along -Z, and the
			// path resumes along Z.
			XOffset -= 10f;
			ZOffset -= 20f;
			CubeGene = Instantiate (primitiveCube, new Vector3(XOffset, Y, ZOffset), Quaternion.identity) as GameObject;
			prevDir = 1;
		}

		// For gift generation.
		if (prevDir != 2) {
			// Chunks get no extras; any other piece has a one-in-six chance of showing its gift
			// child.
			if (Random.Range (0, 6) == 1) {
				CubeGene.transform.GetChild (0).GetChild (0).gameObject.SetActive (true);
			}
			// Values 1 and 2 each show one of two crowd children, so about half the cubes get a
			// crowd.
			int crowdPart = Random.Range (0, 4);
			if (crowdPart == 1) {
				CubeGene.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
			} else if (crowdPart == 2) {
				CubeGene.transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
			}
		}
		// The new piece becomes both the distance reference in Update and the corner candidate for
		// the next turn.
		lastCube = CubeGene;
		prevCube = lastCube;
	}
}
