using UnityEngine;
using System.Collections;

namespace RoadCrossing
{


	/// <summary>
	/// Drives one run: lane spawning ahead of the camera, the advancing death line, scoring and
	/// level-ups, pause, respawn and timed powerups. Most of its methods are reached through
	/// SendMessage by name.
	/// </summary>
	public class RCGGameController : MonoBehaviour {
		
		// Player 
		public RCGPlayer MyPlayer; // reference To RCGPlayer
		public GameObject TutoSection;
		public GameObject StartSection;
		public Transform MoveLimits;
		public Transform currentPlayer;
		public Transform ResetPoint;
		private Transform initResetPoint;
		public Transform TutoPoint;
		public Transform ResetPointDeath;
		public Transform ParentLane;
		public Transform livesText;
		public Transform respawnObject;
		private Vector3 playerColliderSize;
		public int DifficultyRate = 15;
		private static Vector3 targetPosition;
		

		
		// Camera
		public Transform cameraObject;
		public Transform moveButtonsObject;
		public bool swipeControls = false;
		public int lives = 1;
		public float respawnTime = 1.2f;
		internal Vector3 swipeStart;
		internal Vector3 swipeEnd;
		public float swipeDistance = 10f;
		public float swipeTimeout = 1f;
		internal float swipeTimeoutCount = 0f;
		
		// Powerups
		public Types.Powerup[] powerups;



		// Lanes
		public Types.Lane[] lanes; // the types of lanes in the game
		internal Types.Lane[] lanesList; // list of all lanes used when spawning
		public bool dropInSequence = true; // if true places drops in Sequence, instead of randomly
		internal int currentDrop = -1; // current drop to spawn if using sequence
		public int objectDropOffset = 4; // the object drop z-axis spawn offset
		public int precreateLanes = 20; // lanes to precreate
		public float nextLanePosition = 1f; // where the next lane will be placed at




		// Spawnable Types
		public Types.ObjectDrop[] objectDrops; // the types of objects that can be dropped
		internal Transform[] objectDropList; // list of all ObjectDrops used when spawning

		
		// Display Text
		public int score = 0;
		public Transform scoreText;
		internal int highScore = 0;
		internal int scoreMultiplier = 1;
		internal int increaseCount = 0;
		
		// Game Speed
		public float gameSpeed = 1f; // initial speed of the game
		public int levelUpEveryCoins = 5;
		
		// Death Line
		
		
		// Canvas
		public Transform deathLineObject; // gameObject with death line attached
		internal float deathLineTargetPosX;
		public Transform gameCanvas;
		public Transform pauseCanvas;
		public Transform gameOverCanvas;
		internal bool isGameOver = false;
		public float deathLineSpeed = 1f;
		public float deathLineSpeedIncrease = 1f;
		public float deathLineSpeedMax = 1.5f;
		
		// Sounds
		public string soundSourceTag = "GameController"; // audio source with this tag will play the sounds
		public AudioClip soundLevelUp;
		public AudioClip soundGameOver;
		
		// Pause
		public string mainMenuLevelName = "MainMenu";
		internal bool isPaused = false;
		
		// General
		internal int index; // a general purpose index

		public GameObject TapHand, SwipeLeftHand, SwipeRightHand;
		public bool CanRun;
		private int currentHandValue;


		
		public string confirmButton = "Submit";
		public string pauseButton = "Cancel";
		
		
		
		


		public void InitGame() {
			// deactivate the gameOver canvas
			if (gameOverCanvas) {
				gameOverCanvas.gameObject.SetActive(false);
			}
			

			// Runs only on the very first launch. The key is written at once, so the tutorial
			// never shows again. The inspector reset point is saved in initResetPoint and later
			// runs put it back.
			if (!PlayerPrefs.HasKey("Tutorial")) {
				PlayerPrefs.SetInt("Tutorial" , 1);
				initResetPoint = ResetPoint;
				ResetPoint = TutoPoint;
				StartSection.gameObject.SetActive(false);
				TutoSection.gameObject.SetActive(true);
				// During the tutorial the death line starts 4 units further back along x, which
				// gives extra room.
				deathLineObject.position = ResetPointDeath.position + new Vector3(-4  , 0f , 0f);

			}
			else 
			{
				if(initResetPoint) ResetPoint = initResetPoint;
				StartSection.gameObject.SetActive(true);
				TutoSection.gameObject.SetActive(false);
				deathLineObject.position = ResetPointDeath.position;

			}

			ResetLaneChance();
			MoveLimits.transform.position = Vector3.zero;

			// set the currentPlayer active and place it at the reset point
			currentPlayer.parent = transform; // make currentPlayer a child of GameController's
			// The controller itself is moved to the reset point, and the player is zeroed locally
			// so it lands exactly there.
			transform.position = ResetPoint.position;
			currentPlayer.transform.localPosition = Vector3.zero;
			currentPlayer.gameObject.SetActive(true);
			// The size is read on the first run only, so later runs don't halve it again.
			if (playerColliderSize == Vector3.zero) playerColliderSize = currentPlayer.GetComponent<BoxCollider>().size;
			Vector3 tempCollider = playerColliderSize;
			// Halves the player's collider footprint in x and z and keeps its height.
			currentPlayer.GetComponent<BoxCollider>().size = new Vector3(tempCollider.x  * 0.5f , tempCollider.y , tempCollider.z * 0.5f );

			// cache a references for this player gameObjects' RCGPlayer script
			MyPlayer = currentPlayer.GetComponent<RCGPlayer>();
			// moveLimits must be set before InitPlayer runs.
			MyPlayer.moveLimits = MoveLimits;
			// initialize this players settings
			MyPlayer.InitPlayer();
		
			
			// clean all lanes
			foreach (Transform ParentLaneChild in ParentLane) {
				// Destroy takes effect at the end of the frame, so destroying children while
				// iterating ParentLane is fine.
				Destroy(ParentLaneChild.gameObject);
			}
			
			// initialize drop list
			CalculateItemsDrop();
			
			// The first lane starts at x = 1. Lanes then stack along +x.
			nextLanePosition = 1f;
			CalculateLines ();
			
			// init player
			SetPlayer();
			
			// init cameraObject
			if (cameraObject == null) {
				cameraObject = GameObject.FindGameObjectWithTag("MainCamera").transform;
			}
			
			// create buffer of lanes
			CreateLane(precreateLanes);
			// On the first run the inspector duration becomes durationMax, and the live duration is
			// zeroed on every run, so no powerup counts as active at start.
			for (index = 0; index < powerups.Length; index++) {
				if (powerups[index].durationMax == 0) powerups[index].durationMax = powerups[index].duration;
				powerups[index].duration = 0;
			}
			
			// if Swipe controls are enabled, remember to deactivate moveButtons!
			if (swipeControls) {
				if (moveButtonsObject) {
					moveButtonsObject.gameObject.SetActive(false);
				}
			}
			
			// get the death line object's position
			if (deathLineObject) {
				// Read after the line was positioned above, so the target starts where the line
				// already is.
				deathLineTargetPosX = deathLineObject.position.x;
			}

			// Snaps the camera to the player so Update's easing does not sweep in from an old
			// position. Camera y is always kept at 0.
			cameraObject.position = new Vector3( currentPlayer.position.x , 0 , currentPlayer.position.z );

			isGameOver = false;

		}
		
		
		
		void Update () {
			// move the camera towards the player, or to the spawn position
			if (cameraObject) {
				if (currentPlayer && currentPlayer.gameObject.activeSelf) { // move towards the player if he's active
					cameraObject.position = new Vector3(Mathf.Lerp(cameraObject.position.x, currentPlayer.position.x, Time.deltaTime * 3f), 0f, Mathf.Lerp(cameraObject.position.z, currentPlayer.position.z, Time.deltaTime * 3f)); // move cam
				} else if (respawnObject && respawnObject.gameObject.activeSelf) { // otherwise move towards respawn position
					cameraObject.position = new Vector3(Mathf.Lerp(cameraObject.position.x, respawnObject.position.x, Time.deltaTime * 3f), 0f, Mathf.Lerp(cameraObject.position.z, respawnObject.position.z, Time.deltaTime * 3f)); // move cam
				}
			}


			// While CanRun is false the camera still follows, but input, lane spawning and the
			// death line all stop.
			if (!CanRun)
				return;
			// check for gameOver, restart and mainmenu buttons!
			// check for pause button!
			if (isGameOver) {
				if (Input.GetButtonDown(confirmButton)) {
					Restart();
				}
				if (Input.GetButtonDown(pauseButton)) {
					MainMenu();
				}
			} else {
				if (Input.GetButtonDown(pauseButton)) {
					if (isPaused) {
						Unpause();
					} else {
						Pause();
					}
				}
			}

			
			// check if the game should create another lane
			if (nextLanePosition - cameraObject.localPosition.x < precreateLanes) {
				CreateLane(1);
			}
			
			// move the death line and make sure it doesn't pass the player
			if (cameraObject && deathLineObject) {

				
				// if the deathline position is less than the cameraObject's, update his position
				if (cameraObject.localPosition.x > deathLineTargetPosX) {
					// The target never lags behind the camera. If the camera gets past it, the
					// target jumps to the camera's x and the line then eases up toward it.
					deathLineTargetPosX = cameraObject.position.x;
				}
				
				// update the deathline target position itself
				if (!isGameOver) deathLineTargetPosX += (deathLineSpeed * Time.deltaTime);
				
				// update the death line local position to move towards the target position 
				Vector3 deathLineTargetLocalPosition = new Vector3(deathLineTargetPosX, deathLineObject.position.y, deathLineObject.position.z);
				// The line eases toward its target at a factor of deltaTime * 0.5, so it always
				// trails the target.
				deathLineObject.position = Vector3.Lerp(deathLineObject.position, deathLineTargetLocalPosition, Time.deltaTime * 0.5f);
				
				
			}
			
			
		}
		
		
		/// <summary>
		/// lanesList holds each lane repeated by its weight, so a uniform index gives a weighted
		/// pick. Random.Range(int, int) excludes the maximum. lanesList must not be empty.
		/// </summary>
		void CreateLane(int laneCount)
		{
			while(laneCount > 0) {
				laneCount--;
					int currentLane = Mathf.FloorToInt(Random.Range(0, lanesList.Length));
					Transform tempObj = Instantiate(lanesList[currentLane].laneObject, new Vector3(nextLanePosition, 0f, 0f), Quaternion.identity) as Transform;
					
					
					// roll to place an item
					float randomValue = Random.value;
					// itemChance is a probability from 0 to 1, compared against Random.value.
					if (randomValue < lanesList[currentLane].itemChance) { // the lane's item placement chance
						// create a random objectDrop
						
						// calculate the item drop to use
						if (dropInSequence) {
							// currentDrop starts at -1, so the sequence begins at index 0 and
							// wraps after the last entry.
							if (currentDrop < objectDropList.Length - 1) {
								currentDrop++;
							} else {
								currentDrop = 0;
							}
						} else {
							currentDrop = Mathf.FloorToInt(Random.Range(0, objectDropList.Length));
						}
						
						// place the drop, and set it to a random position in the lane
						Transform tempDrop = Instantiate(objectDropList[currentDrop]);
						Vector3 tempDropPosition = tempObj.position;
						// objectDropOffset is an int, so the integer Range applies and its maximum
						// is excluded. With 4 the z offset is -4 to 3.
						tempDropPosition.z += Mathf.Round(Random.Range(-objectDropOffset, objectDropOffset));
						tempDrop.position = tempDropPosition;
						// Drops go under ParentLane, so InitGame's cleanup removes them along with
						// the lanes.
						tempDrop.parent = ParentLane; // parent the object above to the lane 
					}
					
					
					// update the nextLanePosition to create more lanes later
					nextLanePosition += lanesList[currentLane].laneWidth;
					
					// parent the tempObj to the parentLane object
					tempObj.parent = ParentLane;
					

			}





		}
		
		
		/// <summary>
		/// Score is scaled by the multiplier, but level progress counts the raw value. Example:
		/// multiplier 2 and five single coins give score +10 and one level-up. At most one level-up
		/// happens per call, and any surplus carries over.
		/// </summary>
		void ChangeScore(int changeValue) {
			score += changeValue * scoreMultiplier;
			if (scoreText) {
				scoreText.GetComponent<UnityEngine.UI.Text>().text= score.ToString();
			}
			increaseCount += changeValue;
			
			if (increaseCount >= levelUpEveryCoins) {
				increaseCount -= levelUpEveryCoins;
				LevelUp();
			}
		}
		
		
		void SetScoreMultiplier(float setValue) {
			scoreMultiplier = (int)setValue;
		}
		
		
		void LevelUp() {
			// The speed rises only if the result stays strictly under the max. With the defaults,
			// 1 + 1 = 2 is not below 1.5, so it never rises.
			if (deathLineSpeed + deathLineSpeedIncrease < deathLineSpeedMax) {
				deathLineSpeed += deathLineSpeedIncrease;
			}
			
			// Plays only when the audio setting reads 1 and an object with soundSourceTag exists.
			if (soundSourceTag != string.Empty && soundLevelUp && Singleton<ConstantMessages>.Instance.GetAud() == 1) GameObject.FindGameObjectWithTag(soundSourceTag).GetComponent<AudioSource>().PlayOneShot(soundLevelUp);
				
		}
		
		
		
		void Pause() {
			isPaused = true;
			// A timeScale of 0 freezes all deltaTime movement. Update still runs, so the pause
			// button can unpause.
			Time.timeScale = 0f;
			// activate/deactivate the pause and game canvases
			if (pauseCanvas) pauseCanvas.gameObject.SetActive(true);
			if (gameCanvas) gameCanvas.gameObject.SetActive(false);
		}
		
		
		void Unpause() {
			isPaused = false;
			// Restores gameSpeed rather than 1, so a slow-motion powerup survives a pause.
			Time.timeScale = gameSpeed;
			// activate/deactivate the pause and game canvases
			if (pauseCanvas) pauseCanvas.gameObject.SetActive(false);
			if (gameCanvas) gameCanvas.gameObject.SetActive(true);
		}
		
		
		/// <summary>
		/// Only acts if GameManager allows continuing. The respawn object is moved onto the player
		/// and the player is then placed back at that spot, so play resumes where the player was.
		/// </summary>
		void ChangeLives(int changeValue) {

			
			if (currentPlayer && Singleton<GameManager>.Instance.CanContinue()) { // check if the player is alive
				if (respawnObject) {
					// activate rejpawn object at player position
					respawnObject.gameObject.SetActive(true);
					respawnObject.position = currentPlayer.position;
					respawnObject.rotation = currentPlayer.rotation;
					respawnObject.SendMessage("Spawn");
				}
				currentPlayer.gameObject.SetActive(true);
				currentPlayer.SendMessage("Spawn");
				
				if (respawnObject) {
					targetPosition = respawnObject.position;
					currentPlayer.position = targetPosition;
					currentPlayer.rotation = respawnObject.rotation;
					respawnObject.gameObject.SetActive(false);

				}
			}
		}
		
		
		/// <summary>
		/// After the delay the death line target stops advancing. The confirm and pause buttons
		/// then switch to restart and main menu.
		/// </summary>
		IEnumerator GameOver(float delay) {
			yield return new WaitForSeconds(delay);
			
			// stop game
			isGameOver = true;
			
		}
		
		
		void Restart() {
			Application.LoadLevel(Application.loadedLevelName);
		}
		
		
		void MainMenu() {
			Application.LoadLevel(mainMenuLevelName);
		}
		
		
		void SetPlayer() {
			if (respawnObject) { // hide the respawnObject
				respawnObject.gameObject.SetActive(false);
			}
		}
		
		
		void MovePlayer(string moveDirection) {
			if (currentPlayer && currentPlayer.gameObject.activeSelf) { // if the player is active, move him
				currentPlayer.SendMessage("Move", moveDirection);
			} else if (respawnObject && respawnObject.gameObject.activeSelf) { // if the respawn prefab is active move that
				respawnObject.SendMessage("Move", moveDirection);
			}
		}
		
		
		/// <summary>
		/// Pitch toggles between 1 and 0.5 on every call whatever the value, so calls must come in
		/// start/end pairs. Any pitch other than 1 is set to 1.
		/// </summary>
		void SetGameSpeed(float setValue) {
			gameSpeed = setValue;
			Time.timeScale = gameSpeed;
			
			if (GetComponent<AudioSource>().pitch == 1f) { 
				GetComponent<AudioSource>().pitch = 0.5f;
			} else { 
				GetComponent<AudioSource>().pitch = 1f;
			}
		}
		
		
		void SetPlayerSpeed(float setValue) {
			if (currentPlayer && currentPlayer.gameObject.activeSelf) { // if the player is active, move him
				currentPlayer.SendMessage("SetPlayerSpeed", setValue);
			} else if (respawnObject && respawnObject.gameObject.activeSelf) { // if the respawn prefab is active move that
				respawnObject.SendMessage("SetPlayerSpeed", setValue);
			}
		}
		
		void ResetDeathLine () {
			if (deathLineObject && cameraObject) {
				deathLineTargetPosX = cameraObject.position.x;
			}
		}
		
		
		/// <summary>
		/// If the powerup is already running, only its duration is refilled. The running loop
		/// continues, so the start and end functions run once per activation.
		/// </summary>
		IEnumerator ActivatePowerup (int powerupIndex) {
			if (powerups[powerupIndex].duration > 0) { // modify the existing duration
				powerups[powerupIndex].duration = powerups[powerupIndex].durationMax;
			} else {
				// icon ui
				if (powerups[powerupIndex].icon) powerups[powerupIndex].icon.gameObject.SetActive(true);
				
				// run any start functions provided with their paramaters
				if (powerups[powerupIndex].startFunctionA != string.Empty) SendMessage(powerups[powerupIndex].startFunctionA, powerups[powerupIndex].startParamaterA);
				if (powerups[powerupIndex].startFunctionB != string.Empty) SendMessage(powerups[powerupIndex].startFunctionB, powerups[powerupIndex].startParamaterB);
				
				// set the powerup duration to start the loop below
				powerups[powerupIndex].duration = powerups[powerupIndex].durationMax;
				
				// wait until the duration for this powerup runs out
				while(powerups[powerupIndex].duration > 0f) {
					// The wait uses scaled time, so the countdown halts while paused. The fill
					// shows remaining over max: 2.5 of 5 gives 0.5. The icon needs a child named
					// "FillAmount".
					yield return new WaitForSeconds(Time.deltaTime);
					powerups[powerupIndex].duration -= Time.deltaTime;
					if (powerups[powerupIndex].icon) powerups[powerupIndex].icon.Find("FillAmount").GetComponent<UnityEngine.UI.Image>().fillAmount = powerups[powerupIndex].duration/powerups[powerupIndex].durationMax;
				}

				// run any end functions provided with their paramaters
				if (powerups[powerupIndex].endFunctionA != string.Empty) SendMessage(powerups[powerupIndex].endFunctionA, powerups[powerupIndex].endParamaterA);
				if (powerups[powerupIndex].endFunctionB != string.Empty) SendMessage(powerups[powerupIndex].endFunctionB, powerups[powerupIndex].endParamaterB);
				
				// icon ui
				if (powerups[powerupIndex].icon) powerups[powerupIndex].icon.gameObject.SetActive(false);
			}
		}

		public void OnDrawGizmos() {
			Gizmos.color = Color.red;
			Gizmos.DrawLine(new Vector3(nextLanePosition , 0 , -10) , new Vector3(nextLanePosition , 0 , 10));
		}

		/// <summary>
		/// Assumes at least three lanes. Each call lowers the first three weights by one and
		/// rebuilds lanesList.
		/// </summary>
		public void ChangeLaneChance() {
			lanes[0].laneChance --;
			lanes[1].laneChance --;
			lanes[2].laneChance -- ;
			CalculateLines();

		}


		/// <summary>
		/// With these weights the first three lanes fill 43 entries of lanesList.
		/// </summary>
		public void ResetLaneChance() {
			lanes[0].laneChance = 15;
			lanes[1].laneChance = 15;
			lanes[2].laneChance = 13;

		CalculateLines();

		}


		/// <summary>
		/// Each lane is repeated laneChance times. With weights 15, 15, 13 and no other lanes, the
		/// first lane is picked 15/43 of the time.
		/// </summary>
		public void CalculateLines() {
			int totalWeight = 0;
			int currentLane = 0;
			
			// calculate total weighting
			for (index = 0; index < lanes.Length; index++) {
				totalWeight += lanes[index].laneChance;
			}
			
			// instantiate the lanesList to hold the appropriate elements
			lanesList = new Types.Lane[totalWeight];
			
			// add each lane to the lanesList by amount of element chance
			for (index = 0; index < lanes.Length; index++) {
				for (int count = 0; count < lanes[index].laneChance; count++) {
					lanesList[currentLane] = lanes[index];
					currentLane++;
				}
			}
		}


		public void CalculateItemsDrop () {
			int totalWeight = 0;
			// This local shadows the field, so the sequence position is not reset here.
			int currentDrop = 0;
			
			// calculate total weighting
			for (index = 0; index < objectDrops.Length; index++) {
				totalWeight += objectDrops[index].dropChance;
			}
			
			// instantiate the objectDropList to hold the appropriate elements
			objectDropList = new Transform[totalWeight];
			
			// add each drop to the objectDropList by amount of element chance
			for (index = 0; index < objectDrops.Length; index++) {
				for (int count = 0; count < objectDrops[index].dropChance; count++) {
					objectDropList[currentDrop] = objectDrops[index].droppedObject;
					currentDrop++;
				}
			}
		}

		/// <summary>
		/// Reacts only when the value changes. 1 is tap, 2 is swipe right, 3 is swipe left, and any
		/// other value hides all hands. Because currentHandValue starts at 0, a first call with 0
		/// changes nothing.
		/// </summary>
		public void SetHandTutorial(int value) {
			if(currentHandValue != value)
			{
				currentHandValue = value;
				TapHand.SetActive(false);
				SwipeLeftHand.SetActive(false);
				SwipeRightHand.SetActive(false);
				
				if(value == 1) {
					TapHand.SetActive(true);
				}else if (value == 2) 
				{
					SwipeRightHand.SetActive(true);
				}
				else if(value == 3)
				{
					SwipeLeftHand.SetActive(true);
				}
			}
			
		}

	}


}
