/*
 * Runs one game mode in Unity, in which spawned soldiers run between shared waypoints, crouch or
 * fire when they arrive, and then pick a new waypoint, while a scorer in each scene decides when a
 * stage is won. Level components spawn enemy prefabs at random points when enabled and switch on a
 * helicopter and a truck on timers. Enemies and the scorer both look up the scene object named
 * "LevelHandler": the enemies read the waypoint array from its ModeTwoHandler, and the scorer
 * reads UI panels and the gun from its LevelHandler. On a win the scorer hides the gun and HUD,
 * shows the completion panel, asks for an ad and writes unlock flags to PlayerPrefs.
 */
using UnityEngine;
 /// <summary>
 /// Each enemy repeats one cycle: travel to a waypoint, act there for three seconds, then choose a
 /// different waypoint. The isChange flag gates each stage so that one arrival is handled only
 /// once.
 /// </summary>
 public class Mode2EnemyAI: MonoBehaviour {
 		public GameObject soldier;
		 private NavMeshAgent agent;
 		private Animator anim;
 		/// <summary>
 		/// Index into modeObj.positions of the current destination, kept in the range 0 to
 		/// Length-1.
 		/// </summary>
 		private int assignPos;
		/// <summary>
		/// True while travelling and the arrival still has to be handled; false during the
		/// three-second wait before ReAssignPosition runs.
		/// </summary>
		private bool isChange;
		public GameObject firePoint;
		private bool isGameStart;
		private GameObject levelHandlerObj;
	    private ModeTwoHandler modeObj;
 		void  Start (){

			isChange = true;
			isGameStart = false;
			// Update does nothing for the first two seconds, until GameStarterMethod sets
			// isGameStart. The first destination is still set below, so the agent already moves
			// during that delay.
			Invoke("GameStarterMethod",2);
			agent = GetComponent<NavMeshAgent>();
			agent.speed = 6;
			
			//Finding assign objects here
			
			levelHandlerObj = GameObject.Find("LevelHandler");
			modeObj = levelHandlerObj.GetComponent<ModeTwoHandler>();
			// Random.Range with ints excludes the upper bound, so the index is 0 to Length-1. The
			// positions array must not be empty, or the lookup below throws.
			assignPos =  Random.Range(0, modeObj.positions.Length);
				
			//Assigning intial position to run
			
			agent.transform.LookAt(modeObj.positions[assignPos].transform.position);
			agent.destination = modeObj.positions[assignPos].transform.position;
		
		}
		void Update (){
			if(isGameStart)
			{
				//Checking remaning distance to next place
				if(isChange)
				{
					// The agent can report a small remaining distance before a path is ready,
					// so arrival counts only once no path is pending.
					if(!agent.pathPending && agent.remainingDistance <= 1)
					{
						//Checking place is hiding or not
						if(modeObj.positions[assignPos].tag == "hideP")
						{
							soldier.animation.Play("From_standing_to_squat");
							
							// Both branches wait three seconds before moving on, so the crouch or
							// firing pose lasts that long.
							Invoke("ReAssignPosition",3);
						}
						else
						{
							print("Fire start");
							soldier.animation.Play("Fire_standing");
							Invoke("ReAssignPosition",3);
					
							//Shoting
							soldier.transform.LookAt(Camera.main.transform.position);
							// Enabling lineHandler on the fire point is the firing itself;
							// ReAssignPosition disables it again.
							firePoint.GetComponent<lineHandler>().enabled = true;
						}
					
						// Cleared here so that later frames, where the agent is still within 1
						// unit, do not queue ReAssignPosition again.
						isChange = false;
					}
				}
			}
			
			
		}
		
		//Reassinging the place for next target
		
		private void ReAssignPosition()
		{
			// Stops firing before leaving; this also runs after a hide point, where firing was
			// never enabled.
			firePoint.GetComponent<lineHandler>().enabled = false;
			print("Fire stope");
			//Genrating new position
			int newPos =  Random.Range(0, modeObj.positions.Length);
			soldier.animation.Play("Run");
			//Checking New place is same or not
			if(newPos == assignPos)
			{
				// Stepping to the next index and wrapping keeps the enemy from staying put: with 5
				// positions and assignPos 4, a newPos of 4 becomes 5 % 5 = 0. With only one
				// position it still wraps back to 0, the same point.
				newPos++;
				assignPos = (newPos) % modeObj.positions.Length;
				agent.transform.LookAt(modeObj.positions[assignPos].transform.position);
				soldier.transform.LookAt(modeObj.positions[assignPos].transform.position);
				agent.destination = modeObj.positions[assignPos].transform.position;
			}
			else
			{
				assignPos = newPos;
				agent.transform.LookAt(modeObj.positions[assignPos].transform.position);
				soldier.transform.LookAt(modeObj.positions[assignPos].transform.position);
				agent.destination = modeObj.positions[assignPos].transform.position;
			}
			
			
			
			// Re-arms arrival handling in Update for the new destination.
			isChange = true;
			
		}
		
		
		
		
		//Setup method classes
		
		
		private void GameStarterMethod()
		{
			isGameStart = true;
			
		}
 		
}

/// <summary>
/// Spawns one hiding enemy and two attacking enemies each time the component is enabled.
/// </summary>
public class Mode2Level1: MonoBehaviour {

	public GameObject hideAndAttackEnemy;
	public GameObject attackEnemy;
	public GameObject[] generatePositions;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable()
	{
		// Each index is drawn on its own, so several enemies can spawn at the same point. The
		// generatePositions array must not be empty.
		int randomPosAssign = Random.Range(0,generatePositions.Length);
		int randomPosAssign1 = Random.Range(0,generatePositions.Length);
		int randomPosAssign2 = Random.Range(0,generatePositions.Length);
		
		Instantiate(hideAndAttackEnemy,generatePositions[randomPosAssign].transform.position,generatePositions[randomPosAssign].transform.rotation);
		Instantiate(attackEnemy,generatePositions[randomPosAssign1].transform.position,generatePositions[randomPosAssign1].transform.rotation);
		Instantiate(attackEnemy,generatePositions[randomPosAssign2].transform.position,generatePositions[randomPosAssign2].transform.rotation);
	}
	
}

/// <summary>
/// Spawns one hiding enemy and five attacking enemies when enabled, and turns on the helicopter 15
/// seconds after Start.
/// </summary>
public class Mode2Level2 : MonoBehaviour {

	public GameObject hideAndAttackEnemy;
	public GameObject attackEnemy;
	public GameObject helicopter;
	public GameObject[] generatePositions;
	// Use this for initialization
	void Start () {
		// Start runs once per component, while OnEnable runs on every enable, so re-enabling
		// spawns another wave without scheduling the helicopter again.
		Invoke("EnableHelicopter",15);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnEnable()
	{
		int randomPosAssign = Random.Range(0,generatePositions.Length);
		int randomPosAssign1 = Random.Range(0,generatePositions.Length);
		int randomPosAssign2 = Random.Range(0,generatePositions.Length);
		int randomPosAssign3 = Random.Range(0,generatePositions.Length);
		
		int randomPosAssign4 = Random.Range(0,generatePositions.Length);
		int randomPosAssign5 = Random.Range(0,generatePositions.Length);
		
		Instantiate(hideAndAttackEnemy,generatePositions[randomPosAssign].transform.position,generatePositions[randomPosAssign].transform.rotation);
		Instantiate(attackEnemy,generatePositions[randomPosAssign1].transform.position,generatePositions[randomPosAssign1].transform.rotation);
		Instantiate(attackEnemy,generatePositions[randomPosAssign2].transform.position,generatePositions[randomPosAssign2].transform.rotation);
		Instantiate(attackEnemy,generatePositions[randomPosAssign3].transform.position,generatePositions[randomPosAssign3].transform.rotation);
		Instantiate(attackEnemy,generatePositions[randomPosAssign4].transform.position,generatePositions[randomPosAssign4].transform.rotation);
		Instantiate(attackEnemy,generatePositions[randomPosAssign5].transform.position,generatePositions[randomPosAssign5].transform.rotation);
	}
	
	
	
	private void EnableHelicopter()
	{
		helicopter.SetActive(true);
	}
}

/// <summary>
/// Spawns the same wave as Mode2Level2. The helicopter appears after 15 seconds and the truck 10
/// seconds after that, 25 seconds from Start.
/// </summary>
public class Mode2level3 : MonoBehaviour {

	public GameObject hideAndAttackEnemy;
	public GameObject attackEnemy;
	public GameObject helicopter;
	public GameObject myTruck;
	public GameObject[] generatePositions;
	// Use this for initialization
	void Start () {
		Invoke("EnableHelicopter",15);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnEnable()
	{
		int randomPosAssign = Random.Range(0,generatePositions.Length);
		int randomPosAssign1 = Random.Range(0,generatePositions.Length);
		int randomPosAssign2 = Random.Range(0,generatePositions.Length);
		int randomPosAssign3 = Random.Range(0,generatePositions.Length);
		
		int randomPosAssign4 = Random.Range(0,generatePositions.Length);
		int randomPosAssign5 = Random.Range(0,generatePositions.Length);
		
		Instantiate(hideAndAttackEnemy,generatePositions[randomPosAssign].transform.position,generatePositions[randomPosAssign].transform.rotation);
		Instantiate(attackEnemy,generatePositions[randomPosAssign1].transform.position,generatePositions[randomPosAssign1].transform.rotation);
		Instantiate(attackEnemy,generatePositions[randomPosAssign2].transform.position,generatePositions[randomPosAssign2].transform.rotation);
		Instantiate(attackEnemy,generatePositions[randomPosAssign3].transform.position,generatePositions[randomPosAssign3].transform.rotation);
		Instantiate(attackEnemy,generatePositions[randomPosAssign4].transform.position,generatePositions[randomPosAssign4].transform.rotation);
		Instantiate(attackEnemy,generatePositions[randomPosAssign5].transform.position,generatePositions[randomPosAssign5].transform.rotation);
	}
	
	
	
	private void EnableHelicopter()
	{
		helicopter.SetActive(true);
		// The truck timer starts only once the helicopter is active, so the two delays add up.
		Invoke("TruckEnabler",10);
		
	}
	private void TruckEnabler()
	{
		myTruck.SetActive(true);
	}
}
/// <summary>
/// Works like Mode2level3 but with a 12-second helicopter delay, so the truck appears 22 seconds
/// after Start.
/// </summary>
public class Mode2level4 : MonoBehaviour {

	public GameObject hideAndAttackEnemy;
	public GameObject attackEnemy;
	public GameObject helicopter;
	public GameObject myTruck;
	public GameObject[] generatePositions;
	// Use this for initialization
	void Start () {
		Invoke("EnableHelicopter",12);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnEnable()
	{
		int randomPosAssign = Random.Range(0,generatePositions.Length);
		int randomPosAssign1 = Random.Range(0,generatePositions.Length);
		int randomPosAssign2 = Random.Range(0,generatePositions.Length);
		int randomPosAssign3 = Random.Range(0,generatePositions.Length);
		
		int randomPosAssign4 = Random.Range(0,generatePositions.Length);
		int randomPosAssign5 = Random.Range(0,generatePositions.Length);
		
		Instantiate(hideAndAttackEnemy,generatePositions[randomPosAssign].transform.position,generatePositions[randomPosAssign].transform.rotation);
		Instantiate(attackEnemy,generatePositions[randomPosAssign1].transform.position,generatePositions[randomPosAssign1].transform.rotation);
		Instantiate(attackEnemy,generatePositions[randomPosAssign2].transform.position,generatePositions[randomPosAssign2].transform.rotation);
		Instantiate(attackEnemy,generatePositions[randomPosAssign3].transform.position,generatePositions[randomPosAssign3].transform.rotation);
		Instantiate(attackEnemy,generatePositions[randomPosAssign4].transform.position,generatePositions[randomPosAssign4].transform.rotation);
		Instantiate(attackEnemy,generatePositions[randomPosAssign5].transform.position,generatePositions[randomPosAssign5].transform.rotation);
	}
	
	
	
	private void EnableHelicopter()
	{
		helicopter.SetActive(true);
		Invoke("TruckEnabler",10);
		
	}
	private void TruckEnabler()
	{
		myTruck.SetActive(true);
	}
}
public class ModeTwoHandler : MonoBehaviour {
	/// <summary>
	/// Waypoints that every Mode2EnemyAI reads by index. A waypoint tagged "hideP" makes the enemy
	/// crouch there; any other waypoint makes it fire.
	/// </summary>
	public GameObject[] positions;
	// Use this for initialization
	void Awake () {
	
	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
public class HitImageDeActive : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void DisableThisImage()
	{
		// Deactivates the whole GameObject, not only this component.
		gameObject.SetActive(false);
	}
}
/// <summary>
/// Holds scene references. Score copies the HUD, pause and completion panels, the player, the gun
/// view, the gun and the radar camera from here in its Start.
/// </summary>
public class LevelHandler: MonoBehaviour {
 		public GameObject Player;
 		public GameObject fpsMain;
 		public GameObject HudPanel;
		public GameObject PauseGamePanel;
		public GameObject MissionCompletePanel;
		public GameObject FailedPanel;
 		public GameObject gunView;
		public GameObject m24_gun;
 		public GameObject RadarCam;
 		public GameObject SpBlack;
 		public GameObject RedBlood;
		public GameObject playerHitImage;
		
		void Awake(){
			
		}
		void  Start (){

 		}
	
	void Update()
	{
		
	}
}
/// <summary>
/// Counts kills against a target for each stage and, once the target is reached, ends the stage and
/// stores unlock flags.
/// </summary>
public class Score: MonoBehaviour {
		/// <summary>
		/// Public so other components can add kills; Start resets it to 0.
		/// </summary>
		public int noOfEnemiesKilled;
		private int needToKillInLevel;
		private int currentLevelNumber;
		private GameObject playerObj;
		private GameObject levelHandlerObj;
		private GameObject HudPanell;
		private GameObject PausePanell;
		private GameObject missionComPanel;
		private GameObject gunView;
		private GameObject m24Gunn;
		private GameObject RADARCamera;
		
		/// <summary>
		/// PlayerPrefs key chosen from the scene name; it also selects the kill targets and the
		/// unlock keys below. A scene with none of the four names leaves it unset.
		/// </summary>
		private 	string modeVisePrefs;
		void Awake()
		{
			// Awake runs before any Start, so the key is ready when Start reads the stage number.
			string levelName = Application.loadedLevelName;
			print(levelName);
			if(levelName == "GamePlayRegion01")
			{
				modeVisePrefs = "CurrentLevelInMode1";
				
			}
			else if(levelName == "SnowScene")
			{
				modeVisePrefs = "CurrentLevelInSnowMode";
				
			}
			else if(levelName == "GamePlayRegion04")
			{
				modeVisePrefs = "Mode3";
				
			}
			else if(levelName == "DesertScene")
			{
				modeVisePrefs = "Mode4";
				
			}
		}
		
 		void  Start (){
 			// Stage number saved for this mode; it defaults to stage 1 when the key was never
 			// saved.
 			currentLevelNumber = PlayerPrefs.GetInt(modeVisePrefs,1);
			AssignKilledTask(currentLevelNumber);
 			noOfEnemiesKilled = 0;
			// The first check runs two seconds later, then every half second. The panel and gun
			// references below are assigned in this same Start, so they exist before the first
			// check.
			InvokeRepeating("GameStatusChecker",2,0.5f);
			levelHandlerObj = GameObject.Find("LevelHandler");
			HudPanell = levelHandlerObj.GetComponent<LevelHandler>().HudPanel;
			
			playerObj = levelHandlerObj.GetComponent<LevelHandler>().Player;
			PausePanell = levelHandlerObj.GetComponent<LevelHandler>().PauseGamePanel;
			missionComPanel = levelHandlerObj.GetComponent<LevelHandler>().MissionCompletePanel;
			gunView = levelHandlerObj.GetComponent<LevelHandler>().gunView;
			m24Gunn = levelHandlerObj.GetComponent<LevelHandler>().m24_gun;
			RADARCamera = levelHandlerObj.GetComponent<LevelHandler>().RadarCam;
			
			
 		}

		// Update is called once per frame
		void Update () {
		
		}
		
		//When level completed
		
		void GameStatusChecker()
		{
			print(noOfEnemiesKilled);
			print("Total target" + needToKillInLevel);
			// Reaching or passing the target wins, so kills that jump past it between checks still
			// count. A stage outside 1 to 4 keeps the target at 0, which wins on the first check.
			if(noOfEnemiesKilled >= needToKillInLevel)
			{
				print("WIN");

				
				// The win steps run only once, because CancelInvoke below stops further checks
				// after this pass.
				HidingGunMethod();
				HudPanell.SetActive(false);
				missionComPanel.SetActive(true);
				ShowIntersertialAdds();
				CancelInvoke("GameStatusChecker");
				
				//When level 1 completed
				
				
				if(currentLevelNumber == 1)
				{
					// Unlock flags are stored as the string "False". For example, finishing stage
					// 1 in snow mode writes Level2Mode2, and finishing stage 1 in Mode3 writes
					// ModeFourLock. Mode4 has no branch here, so a win there writes nothing.
					if(modeVisePrefs == "CurrentLevelInMode1")
					{
					
					PlayerPrefs.SetString("Level2Mode1","False");
					}
					else if(modeVisePrefs == "CurrentLevelInSnowMode")
					{
					PlayerPrefs.SetString("Level2Mode2","False");
					}
					else if(modeVisePrefs == "Mode3")
					{
					PlayerPrefs.SetString("ModeFourLock","False");
					}
				
				}
				//When level 2 completed
				else if(currentLevelNumber == 2)
				{
					if(modeVisePrefs == "CurrentLevelInMode1")
					{
					
					PlayerPrefs.SetString("Level3Mode1","False");
					}
					else if(modeVisePrefs == "CurrentLevelInSnowMode")
					{
					PlayerPrefs.SetString("Level3Mode2","False");
					}
				}
				//When level 3 completed
				else if(currentLevelNumber == 3)
				{
					if(modeVisePrefs == "CurrentLevelInMode1")
					{
					
					PlayerPrefs.SetString("Level4Mode1","False");
					}
					else if(modeVisePrefs == "CurrentLevelInSnowMode")
					{
					PlayerPrefs.SetString("Level4Mode2","False");
					}
				
				}
				//When level 4 completed
				
				else if(currentLevelNumber == 4)
				{
					if(modeVisePrefs == "CurrentLevelInMode1")
					{
					
					// Finishing stage 4 unlocks the next mode instead of a stage: ModeTwoLock from
					// mode 1, and ModeThreeLock from snow mode.
					PlayerPrefs.SetString("ModeTwoLock","False");
					}
					else if(modeVisePrefs == "CurrentLevelInSnowMode")
					{
					PlayerPrefs.SetString("ModeThreeLock","False");
					}
				}
			}
		
		}
		//Assigning target task here
		
		
		void AssignKilledTask(int levelNumber)
		{
			// Branches on the field currentLevelNumber, which Start sets just before the call, not
			// on the levelNumber argument. For example, Mode3 stage 1 needs 13 kills, snow mode
			// stage 2 needs 11, and any other mode at stage 2 needs 5.
			if(currentLevelNumber == 1)
			{
				if(modeVisePrefs == "Mode3" || modeVisePrefs == "Mode4")
				{
					needToKillInLevel = 13;
				}
				else{
					needToKillInLevel = 3;
				}
			}
			else if(currentLevelNumber == 2)
			{
				if(modeVisePrefs == "CurrentLevelInSnowMode")
				{
					needToKillInLevel = 11;
				}
				else
				{
					needToKillInLevel = 5;
				}
			}
			else if(currentLevelNumber == 3)
			{
				if(modeVisePrefs == "CurrentLevelInSnowMode")
				{
					needToKillInLevel = 14;
				}
				else
				{
					needToKillInLevel = 11;
				}
			}
			else if(currentLevelNumber == 4)
			{
				if(modeVisePrefs == "CurrentLevelInSnowMode")
				{
					needToKillInLevel = 14;
				}
				else
				{
					needToKillInLevel = 11;
				}
			}
			
		
		}
		
		//Hidding gun on mission complete
		
		void HidingGunMethod()
		{
			// Looks up the player by the name "Player" instead of using the stored playerObj, and
			// turns off its input controller.
			GameObject playerMainObj = GameObject.Find("Player");
			playerMainObj.GetComponent<FPSInputController>().enabled = false;
			
			// Zooming is cleared before the gun is deactivated.
			m24Gunn.GetComponent<Gun>().Zooming = false;
			m24Gunn.SetActive(false);
			
			
		}
		
		//Showing fullscreen adds
		
		void ShowIntersertialAdds()
		{
				GameObject levelHandlerObj = GameObject.Find("LevelHandler");
				// SendMessage calls a calling_admob method on the components of the LevelHandler
				// object. With the default options, Unity logs an error if no component has such a
				// method.
				levelHandlerObj.SendMessage("calling_admob");
		}
 	}
