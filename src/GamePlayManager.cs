/*
 * Runs one driving level from scene start to the win or game-over scene. Awake resets the
 * per-level counters kept in the static RALVENIXGameConstants, sets the car's health, numbers the
 * parking spots and adds the Rules and Peds scenes (plus StarSpawn in free mode); Start then
 * spawns the player's car and logs the start events. Update is a state machine: WAITING, then
 * INGAME for steering and timers, then GAMEWIN or GAMELOSE, then REVIVE or OTHER. Parking triggers
 * call Parked, which clears spots only in array order and sets GAMEWIN once none is enabled. The
 * win branch turns rules broken into stars, coins and unlocks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Prime31;
using GameFramework.GameStructure.Game;
using GameFramework.GameObjects;
using GameFramework.GameStructure.Levels;
using GameFramework.GameStructure;
using GameFramework.UI.Dialogs;
using GameFramework.UI.Dialogs.Components;
/// <summary>
/// Game play manager.
/// </summary>
public class GamePlayManager : MonoBehaviour
{
	/// <summary>
	/// Set to the newest instance in Awake so other scripts can reach the running level without a
	/// scene search.
	/// </summary>
	public static GamePlayManager gameManager = null;

	// Int values which have to be set according to level settings in scene .
	[HideInInspector]
	public int maxDamage = 3;
	/// <summary>
	/// Time limit in seconds for timed levels; timeRemaining is counted down from this value.
	/// </summary>
	public int maxTimeInSeconds = 120;
	[HideInInspector]
	public int timeRemaining;
	[HideInInspector]
	public int timeToStartGame;
	[HideInInspector]
	public int currentDamage = 5; // if 0 then player loses the game .
	[HideInInspector]
	public Rigidbody myCarRigidbody;
	// Car which has been assigned to the player.

	// All States of the game .
	public enum AllGameStates:int
	{
		/// <summary>
		/// Update has a case for each state except PAUSED, so a frame spent in PAUSED does nothing
		/// here. GAMEWIN and the final GAMELOSE branch each run for one frame before moving on to
		/// OTHER.
		/// </summary>
		WAITING = 0,
		INGAME,
		PAUSED ,
		GAMEWIN,
		GAMELOSE,
		REVIVE,OTHER
	}

	// Current Game state .
	public AllGameStates currentGameState;

	// Venue of all parkings in the level .
	public MainParker[] allParkings;

	/// <summary>
	/// Placed 5 units above the current target spot, at Start and each time a spot is cleared.
	/// </summary>
	public Transform arrow;

	// if true , shows path of all parking spots .
	public bool ShowParkingPath = true;
	public int notificationTime = 5;
	string _Text = "STAY TUNED TO EXPLORE MORE OF CITY WITH YOUR FRIENDS!";
	// Level starting text .
	public string startupText;
	/// <summary>
	/// Static so other scripts can read it without a reference; Start sets it false, and a win, the
	/// final loss or TimeUp set it true.
	/// </summary>
	public static bool levelEnd;
	public bool manualSelect;
	/// <summary>
	/// Index into carsContainer.allCars of the car that gets the pointer message when manualSelect
	/// is true.
	/// </summary>
	public int carCounter;
	public GameObject pointercompass;
	/// <summary>
	/// Receives the EnablePointer message when manualSelect is false.
	/// </summary>
	GameObject tempObject;

	// The current parking spot gameobject .
	[HideInInspector]
	public GameObject currentParkingspot;
	[HideInInspector]
	public VehicleControl myCar;
	[HideInInspector]
	public Cars curCar;
	int currentCarNumber;
	public bool isRaining;
	public bool isFog;
	public bool hasTimer;
	public bool isTimetrial;
	public TimeTrail tt;
	/// <summary>
	/// Number of spots cleared in a time trial; it is incremented before being passed on, so the
	/// first cleared spot sends 1.
	/// </summary>
	int successCount = 0;
	public UnityEngine.UI.Image AssignCharater;
	/// <summary>
	/// Found in Start. Its first car's transform gives the position and rotation for every player
	/// car this class spawns.
	/// </summary>
	AllCarsContainer carsContainer;
	[HideInInspector]
	public int carNumber;
	[HideInInspector]
	public int starCollectedInFreeDrive;
	[HideInInspector]
	public bool ignoredRule;
	public bool headlightsON;
	LevelPackManager levelPackManager;

	private GameObject _arrow;
	public GameObject ArrowCam;

	/// <summary>
	/// The ArrowCam copy made in Awake; it stays null in free mode because Awake skips that step.
	/// </summary>
	public GameObject Arrow { get { return _arrow; } }

	/// <summary>
	/// Read from the global game mode on each access; Open_World skips all parking-spot setup in
	/// Awake and Start.
	/// </summary>
	public bool isFreeMode { get { return RALVENIXGameConstants.gameMode == GameMode.Open_World; } }
	/// <summary>
	/// Set the first time the revive panel is shown on a device, so a second loss in the same level
	/// goes straight to game over.
	/// </summary>
	bool revived;
	[HideInInspector]
	public bool addedNewHud;
	[HideInInspector]
	public int HudCounter;
	[HideInInspector]
	public bool hasStartButton;
	public GameObject map;
	public bool multiParkingLevel;
	public SwitchCar switchCar;
	[HideInInspector]
	public int totallevelCoinsDeducted;
	[HideInInspector]
	public float buttonSensitivity;

	/// <summary>
	/// One-based position of the selected level inside its world. Example: a world whose first
	/// level number is 11, with level 13 selected, gives 13 - 11 + 1 = 3. Callers subtract 1 to
	/// index the per-mode PlayerPrefs arrays.
	/// </summary>
	public int CurrentLevelNumber
	{ 
		get 
		{ 
			int tempWorldIndex = GameManager.Instance.Worlds.Selected.Number - 1;
			return GameManager.Instance.Levels.Selected.Number - GameManager.Instance.WorldLevelNumbers [tempWorldIndex].Min + 1;
		}
	}

	#region Unity Callbacks

	void Awake()
	{
		gameManager = this;
		// Caps rendering at 30 frames per second for the whole app, not just this level.
		Application.targetFrameRate = 30;

		// These statics outlive scene loads, so they are zeroed here to count only this level's
		// earnings.
		RALVENIXGameConstants.RoadsignsCoinsEarned = 0;
		RALVENIXGameConstants.BluePrintsEarned = 0;
		RALVENIXGameConstants.rewardedCoinsEarned = 0;
		RALVENIXGameConstants.totallevelCoinsDeducted = 0;
		RALVENIXGameConstants.reviveVideoWatched = 0;

		// Start and the REVIVE analytics read this copy of the mode.
		RALVENIXGameConstants.gameModePlayed = RALVENIXGameConstants.gameMode;

		if (RALVENIXGameConstants.gameMode == GameMode.Academy) 
		{
			// The level is cast to AcademyLevel only in Academy mode, because only that
			// mode's levels carry a difficulty.
			RALVENIXGameConstants.difficultyPlayed = ((AcademyLevel)GameManager.Instance.Levels.Selected).Difficulty;
		}

		RALVENIXGameConstants.LastPlayedLevelNo = CurrentLevelNumber;


        // The track is changed only when more than one clip exists; Random.Range with int bounds
        // excludes the upper one, so the index stays in range.
        if (AudioManager.instance != null && AudioManager.instance.BGAudio.Length > 1)
        {
            GameManager.Instance.BackGroundAudioSource.clip = AudioManager.instance.BGAudio[UnityEngine.Random.Range(0, AudioManager.instance.BGAudio.Length)];
        }

        if (GameManager.Instance)
        {
            // A spatial blend of 0 plays the music as 2D, so its volume does not depend on where
            // the listener is.
            GameManager.Instance.BackGroundAudioSource.spatialBlend = 0f;

            GameManager.Instance.BackGroundAudioSource.Play();
        }

		// Takes health from the current car's entry in the dynamic data; if no entry matches,
		// maxDamage keeps its inspector value. Start sets it again from the spawned car.
		if(CarDynamicData.carDynamicData)
		{
			if(CarDynamicData.carDynamicData.SortedDynamicCars.Exists(x =>x._CarName == RALVENIXGameConstants.CurrentCar))
			{
				_DynamicCarProperties carP =  CarDynamicData.carDynamicData.SortedDynamicCars.Find(x =>x._CarName == RALVENIXGameConstants.CurrentCar);
				maxDamage = carP._Health;
			}
		}

		// Extreme mode allows one hit regardless of the car's health.
		if(RALVENIXGameConstants.gameMode == GameMode.Extreme)
		{
			currentDamage = 1;
		}
		else
		{
			currentDamage = maxDamage;
		}

		RALVENIXGameConstants.gameOverByPedestrian = false;
		RALVENIXGameConstants.gameOverByTrains = false;

		gameOver = false;

		// Balance before any rewards of this level, kept for the level-end list animation.
		this.oldCoinsBalance = ScoreManager.GetCoinBalance();

		// Only modes with parking spots need a first target, the arrow camera and spot numbering;
		// allParkings must have at least one entry here.
		if (!isFreeMode) 
		{
			currentParkingspot = allParkings [0].gameObject;
			_arrow = Instantiate (ArrowCam);
			InitialiseParkingSpots ();

			// Rule counts are stored per mode as an int array under "<mode>_rules", one entry per
			// level. totalNoOfRules feeds StarCalculatorBasedOnRulesFollowed.
			int[] ruleCount = PlayerPrefsX.GetIntArray (RALVENIXGameConstants.gameMode.ToString () + "_rules");
			totalNoOfRules = ruleCount [CurrentLevelNumber - 1];

			// An inspector-assigned compass wins; otherwise the first Compass in the scene is
			// used.
			if (!this.tempCompass) 
			{
				this.tempCompass = FindObjectOfType<Compass> ();
			}
		}

		if (GameConstants.constants) 
		{
			GameConstants.constants.currentScene = GameConstants.Scenes.LEVEL_SELECT;
		}

		// An Academy level can loan a vehicle: the player's car is saved and replaced before Start
		// spawns CurrentCar. OnDestroy tests the same condition to restore it.
		if (RALVENIXGameConstants.gameMode == GameMode.Academy)
		{
			string LoanedVehicleName = ((AcademyLevel)GameManager.Instance.Levels.Selected).VehicleName;

			if(!string.IsNullOrEmpty(LoanedVehicleName) && CarDynamicData.carDynamicData.SortedDynamicCars.Exists(x =>x._CarName == LoanedVehicleName))
			{
				RALVENIXGameConstants.PreviousSelectedCar = RALVENIXGameConstants.CurrentCar;
				RALVENIXGameConstants.CurrentCar = LoanedVehicleName;
			}
		}

		// Additive loads keep this level scene and layer the rules and pedestrian content on top
		// of it.
		SceneManager.LoadScene("Rules", LoadSceneMode.Additive);

		if (isFreeMode) 
		{
			SceneManager.LoadScene("StarSpawn", LoadSceneMode.Additive);
		}

		SceneManager.LoadScene("Peds", LoadSceneMode.Additive);
		
		// VolumetricFog.instance must exist when this runs.
		VolumetricFogAndMist.VolumetricFog.instance.enabled = isFog;
	}

	/// <summary>
	/// Uses the same test as Awake, so PreviousSelectedCar is restored only when Awake actually
	/// saved it.
	/// </summary>
	void OnDestroy()
	{
		if (RALVENIXGameConstants.gameMode == GameMode.Academy)
		{
			string LoanedVehicleName = ((AcademyLevel)GameManager.Instance.Levels.Selected).VehicleName;

			if(!string.IsNullOrEmpty(LoanedVehicleName) && CarDynamicData.carDynamicData.SortedDynamicCars.Exists(x =>x._CarName == LoanedVehicleName))
			{
				RALVENIXGameConstants.CurrentCar = RALVENIXGameConstants.PreviousSelectedCar;
			}
		}
	}

	/// <summary>
	/// Each spot learns its own array index, which Parked later uses to look up the spot before it.
	/// </summary>
	void InitialiseParkingSpots()
	{
		for (int i = 0; i < allParkings.Length; i++) 
		{
			allParkings [i].myParkingNumber = i;
		}
	}

	// Use this for initialization
	void Start()
	{
		System.DateTime now = System.DateTime.Now;
		TimeSpan timeSpan = now - RALVENIXGameConstants.level_1TapTime;
		long milliSeconds = (long)timeSpan.TotalMilliseconds;
		
		// Must run before the LoadBundle call below for asset-bundle cars.
		LevelPackManager.Instance.Initialize ();

		carsContainer = FindObjectOfType<AllCarsContainer> ();

		// chapter_played logs the difficulty for Academy, "extreme" for Extreme and "day" for
		// every other mode.
		RALVENIXFirebaseHelper.LogFireBaseEvent ("start_level", "chapter_name", RALVENIXGameConstants.gameModePlayed.ToString().ToLower(), false);

		if (RALVENIXGameConstants.gameModePlayed == GameMode.Academy) 
		{
			RALVENIXFirebaseHelper.LogFireBaseEvent ("start_level", "chapter_played", RALVENIXGameConstants.difficultyPlayed.ToString().ToLower (), false);
		} 
		else if (RALVENIXGameConstants.gameModePlayed == GameMode.Extreme)
		{
			RALVENIXFirebaseHelper.LogFireBaseEvent ("start_level", "chapter_played", "extreme", false);
		}
		else
		{
			RALVENIXFirebaseHelper.LogFireBaseEvent ("start_level", "chapter_played", "day", false);
		}

		RALVENIXFirebaseHelper.LogFireBaseEvent ("start_level", "current_level_played", RALVENIXGameConstants.LastPlayedLevelNo, false);
		RALVENIXFirebaseHelper.LogFireBaseEvent ("start_level", "opening_coin_balance", ScoreManager.GetCoinBalance(), false);
		RALVENIXFirebaseHelper.LogFireBaseEvent ("start_level", "opening_xp_balance", RALVENIXGameConstants.totalXPCount + RALVENIXGameConstants.previousXPFloat, false);
		RALVENIXFirebaseHelper.LogFireBaseEvent ("start_level", "opening_bp_balance", ScoreManager.GetBluePrintsBalance(), false);
		RALVENIXFirebaseHelper.LogFireBaseEvent ("start_level", "opening_key_balance", ScoreManager.GetKeysBalance(), false);
		RALVENIXFirebaseHelper.LogFireBaseEvent ("start_level", "source", RALVENIXGameConstants.levelFromSource, true);

		// Multi-parking levels skip this block, so no car is spawned here for them.
		if (!multiParkingLevel) 
		{
			carNumber = PlayerPrefs.GetInt ("Car", 0);

			// An empty car name falls back to the default car before the lookup.
			if(string.IsNullOrEmpty(RALVENIXGameConstants.CurrentCar))
			{
				RALVENIXGameConstants.CurrentCar = RALVENIXGameConstants.DefaultCar;
			}

			GameObject defaultCar = null;

			// Counts entries checked until a match; the loop breaks on a match, so tempCount ends
			// above the array length only when none matched. Example with 5 cars: no match gives
			// 6, a match at index 2 gives 3. The loop bound comes from DynamicCars but it indexes
			// SortedDynamicCars, so both must be at least as long.
			int tempCount = 1;

			for(int i = 0 ; i < CarDynamicData.carDynamicData.DynamicCars.Length ; i++)
			{
				if(CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName ==  RALVENIXGameConstants.CurrentCar)
				{
					// A bundle car whose file exists at persistentDataPath/<name> is handed to
					// LevelPackManager, and nothing is spawned in this method; myCar stays unset
					// until that load spawns the car.
					if(CarDynamicData.carDynamicData.SortedDynamicCars[i]._IsAssetBundle)
					{
						persistentPath = Application.persistentDataPath + "/"+ RALVENIXGameConstants.CurrentCar;
						if (System.IO.File.Exists (persistentPath)) 
						{
							RALVENIXGameConstants.isCacheingFromGarage = false;
	                        
	                        LevelPackManager.Instance.LoadBundle(RALVENIXGameConstants.CurrentCar);
						}
						else
						{
							// A bundle car that is not on disk is spawned from its
							// Resources/CarsPrefab prefab instead.
							GameObject carObject = (GameObject) Instantiate(Resources.Load("CarsPrefab/" + RALVENIXGameConstants.CurrentCar),
	                                                              carsContainer.allCars[0].transform.position,
	                                                              carsContainer.allCars[0].transform.rotation);
							
							// Every spawn path in this class lifts the car 0.55 units above the
							// container's spawn point.
							carObject.transform.position = new Vector3(carObject.transform.position.x,
							                                           carObject.transform.position.y + 0.55f,
							                                           carObject.transform.position.z);
							
							carObject.SetActive(true);
							
							myCar = carObject.GetComponent<VehicleControl>();
							curCar = carObject.GetComponent<Cars>();
							myCarRigidbody = myCar.GetComponent<Rigidbody>();
							
							maxDamage = CarDynamicData.carDynamicData.SortedDynamicCars[i]._Health;
							
							print("Max damage " + maxDamage);
							myCar.maxSpeed = CarDynamicData.carDynamicData.SortedDynamicCars[i]._Speed;
						}

						break;
					}
					else
					{
						GameObject carObject = (GameObject) Instantiate(Resources.Load("CarsPrefab/" + RALVENIXGameConstants.CurrentCar),
						                                       carsContainer.allCars[0].transform.position,
						                                       carsContainer.allCars[0].transform.rotation);
						
						
						carObject.transform.position = new Vector3(carObject.transform.position.x,
						                                           carObject.transform.position.y + 0.55f,
						                                           carObject.transform.position.z);
						
						carObject.SetActive(true);
						
						myCar = carObject.GetComponent<VehicleControl>();
						curCar = carObject.GetComponent<Cars>();
						myCarRigidbody = myCar.GetComponent<Rigidbody>();
						
						maxDamage = CarDynamicData.carDynamicData.SortedDynamicCars[i]._Health;
						
						myCar.maxSpeed = CarDynamicData.carDynamicData.SortedDynamicCars[i]._Speed;
						print("Max damage " + maxDamage);
						break;
					}
				}

				tempCount++;
			}

			Debug.Log("tempCount " + tempCount);

			// No entry matched the current car, so the default car is spawned and made the current
			// car.
			if(tempCount > CarDynamicData.carDynamicData.DynamicCars.Length)
			{
				Debug.Log("Car Not found");
				RALVENIXGameConstants.CurrentCar = RALVENIXGameConstants.DefaultCar;

				defaultCar = (GameObject) Instantiate(Resources.Load("CarsPrefab/" + RALVENIXGameConstants.CurrentCar),
				                                       carsContainer.allCars[0].transform.position,
				                                       carsContainer.allCars[0].transform.rotation);
				
				
				defaultCar.transform.position = new Vector3(defaultCar.transform.position.x,
				                                            defaultCar.transform.position.y + 0.55f,
				                                            defaultCar.transform.position.z);
				
				defaultCar.SetActive(true);
				
				myCar = defaultCar.GetComponent<VehicleControl>();
				curCar = defaultCar.GetComponent<Cars>();
				myCarRigidbody = myCar.GetComponent<Rigidbody>();

				// The loop does not break, so if several entries share the name the last one sets
				// health and speed.
				for(int i = 0 ; i < CarDynamicData.carDynamicData.DynamicCars.Length ; i++)
				{
					if(CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName ==  RALVENIXGameConstants.CurrentCar)
					{
						maxDamage = CarDynamicData.carDynamicData.SortedDynamicCars[i]._Health;
						myCar.maxSpeed = CarDynamicData.carDynamicData.SortedDynamicCars[i]._Speed;
					}
				}
				print("Max damage " + maxDamage);
			}
		}
		
		if (isRaining) 
		{
			// Requires an object named "Rain" and a spawned car; parenting makes the rain follow
			// the car.
			GameObject.Find ("Rain").transform.parent = myCar.transform;
		}

		GameObject trafficContainer = GameObject.Find ("TrafficCarsContainer");
		GameObject lights = GameObject.Find ("trafficlights");
		GameObject camera = GameObject.Find ("Camera");
		GameObject manager = GameObject.Find ("ITS Manager");
		
		if (lights == null) 
		{
			// Falls back to a second name for the traffic lights object.
			lights = GameObject.Find ("trafficlights (1)");
		}
		
		if (trafficContainer != null) 
		{
			// Moves the traffic container into a newly created scene named "traffic".
			Scene traffic = SceneManager.CreateScene ("traffic");
			SceneManager.MoveGameObjectToScene (trafficContainer, traffic);
		}
		
		print(maxDamage + " health");
		
		// Recomputed because the spawned car may have changed maxDamage since Awake.
		if (RALVENIXGameConstants.gameMode == GameMode.Extreme) 
		{
			currentDamage = 1;
		} 
		else 
		{
			currentDamage = maxDamage;
		}

		levelEnd = false;
		// Resets time scale so the level runs at normal speed even if the previous scene left it
		// paused or slowed.
		Time.timeScale = 1f;
		
		if (arrow != null) 
		{
			arrow.position = new Vector3 (allParkings [0].transform.position.x, allParkings [0].transform.position.y + 5f, allParkings [0].transform.position.z);
		}
		
		// Lifetime play counter in PlayerPrefs, incremented once per level start.
		int playcount = PlayerPrefs.GetInt ("playcount", 0);
		
		PlayerPrefs.SetInt ("playcount", playcount + 1);
		
		starsCount = 0;
		gotHitwithAi = false;
		
		if (!isFreeMode) 
		{
			currentParkingspot = allParkings [0].gameObject;
		}
		
		GameConstants.citydamage = 0;
		GameConstants.signaldemage = 0;
		GameConstants.gameplayCount ++;
		
		// The map is looked up by name and kept hidden until something else shows it.
		if (GameObject.Find ("Map") != null) 
		{
			map = GameObject.Find ("Map");
			map.SetActive (false);
		}
		
		RALVENIXGameConstants.GamePlayCounter++;
		RALVENIXFirebaseHelper.LogFireBaseEvent ("gameplay", "gplay_count", RALVENIXGameConstants.GamePlayCounter, false);
		
		// Logged only once per install, because the PlayerPrefs key is written the first time.
		if (RALVENIXGameConstants.gameMode == GameMode.Academy && CurrentLevelNumber == 1 && !PlayerPrefs.HasKey ("FTUE_start_level_1")) 
		{
			PlayerPrefs.SetString ("FTUE_start_level_1", "oneTime");
			RALVENIXFirebaseHelper.LogFireBaseEvent ("ftue_start_level_1", "tap", "tap", false);
		}

		RALVENIXGameConstants.currentStarCount = 0;

		if(Cars.instance)
		{
			// Points the fog's character at the steering wheel of Cars.instance.
			VolumetricFogAndMist.VolumetricFog.instance.character = Cars.instance.steeringWheel.gameObject;
		}
	}

	#endregion

	// To Display Off Screen position markers for correct parking position.
	void OnDrawGizmos()
	{
		// carsContainer is assigned only in Start, so in the editor these gizmos draw only during
		// play. The spawn point is green, spots are blue, checkpoints red and the path between
		// spots yellow.
		if (!carsContainer) 
		{
			return;
		}

		if (ShowParkingPath && carsContainer.allCars.Length > 0) 
		{
			Gizmos.color = Color.green;
			carsContainer = FindObjectOfType<AllCarsContainer> ();
			Gizmos.DrawSphere (carsContainer.allCars [0].transform.position, 2f);
			Gizmos.DrawLine (carsContainer.allCars [0].transform.position, allParkings [0].transform.position);
			
			for (int i = 0; i < allParkings.Length; i++) 
			{
				Gizmos.color = new Color (Color.blue.r, Color.blue.g, Color.blue.b, 0.5f);

				if (allParkings [i]._checkpoint)
					Gizmos.color = new Color (Color.red.r, Color.red.g, Color.red.b, 0.5f);
				
				
				Gizmos.DrawSphere (allParkings [i].transform.position, 2f);
				
				// Links each spot to the next; the last spot has no following line.
				if (i < allParkings.Length - 1 && allParkings [i] && allParkings [i + 1] && allParkings.Length > 0) 
				{
					Gizmos.color = new Color (Color.yellow.r, Color.yellow.g, Color.yellow.b, 0.5f);
					
					if (i < allParkings.Length - 1)
						Gizmos.DrawLine (allParkings [i].transform.position, allParkings [i + 1].transform.position);
				}
			}
		}
	}

	public void InstantiateAssetBundleCarDependency(AssetBundleRequest request)
	{
        // The dependency-loading coroutine runs on this component, so it stops if this object is
        // destroyed.
        StartCoroutine(LevelPackManager.Instance.LoadDependencyForInGame(request));
    }

	/// <summary>
	/// Spawns a loaded bundle car with the same offset and setup as the prefab path in Start. The
	/// loop does not break, so the last matching entry sets health and speed.
	/// </summary>
	public void InstantiateAssetBundleCar(GameObject carGO)
	{
        Debug.Log("IABC");

        GameObject carObject = Instantiate(carGO,
                                             carsContainer.allCars[0].transform.position,
                                             carsContainer.allCars[0].transform.rotation);

        carObject.transform.position = new Vector3(carObject.transform.position.x,
                                                   carObject.transform.position.y + 0.55f,
                                                   carObject.transform.position.z);
        
        carObject.SetActive(true);
        
        Debug.Log("IABC SetActive");


        myCar = carObject.GetComponent<VehicleControl>();
        curCar = carObject.GetComponent<Cars>();
        myCarRigidbody = myCar.GetComponent<Rigidbody>();
        
        for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
        {
            if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName == RALVENIXGameConstants.CurrentCar)
            {
                maxDamage = CarDynamicData.carDynamicData.SortedDynamicCars[i]._Health;

                myCar.maxSpeed = CarDynamicData.carDynamicData.SortedDynamicCars[i]._Speed;
            }
        }
        
        print("Max damage " + maxDamage);
    }

	/// <summary>
	/// Waits half a second, then spawns request.asset as the car. The asset must be a GameObject,
	/// since the cast returns null for anything else.
	/// </summary>
	IEnumerator DelayInstantiateAssetBundleCar(AssetBundleRequest request)
	{
		yield return new WaitForSeconds(0.5f);

		GameObject carObject = Instantiate(request.asset,
		                          carsContainer.allCars[0].transform.position,
		                          carsContainer.allCars[0].transform.rotation) as GameObject;
		
		carObject.transform.position = new Vector3(carObject.transform.position.x,
		                                           carObject.transform.position.y + 0.55f,
		                                           carObject.transform.position.z);
		
		carObject.SetActive(true);
		
		myCar = carObject.GetComponent<VehicleControl> ();
		curCar = carObject.GetComponent<Cars> ();
		myCarRigidbody = myCar.GetComponent<Rigidbody> ();

		for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++) 
		{
			if (CarDynamicData.carDynamicData.SortedDynamicCars [i]._CarName == RALVENIXGameConstants.CurrentCar) 
			{
				maxDamage = CarDynamicData.carDynamicData.SortedDynamicCars [i]._Health;
				
				myCar.maxSpeed = CarDynamicData.carDynamicData.SortedDynamicCars [i]._Speed;
			}
		}
		
		print ("Max damage " + maxDamage);
	}
	
	/// <summary>
	/// Rotates the cam mission.
	/// </summary>
	void RotateCamMission()
	{
		// Camera.main must carry CarCameras; the HUD scene is added on top of the level.
		Camera.main.GetComponent<CarCameras>().StartCam();
		
		Application.LoadLevelAdditive ("HUD");
	}

	/// <summary>
	/// Starts the audio.
	/// </summary>
	void StartAudio()
	{

	}
	
	// Update is called once per frame
	void Update()
	{
		switch (currentGameState) 
		{

		case AllGameStates.WAITING:
			// Any touch or left click starts play.
			if (Input.touchCount > 0 || Input.GetMouseButtonDown (0)) 
			{
				currentGameState = AllGameStates.INGAME;
			}

			break;
			
		case AllGameStates.INGAME:

			// Escape pauses when not paused, otherwise resumes through Pause.pause.
			if (Input.GetKeyDown(KeyCode.Escape) && UIManager.ui != null) 
			{
				if (Pause.inPause == false) 
				{
					UIManager.ui._Pause ();
				}
				else if(Pause.pause)
				{
					Pause.pause.Resume();
				}
			}
			

			#region control types

			if (RALVENIXGameConstants.CurrentControlType == ControlType.TILTACCELEROMETER) 
			{
				if(myCar != null)
				{
					// Multiplying x by its own absolute value squares the tilt but keeps its sign,
					// so small tilts barely steer. Example: x 0.5 gives 0.25 and x 0.1 gives 0.01,
					// before the sensitivity and the factor 2. tiltSensitivity must be a valid
					// index into sensitivity.
					myCar.CarSteer(Input.acceleration.x * Mathf.Abs(Input.acceleration.x) * RALVENIXGameConstants.sensitivity[RALVENIXGameConstants.tiltSensitivity] * 2f);
				}
				
				if (curCar != null && curCar.steeringWheel != null) 
				{
					// The wheel model turns by -steer * 200 degrees about its local z axis.
					curCar.steeringWheel.localEulerAngles = new Vector3 (curCar.steeringWheel.localEulerAngles.x,
					                                                     curCar.steeringWheel.localEulerAngles.y,
					                                                     -myCar.steer * 200f);
				}
			} 
			else if(RALVENIXGameConstants.CurrentControlType == ControlType.TOUCHBUTTONS)
			{
				if(myCar != null)
				{
					// The index is capped at 4, so the sensitivity array needs at least five
					// entries for this path.
					int tiltLevel = 0;
					if(RALVENIXGameConstants.tiltSensitivity >= 4)
					{
						tiltLevel = 4;
					}
					else
					{
						tiltLevel =  RALVENIXGameConstants.tiltSensitivity ;
					}
					// Lerp clamps t to 0..1, so the input scales with frame time. Example at 30
					// fps: t = 2 * 0.033 = 0.066, giving about 0.46 * buttonSensitivity before the
					// sensitivity factor.
					myCar.CarSteer(Mathf.Lerp (0, buttonSensitivity * 7f, 2f * Time.deltaTime) * RALVENIXGameConstants.sensitivity[tiltLevel]);
					if (curCar != null && curCar.steeringWheel != null) 
					{
						curCar.steeringWheel.localEulerAngles = new Vector3 (curCar.steeringWheel.localEulerAngles.x,
						                                                     curCar.steeringWheel.localEulerAngles.y,
						                                                     -myCar.steer * 200f);
					}
					
					// Once the steer angle passes ±180 degrees, the wheel model is pinned to ∓200
					// degrees, the sign of -steer * 200 above.
					if(myCar.steer * 200f > 180f && curCar.steeringWheel != null)
					{
						curCar.steeringWheel.localEulerAngles = new Vector3(curCar.steeringWheel.localEulerAngles.x,
						                                                    curCar.steeringWheel.localEulerAngles.y,
						                                                    -200f);
					}

					if(myCar.steer * 200f < -180f && curCar.steeringWheel != null)
					{
						curCar.steeringWheel.localEulerAngles = new Vector3(curCar.steeringWheel.localEulerAngles.x,
						                                                    curCar.steeringWheel.localEulerAngles.y,
						                                                    200f);
					}
				}
			}
			else 
			{
				if(myCar != null && UIManager.ui != null)
				{
					// On-screen wheel steering: the UI wheel angle is scaled by the chosen
					// sensitivity.
					myCar.CarSteer(UIManager.ui.steering.GetAngle() * RALVENIXGameConstants.sensitivity[RALVENIXGameConstants.tiltSensitivity]);
				}
				
				if (curCar != null && curCar.steeringWheel != null) 
				{
					curCar.steeringWheel.localEulerAngles = new Vector3 (curCar.steeringWheel.localEulerAngles.x,
					                                                     curCar.steeringWheel.localEulerAngles.y,
					                                                     -myCar.steer * 200f);
				}
			}
			#endregion
			
			// Ensuring when the game is in progress .
			if (myCarRigidbody != null) 
			{
				// Drag stays at zero while playing; the end states raise it to bring the car to
				// rest.
				myCarRigidbody.drag = 0f;
				myCarRigidbody.angularDrag = 0f;
			}
			
			// To win in editor press Left Shift .
			if (Application.platform == RuntimePlatform.OSXEditor && Input.GetKeyDown (KeyCode.LeftShift)) 
			{
				UIManager.ui.HideGoodText ();
				GameData.levelWon = true;
				currentGameState = AllGameStates.GAMEWIN;
				levelEnd = true;
			}
			
			// Updating the car speed to UI manager .
			if (UIManager.ui != null && myCar != null) 
			{
				UIManager.ui.UpdateSpeed (myCar.speed);
			}
			
			// Calculate time if the level has a time limit .
			if (hasTimer && !isTimetrial) 
			{
				// Wall-clock countdown from level load. Time trials and untimed levels use
				// settimer instead, which counts only scaled frame time.
				timeRemaining = maxTimeInSeconds - (int)Time.timeSinceLevelLoad + timeToStartGame;
			}
			else
			{
				settimer();
			}
			
			
			break;
			
		case AllGameStates.GAMELOSE:
			
			// In the macOS editor the revive panel appears on every loss, with no revived or
			// Extreme check.
			if (Application.platform == RuntimePlatform.OSXEditor) 
			{
				print("should show revive screen");
				Time.timeScale = 1f;

				if (myCarRigidbody != null) 
				{
					// Stops the car at once and sets high drag, and releases accelerator and brake
					// input so it stays still behind the panel.
					myCarRigidbody.velocity = Vector3.zero;
					myCarRigidbody.angularVelocity = Vector3.zero;
					myCarRigidbody.drag = 250f;
					myCarRigidbody.angularDrag = 200f;
					UIManager.ui.Accelerator(0f);
					UIManager.ui.Brake(0f);
				}

				if(currentGameState != AllGameStates.REVIVE)
				{
					// The panel's argument tells whether a rewarded video is available to watch.
					if(IronSource.Agent.isRewardedVideoAvailable())
                	{
						UIManager.ui.ShowRevivePanel(true);
					}
					else
					{
						UIManager.ui.ShowRevivePanel(false);
					}
				}

				currentGameState = AllGameStates.REVIVE;
				UIManager.ui.HideNotificationPanel();
			}
			else
			{
				// On devices only the first loss in a non-Extreme level offers a revive; later
				// losses and every Extreme loss fall to the game-over branch.
				if(!revived && RALVENIXGameConstants.gameMode != GameMode.Extreme)
				{
					print("should show revive screen");
					Time.timeScale = 1f;

					if (myCarRigidbody != null) 
					{
						myCarRigidbody.velocity = Vector3.zero;
						myCarRigidbody.angularVelocity = Vector3.zero;
						myCarRigidbody.drag = 250f;
						myCarRigidbody.angularDrag = 200f;
						UIManager.ui.Accelerator(0f);
						UIManager.ui.Brake(0f);
					}

					if(currentGameState != AllGameStates.REVIVE)
					{
						if(IronSource.Agent.isRewardedVideoAvailable())
						{
							UIManager.ui.ShowRevivePanel(true);
						}
						else
						{
							UIManager.ui.ShowRevivePanel(false);
						}
					}

					currentGameState = AllGameStates.REVIVE;
					revived = true;
					UIManager.ui.HideNotificationPanel();
				}
				else
				{
					// Final loss: marks the game over, silences the car, shows zero stars and
					// replaces the level with the GameOver scene.
					gameOver = true;
					UIManager.ui.ShowRevivePanel (false);
					levelEnd = true;
					myCar.GetComponent<AudioSource> ().enabled = false;
					UIManager.ui.HideOnScreenUI ();
					UIManager.ui.HideNotificationPanel();
					RALVENIXGameConstants.Level_win_lose = false;
					UIManager.ui.UpdateStars (0);
					
					if (GameObject.Find ("Rate us Button") != null) 
					{
						GameObject.Find ("Rate us Button").SetActive (false);
					}
					
					currentGameState = AllGameStates.OTHER;
					
					RALVENIXGameConstants.noOfRulesNotFollowed = 0;
					
					RALVENIXGameConstants.Level_win_lose = false;
				
					SceneManager.LoadScene("GameOver");
				}
			}
			
			break;
			
		case AllGameStates.GAMEWIN:

			// Runs for one frame, since the state moves to OTHER below before the InterimScreen
			// scene loads.
			gameOver = true;
			RALVENIXGameConstants.Level_win_lose = true;

			// Stars must be set before CalculateCoinsbasedOnStars, which reads currentStarCount.
			RALVENIXGameConstants.currentStarCount = StarCalculatorBasedOnRulesFollowed ();
			
			// Wins are counted only for days 1 to 3; other day values fall through without
			// counting.
			switch ((int)DateMaster.instance.returnDays ())
			{

			case 1:
				RALVENIXGameConstants.RateUs_3_StarCountDay_1++;
				break;
				
			case 2:
				RALVENIXGameConstants.RateUs_3_StarCountDay_2++;
				break;
				
			case 3:
				RALVENIXGameConstants.RateUs_3_StarCountDay_3++;
				break;
				
			default:
				break;
				
			}

			// XP is stars times the multiplier; with a multiplier of 10, three stars give 30.
			RALVENIXGameConstants.XPEarned = RALVENIXGameConstants.currentStarCount * RALVENIXGameConstants.XPMultiplier;
			RALVENIXGameConstants.totalStarCount += RALVENIXGameConstants.currentStarCount;

			CalculateCoinsbasedOnStars ();
			SaveUnlockedCars ();
			UIManager.ui.HideNotificationPanel();
			UIManager.ui.HideOnScreenUI ();
			RALVENIXGameConstants.noOfRulesNotFollowed = 0;
			currentGameState = AllGameStates.OTHER;


            // Progress is processed before PlayerPrefs.Save so the completed-level data is written
            // with it.
            GameHelper.ProcessCurrentLevelComplete();

            PlayerPrefs.Save();
			
			if (RALVENIXGameConstants.gameMode == GameMode.Academy) 
			{
				ACADEMYDIFFICULTY difficulty = ((AcademyLevel)LevelManager.Instance.Level).Difficulty;
				
				// When every level of this difficulty is won, the next difficulty is unlocked only
				// if the enum defines one more value; the top difficulty unlocks nothing and only
				// grants its achievement.
				if (LevelDataManager.instance.GetTotalLevelsWonForDifficulty (difficulty) == LevelDataManager.instance.GetTotalLevelsForDifficulty (difficulty)) 
				{
					if(Enum.IsDefined(typeof(ACADEMYDIFFICULTY), ((int)difficulty) + 1))
					{
						P31Prefs.setBool (RALVENIXGameConstants.KEY_ISDIFFICULTYUNLOCKED + ((ACADEMYDIFFICULTY)((int)difficulty + 1)).ToString (), true);
					}

					switch(difficulty)
					{
					case ACADEMYDIFFICULTY.NOVICE:
						GameServicesHelper.UnlockAchievements ("YOUR_ACHIEVEMENT_ID_NOVICE");
						break;
					case ACADEMYDIFFICULTY.SKILLED:
						GameServicesHelper.UnlockAchievements ("YOUR_ACHIEVEMENT_ID_SKILLED");
						break;
					case ACADEMYDIFFICULTY.SEASONED:
						GameServicesHelper.UnlockAchievements ("YOUR_ACHIEVEMENT_ID_SEASONED");
						break;
					case ACADEMYDIFFICULTY.PROFICIENT:
						GameServicesHelper.UnlockAchievements ("YOUR_ACHIEVEMENT_ID_PROFICIENT");
						break;
					case ACADEMYDIFFICULTY.ADVANCED:
						GameServicesHelper.UnlockAchievements ("YOUR_ACHIEVEMENT_ID_ADVANCED");
						break;
					case ACADEMYDIFFICULTY.EXPERT:
						GameServicesHelper.UnlockAchievements ("YOUR_ACHIEVEMENT_ID_EXPERT");
						break;
					}
				}
			}

			// Extreme grants its achievement only when the won level is the last one in its world.
			if (RALVENIXGameConstants.gameMode == GameMode.Extreme && GameFramework.GameStructure.Game.GameHelper.IsCurrentLevelLastInWorld()) 
			{
				GameServicesHelper.UnlockAchievements ("YOUR_ACHIEVEMENT_ID_EXTREME");
			}
			
			SceneManager.LoadScene("InterimScreen");
			
			break;
			
		case AllGameStates.REVIVE:
			
			Time.timeScale = 1f;
			
			// Drag rises by 100 per second until it reaches 250; from zero that takes 2.5 s.
			if (myCarRigidbody.drag < 250f) 
			{
				myCarRigidbody.drag += Time.deltaTime * 100f;
				myCarRigidbody.angularDrag += Time.deltaTime * 100f;
			}
			
			Time.timeScale = 1f;
			
			// RevivePopUp.instance must exist. Once its countdown is no longer running, the loss
			// is logged as time_over and the GameOver scene replaces the level.
			if (!RevivePopUp.instance.isCounting) 
			{
				RALVENIXFirebaseHelper.LogFireBaseEvent ("revive_popup_shown", "chapter_name", RALVENIXGameConstants.gameModePlayed.ToString().ToLower(), false);

				if (RALVENIXGameConstants.gameModePlayed == GameMode.Academy) 
				{
					RALVENIXFirebaseHelper.LogFireBaseEvent ("revive_popup_shown", "chapter_played", RALVENIXGameConstants.difficultyPlayed.ToString().ToLower (), false);
				} 
				else if (RALVENIXGameConstants.gameModePlayed == GameMode.Extreme)
				{
					RALVENIXFirebaseHelper.LogFireBaseEvent ("revive_popup_shown", "chapter_played", "extreme", false);
				}
				else
				{
					RALVENIXFirebaseHelper.LogFireBaseEvent ("revive_popup_shown", "chapter_played", "day", false);
				}

				RALVENIXFirebaseHelper.LogFireBaseEvent ("revive_popup_shown", "current_level_played", RALVENIXGameConstants.LastPlayedLevelNo, false);

				RALVENIXFirebaseHelper.LogFireBaseEvent ("revive_popup_shown", "action", "time_over", true);

				RALVENIXGameConstants.Level_win_lose = false;
				RALVENIXGameConstants.noOfRulesNotFollowed = 0;
				currentGameState = AllGameStates.GAMELOSE;
				SceneManager.LoadScene("GameOver");
			}
			
			break;
			
		case AllGameStates.OTHER:
			// Runs each frame while drag is below 250, which after a win is about 2.5 s. If a rule
			// was ignored, the lose screen's labels are rewritten; children 0, 1 and 3 must hold
			// Text components.
			if (myCarRigidbody.drag < 250f) 
			{
				if (this.ignoredRule) 
				{
					LevelEnd levelEnd = FindObjectOfType<LevelEnd>();

					if (GameConstants.constants.currentMode == GameConstants.Modes.Road_Signs) 
					{
						levelEnd.loseScreen.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "RETRY!";
						levelEnd.loseScreen.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().text = string.Empty;
						levelEnd.loseScreen.transform.GetChild(3).GetComponent<UnityEngine.UI.Text>().text = "FOLLOW THE RULES!";
						levelEnd.loseScreen.transform.GetChild(3).GetComponent<UnityEngine.UI.Text>().rectTransform.localScale = new Vector2(0.8f, 0.8f);
					}
					else 
					{
						levelEnd.loseScreen.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().text = string.Empty;
						levelEnd.loseScreen.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "CRASHED!";
						levelEnd.loseScreen.transform.GetChild(3).GetComponent<UnityEngine.UI.Text>().text = "TOO MANY ACCIDENTS!";
						levelEnd.loseScreen.transform.GetChild(3).GetComponent<UnityEngine.UI.Text>().rectTransform.localScale = new Vector2(0.8f, 0.8f);
					}
				}
				else 
				{
					LevelEnd levelEnd = FindObjectOfType<LevelEnd>();
				}

				myCarRigidbody.drag += Time.deltaTime * 100f;
				myCarRigidbody.angularDrag += Time.deltaTime * 100f;
			}



			break;
		}
	}
	
	/// <summary>
	/// Releases accelerator and brake whenever the app pauses or resumes, so input held at that
	/// moment does not carry over.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if (UIManager.ui != null) 
		{
			UIManager.ui.Accelerator (0f);
			UIManager.ui.Brake (0f);
		}
	}

	/// <summary>
	/// Same release on gaining or losing focus.
	/// </summary>
	void OnApplicationFocus(bool hasFocus)
	{
		if (UIManager.ui != null) 
		{
			UIManager.ui.Accelerator(0f);
			UIManager.ui.Brake(0f);
		}
	}
	
	/// <summary>
	/// Calculates the coins based on number of stars won .
	/// </summary>
	void CalculateCoinsbasedOnStars()
	{
		// Coin rewards are stored per mode as int arrays under "<mode>_star_1" to "_star_3", one
		// entry per level, read at CurrentLevelNumber - 1.
		int[] coinsCountFor1Star = PlayerPrefsX.GetIntArray (RALVENIXGameConstants.gameMode.ToString () + "_star_1");
		int[] coinsCountFor2Star = PlayerPrefsX.GetIntArray (RALVENIXGameConstants.gameMode.ToString () + "_star_2");
		int[] coinsCountFor3Star = PlayerPrefsX.GetIntArray (RALVENIXGameConstants.gameMode.ToString () + "_star_3");
		
		if (RALVENIXGameConstants.currentStarCount == 1) 
		{
			// Stars are marked cumulatively, and only when the highest star of this result is not
			// yet won. With zero stars no branch runs and the reward stays 0 from Awake. The Stars
			// counter grows on every win, replays included.
			if(!LevelManager.Instance.Level.IsStarWon(1))
			{
				LevelManager.Instance.Level.StarWon(1, true);
			}
			
			RALVENIXGameConstants.rewardedCoinsEarned = coinsCountFor1Star [CurrentLevelNumber - 1];
			GameManager.Instance.Player.GetCounter ("Stars").Increase (RALVENIXGameConstants.currentStarCount);
		}
		
		
		if (RALVENIXGameConstants.currentStarCount == 2) 
		{
			if(!LevelManager.Instance.Level.IsStarWon(2))
			{
				LevelManager.Instance.Level.StarWon(1, true);
				LevelManager.Instance.Level.StarWon(2, true);
			}
			
			RALVENIXGameConstants.rewardedCoinsEarned = coinsCountFor2Star [CurrentLevelNumber - 1];
			GameManager.Instance.Player.GetCounter ("Stars").Increase (RALVENIXGameConstants.currentStarCount);
		}
		
		if (RALVENIXGameConstants.currentStarCount == 3) 
		{
			if(!LevelManager.Instance.Level.IsStarWon(3))
			{
				LevelManager.Instance.Level.StarWon(1, true);
				LevelManager.Instance.Level.StarWon(2, true);
				LevelManager.Instance.Level.StarWon(3, true);
			}
			
			RALVENIXGameConstants.rewardedCoinsEarned = coinsCountFor3Star [CurrentLevelNumber - 1];
			GameManager.Instance.Player.GetCounter ("Stars").Increase (RALVENIXGameConstants.currentStarCount);
		}
		
		LevelManager.Instance.Level.UpdatePlayerPrefs ();
		
		Debug.Log ("totalStarCount " + RALVENIXGameConstants.totalStarCount);
		ScoreManager.UpdateCoinBalance (RALVENIXGameConstants.rewardedCoinsEarned);
		RALVENIXGameConstants.CoinsEarned += RALVENIXGameConstants.rewardedCoinsEarned;
		
		// The extra payout is totallevelCoinsEarned times (multiplier - 1), truncated. Example: 40
		// coins with multiplier 1.5 give 20; a multiplier of 1 gives 0.
		float[] multiplierFromPrefsForCurrentLevel = PlayerPrefsX.GetFloatArray (RALVENIXGameConstants.gameMode.ToString () + "_multiplier");

		RALVENIXGameConstants.ExtraEarnings = (int) (RALVENIXGameConstants.totallevelCoinsEarned * (multiplierFromPrefsForCurrentLevel [CurrentLevelNumber - 1] - 1));
		ScoreManager.UpdateCoinBalance (RALVENIXGameConstants.ExtraEarnings);
		RALVENIXGameConstants.CoinsEarned += RALVENIXGameConstants.ExtraEarnings;
		
		// Reports the running total of coins earned as a user property.
		RALVENIXFirebaseHelper.UserProperty ("total_coins_earned", RALVENIXGameConstants.CoinsEarned.ToString ());
		
		// Player and level data are written to preferences and then saved.
		GameManager.Instance.Player.UpdatePlayerPrefs ();
		
		GameFramework.Preferences.PreferencesFactory.Save ();
		
	}
	
	public void Parked(int parkingNumber,string message,bool isCheckpoint)
	{
		// Recorded on every call, even outside INGAME or when the spot is not cleared.
		currentParkingNumber = parkingNumber;
		bool last = true;
		
		if (currentGameState == AllGameStates.INGAME) 
		{
			// A normal spot counts only when the car has almost stopped, below 0.2 units per
			// second; checkpoints below need no stop.
			if (myCarRigidbody.velocity.magnitude < .2f && !isCheckpoint)
			{
				if (parkingNumber == 0) 
				{
					allParkings[parkingNumber].enabled = false;
					UIManager.ui.ShowGoodText();
				}
				
				// If the previous parking spot is inactive than to avoid cheating mechanism of  
				// hitting the next parking spot without hitting the previous one player wont be successful .
				else if(allParkings[parkingNumber - 1].enabled == false)
				{
					allParkings[parkingNumber].enabled = false;
					UIManager.ui.ShowGoodText();
				}
				
				// Show notification .
				if(message != string.Empty)
				{
					UIManager.ui.ShowNotificationPanel(message, true);
				}
				
				// setting the arrow position .
				if (parkingNumber < allParkings.Length - 1 && allParkings[parkingNumber].enabled == false && allParkings [parkingNumber + 1].enabled == true) 
				{
					if (arrow != null) 
					{
						arrow.position = new Vector3 (allParkings [parkingNumber+1].transform.position.x,
						                              allParkings [parkingNumber+1].transform.position.y + 5f,
						                              allParkings [parkingNumber+1].transform.position.z);
					}
					
					allParkings [parkingNumber + 1].gameObject.SetActive(true);
					currentParkingspot = allParkings[parkingNumber + 1].gameObject;
					// Disabling and re-enabling runs the compass's OnDisable and OnEnable again
					// after the target changed.
					tempCompass.enabled = false;
					tempCompass.enabled = true;

					#region for time trial games

					if (isTimetrial)
					{
						// The increment happens before the call, so the trial receives the new
						// count.
						tt.carchanging(successCount += 1);
					}

					#endregion

					// When the next spot asks for a reverse pointer, the pointer aims at its
					// compass reference, or at the spot itself if none is set.
					compassReference = allParkings[parkingNumber + 1].GetComponent<MainParker>().refrence_for_compass;

					if(allParkings[parkingNumber+1].GetComponent<MainParker>().showReversePointer == true)
					{
						if(compassReference != null)
						{
							_displayPointer (compassReference.transform);
						}
						else
						{
							Debug.Log("No tranform object has been found for compass");
							_displayPointer (allParkings [parkingNumber + 1].gameObject.transform);
						}
					}
					// Inside this branch parkingNumber is always below the array length, so the
					// cleared spot is always hidden.
					if(parkingNumber != allParkings.Length)
					{
						allParkings[parkingNumber].gameObject.SetActive(false);
					}
				}
			}
			
			else if(isCheckpoint)
            {
				Debug.Log("isCheckpoint");
				tempCompass.enabled = false;
				tempCompass.enabled = true;
				
				if(parkingNumber == 0)
				{
					allParkings[parkingNumber].enabled = false;
				}
				
				// If the previous parking spot is inactive than to avoid cheating mechanism of  
				// hitting the next parking spot without hitting the previous one player wont be successful .
				else if(allParkings[parkingNumber - 1].enabled == false)
				{
					allParkings[parkingNumber].enabled = false;
				}

				// On multi-parking levels each checkpoint switches the driven car.
				if(multiParkingLevel)
				{
					switchCar.Switch();
				}
				
				// Show notification .
				if(message != string.Empty)
				{
					UIManager.ui.ShowNotificationPanel(message, true);
				}
				
				// setting the arrow position .
				if (parkingNumber < allParkings.Length - 1 && allParkings[parkingNumber].enabled == false && allParkings [parkingNumber + 1].enabled == true) 
				{
					if (arrow != null) 
					{
						arrow.position = new Vector3 (allParkings [parkingNumber+1].transform.position.x,
						                              allParkings [parkingNumber+1].transform.position.y + 5f,
						                              allParkings [parkingNumber+1].transform.position.z);
					}
					
					allParkings [parkingNumber + 1].gameObject.SetActive(true);
					currentParkingspot = allParkings[parkingNumber + 1].gameObject;

					if(parkingNumber != allParkings.Length)
					{
						allParkings[parkingNumber].gameObject.SetActive(false);
					}


				}
			}

			// The level is won only when no spot is still enabled; since spots clear in order,
			// this means the last one was reached.
			for (int i = 0; i < allParkings.Length; i++) 
			{
				if(allParkings[i].enabled == true)
				{
					last = false;
				}
			}
			
			// that means last parking is hit and player is ready to win the level . 
			if (last) 
			{
				UIManager.ui.HideGoodText();
				GameData.levelWon = true;
				print ("canWin");
				currentGameState = AllGameStates.GAMEWIN;
				levelEnd = true;
			}
		}
	}

	/// <summary>
	/// Ends the level as a win, with the same steps Parked takes; the GAMEWIN branch of Update does
	/// the scoring on the next frame.
	/// </summary>
	public void WinTheGame()
	{
		UIManager.ui.HideGoodText();
		GameData.levelWon = true;
		print ("canWin");
		currentGameState = AllGameStates.GAMEWIN;
		levelEnd = true;
	}

	public void CheckParkingSpotType(int parkingNo)
	{
		// Numbers outside the spot array are ignored. ENTER spots pass their exit position to the
		// character manager; EXIT spots start the enter coroutine after 0.2 s.
		if (parkingNo < allParkings.Length) 
		{
			PSCharacterAnimationSettings pSCharacterAnimationSettings = allParkings [parkingNo].GetComponent<PSCharacterAnimationSettings>();
		
			if (pSCharacterAnimationSettings) 
			{
				if (pSCharacterAnimationSettings.parkType == ParkingType.ENTER) 
				{
					VehicleCharacterSettings.instance._characterManager.EntryPositionFromParking = pSCharacterAnimationSettings.EntryExitPos; 
				} 
				else if (pSCharacterAnimationSettings.parkType == ParkingType.EXIT) 
				{
					StartCoroutine (VehicleCharacterSettings.instance._characterManager.VehicleEnter (0.2f));
				}
			}
		}
	}

	// Timer function .
	public void settimer()
	{
		// Counts scaled frame time, so it stands still while timeScale is 0. The remainder
		// truncates: a timer of 35.7 with a limit of 120 gives 85.
		timer = timer + Time.deltaTime;
		timeRemaining = maxTimeInSeconds - (int)timer;
	}

	// Level was won/lost go to Start Game scene where proper message would be shown .
	public void gamecomplete()
	{
		Next();
	}
	
	// Go to start game scene .
	public void Next()
	{
		// Adds the Loading scene on top of the current one.
		Application.LoadLevelAdditive ("Loading");
	}
	
	public void TimeUp()
	{
		// The lose reason is set before the GameOver load so that scene can read it.
		GameData.reasonToLose = "Time Up";
		SceneManager.LoadScene ("GameOver");
		levelEnd = true;
	}

	#region Running Compass
	
	public void _displayPointer(Transform target)
	{
		Debug.Log ("it came to display");
		// SendMessage by default logs an error when nothing on the target handles EnablePointer.
		if (!manualSelect) 
		{
			tempObject.SendMessage ("EnablePointer", target);
		}
		else
		{
			carsContainer.allCars[carCounter].SendMessage ("EnablePointer",target);
		}
	}

	#endregion

	/// <summary>
	/// Saves the unlocked cars.
	/// </summary>
	public void SaveUnlockedCars()
	{
		// Only flushes PlayerPrefs; the unlock data must already have been written.
		PlayerPrefs.Save ();
	}

	public void chagecarfortimetrial(GameObject car)
	{
		// Only control and physics move to the new car; curCar keeps the old one, so the steering
		// wheel animation stays on it.
		myCar = car.GetComponent<VehicleControl>();
		myCarRigidbody = car.GetComponent<Rigidbody>();
	}
	
	private string GetDuration()
	{
		// Sorts elapsed seconds into 30-second labels. Boundaries: 30.0 gives "0 - 30" and 30.5
		// gives "31 - 60"; exactly 270 gives "241 - 270"; above 300 gives "300+".
		if(Time.timeSinceLevelLoad >= 0 && Time.timeSinceLevelLoad <= 30)
		{
			return "0 - 30";
		}
		else if (Time.timeSinceLevelLoad > 30 && Time.timeSinceLevelLoad <= 60)
		{
			return "31 - 60";
		}
		else if (Time.timeSinceLevelLoad > 60 && Time.timeSinceLevelLoad <= 90)
		{
			return "61 - 90";
		}
		else if (Time.timeSinceLevelLoad > 90 && Time.timeSinceLevelLoad <= 120)
		{
			return "91 - 120";
		}
		else if (Time.timeSinceLevelLoad > 120 && Time.timeSinceLevelLoad <= 150)
		{
			return "121 - 150";
		}
		else if (Time.timeSinceLevelLoad > 150 && Time.timeSinceLevelLoad <= 180)
		{
			return "151 - 180";
		}
		else if (Time.timeSinceLevelLoad > 180 && Time.timeSinceLevelLoad <= 210)
		{
			return "181 - 210";
		}
		else if (Time.timeSinceLevelLoad > 210 && Time.timeSinceLevelLoad <= 240)
		{
			return "211 - 240";
		}
		else if (Time.timeSinceLevelLoad > 240 && Time.timeSinceLevelLoad <= 270)
		{
			return "241 - 270";
		}
		else if (Time.timeSinceLevelLoad >= 270 && Time.timeSinceLevelLoad <= 300)
		{
			return "270 - 300";
		}

		return "300+";
	}

	public bool GetLoadedSceneByName(string name)
	{
		// Checks every loaded scene, additive ones included, and returns true on the first name
		// match.
		for (int i = 0 ; i < SceneManager.sceneCount ; i ++)
		{
			if (SceneManager.GetSceneAt (i).name == name)
			{
				return true;
			}
		}

		return false;
	}

	private enum DOWNLOAD_ASSET_TYPE
	{
		PACK_1, PACK_2, PACK_3,ASSET_TYPE_NONE
	}

	private DOWNLOAD_ASSET_TYPE assetType = DOWNLOAD_ASSET_TYPE.ASSET_TYPE_NONE;

	public void SwitchCar(int carIndex)
	{
		// carIndex must be a valid index into the TimeTrail's cars, and a TimeTrail must be in the
		// scene. The chosen car is activated at unit scale and takes over control; curCar is left
		// unchanged.
		carNumber = PlayerPrefs.GetInt ("Car", 0);

		// carIndex must be a valid index into the TimeTrail's cars array, and a TimeTrail must exist in
		// the scene.
		GameObject carObject = FindObjectOfType<TimeTrail>().cars[carIndex];

		carObject.SetActive(true);
		carObject.transform.localScale = Vector3.one;

		myCar = carObject.GetComponent<VehicleControl>();
		myCarRigidbody = myCar.GetComponent<Rigidbody>();
	}

	string persistentPath;

	private int StarCalculatorBasedOnRulesFollowed()
	{
		// Never returns 0. Levels with no rules get 2 stars. Example: 10 rules with 2 broken is
		// 80%, which gives 2 stars if the 3-star threshold is 90 and the 2-star one 60. A one-rule
		// level that falls below the 2-star threshold still gets 2.
		if (this.totalNoOfRules <= 0) 
		{
			return 2;
		}

		float tempValue = this.totalNoOfRules - RALVENIXGameConstants.noOfRulesNotFollowed;

		if(tempValue < 0)
		{
			tempValue = 0;
		}

		float percent = (tempValue / this.totalNoOfRules) * 100f;

		if (percent >= RALVENIXGameConstants.percent3_Star) 
		{
			return 3;
		} 
		else if (percent < RALVENIXGameConstants.percent3_Star && percent >= RALVENIXGameConstants.percent2_Star)
		{ 
			return 2;
		} 
		else 
		{
			if (this.totalNoOfRules == 1) 
			{
				return 2;
			}
			return 1;
		}
	}

	#region new commit

	[HideInInspector]
	public int totalFreeDriveCoinsEarned;
	
	/// <summary>
	/// Filled in Awake from the "&lt;mode&gt;_rules" array; stays 0 in free mode.
	/// </summary>
	public int totalNoOfRules;
	
	GameObject compassReference;
	
	public Compass tempCompass;

	int starsCount;

	/// <summary>
	/// The old coins balance for level end list item animation.
	/// </summary>
	[HideInInspector]
	public int oldCoinsBalance = 0;

	/// <summary>
	/// The current parking number.
	/// only used to deternimal where the car crashed, not used in logic . .
	/// </summary>
	[HideInInspector]
	public int currentParkingNumber;

	/// <summary>
	/// Elapsed time used by the timer.
	/// </summary>
	[HideInInspector]
	public float timer;

	/// <summary>
	/// Reset in Start.
	/// </summary>
	[HideInInspector]
	public bool gotHitwithAi;
	#endregion

	/// <summary>
	/// Static so other scripts see it; Awake sets it false, and a win or the final loss sets it
	/// true.
	/// </summary>
	public static bool gameOver = false;
}
