/*
 * Shows the car-unlock popup with a 3D preview. Start hides the "InterimCanvas" object and shows
 * popup1 or popup2 from GameConstants.popupNumber. It picks the car whose index in
 * SortedDynamicCars equals the unlock popup number and loads that car's prefab from Resources at
 * CarPos_Ros. It then shrinks the preview and shows the coin price. OK tears the popup down and
 * restores the interim screen, while DriveNow charges the coins and stores the car as unlocked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Prime31;

public class NewCarUnlocked : MonoBehaviour {

    public Text notificationText;
    public Image notificationImage;
    public Text subHeader;
    public Image carImage;
    /// <summary>
    /// Only the first instance is kept; Awake destroys the GameObject of any later one.
    /// </summary>
    public static NewCarUnlocked instance;
    public GameObject freeDriveImage;
    public GameObject popup1;
    public GameObject popup2;
    public bool CarUnlockPopUpActive;
    public Transform CarPos_Ros;
    public Text NewCarCoinsText;

    GameObject interimCanvas;
    GameObject CarToDisplay;
    int CarNoToinstantiate;
    /// <summary>
    /// Index of the next car shown by ForceDisplayCar; it cycles from 0 to 24.
    /// </summary>
    int forced_CarNumb;

    // Use this for initialization
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }
        CarUnlockPopUpActive = true;
    }
    void Start () {

        interimCanvas = GameObject.Find("InterimCanvas");
        interimCanvas.SetActive(false);

        if(GameConstants.popupNumber ==1)
        {
            popup1.SetActive(true);
        }
        else if (GameConstants.popupNumber == 2)
        {
            popup2.SetActive(true);
        }


        // If the popup number is outside the list, CarNoToinstantiate keeps its default of 0 and
        // the first car is shown.
        for (int CarCount = 0; CarCount < CarDynamicData.carDynamicData.SortedDynamicCars.Count; CarCount++)
        {
            if (RALVENIXGameConstants.CarUnlockPopUpNumber == CarCount)
            {
                CarNoToinstantiate = CarCount;
                Debug.Log("Car popup unlocked - " + CarDynamicData.carDynamicData.SortedDynamicCars[CarCount]._CarName + " Purchased - " + CarDynamicData.carDynamicData.SortedDynamicCars[CarCount]._IsCarUnlocked);
            }


        }

        //Instantiating new car prefab
        CarToDisplay = Instantiate(Resources.Load("CarsPrefab/" + CarDynamicData.carDynamicData.SortedDynamicCars[CarNoToinstantiate]._CarName), CarPos_Ros.position, CarPos_Ros.rotation) as GameObject;
        if (CarToDisplay.transform.Find("Interior") != null)
        {
            CarToDisplay.transform.Find("Interior").gameObject.SetActive(false);
        }
        // Instantiate adds "(Clone)" to the prefab name, which is why the names compared here
        // carry that suffix. The listed buses and trucks are scaled to 0.2 and every other car to
        // 0.3.
        if(CarToDisplay.GetComponent<Cars>().name == "Minibird_Bus(Clone)" || CarToDisplay.GetComponent<Cars>().name == "Monster_Bus(Clone)" || CarToDisplay.GetComponent<Cars>().name == "Topsy_Turvy_Bus(Clone)" ||
            CarToDisplay.GetComponent<Cars>().name == "Fire_Truck(Clone)" || CarToDisplay.GetComponent<Cars>().name == "Food_Truck(Clone)" )
        {
            CarToDisplay.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        }
        else
        {
            CarToDisplay.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        }
        NewCarCoinsText.text = "Unlock this car with " + CarDynamicData.carDynamicData.SortedDynamicCars[CarNoToinstantiate]._CoinValue.ToString() + " coins.";
    }
    
    
    /// <summary>
    /// Replaces the preview with car forced_CarNumb and then advances the index. Once car 24 has
    /// been shown, the index wraps to 0. The police car gets its own 0.4 scale.
    /// </summary>
    public void ForceDisplayCar()
    {
        Destroy(CarToDisplay);
        CarToDisplay = Instantiate(Resources.Load("CarsPrefab/" + CarDynamicData.carDynamicData.SortedDynamicCars[forced_CarNumb]._CarName), CarPos_Ros.position, CarPos_Ros.rotation) as GameObject;
        CarToDisplay.transform.Find("Interior").gameObject.SetActive(false);

        if (CarToDisplay.GetComponent<Cars>().name == "Minibird_Bus(Clone)" || CarToDisplay.GetComponent<Cars>().name == "Monster_Bus(Clone)" || CarToDisplay.GetComponent<Cars>().name == "Topsy_Turvy_Bus(Clone)" ||
            CarToDisplay.GetComponent<Cars>().name == "Fire_Truck(Clone)" || CarToDisplay.GetComponent<Cars>().name == "Food_Truck(Clone)")
        {
            CarToDisplay.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        }
        else if(CarToDisplay.GetComponent<Cars>().name == "Ford_Mustang_1969_PoliceCar(Clone)")
        {
            CarToDisplay.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);          
        }
        else
        {
            CarToDisplay.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        }

        if(forced_CarNumb >= 24)
        {
            forced_CarNumb = 0;
        }
        else
        {
            forced_CarNumb++;
        }
       
    }

    /// <summary>
    /// Restores normal time scale and brings the interim canvas and car camera back before this
    /// popup and its preview car are destroyed.
    /// </summary>
    public void OK()
    {
        Time.timeScale = 1.0f;
        interimCanvas.SetActive(true);
        
        Destroy(this.gameObject);
        Destroy(CarToDisplay);
      
        InterimScreen.instance.carCamera.SetActive(true);

        RALVENIXGameConstants.CarUnlockBlip = true;
    }

    public void DriveNow()
    {
        // The car's coin value is passed negated; a 500-coin car calls UpdateCoinBalance(-500).
        ScoreManager.UpdateCoinBalance(-CarDynamicData.carDynamicData.SortedDynamicCars[CarNoToinstantiate]._CoinValue);
        
        P31Prefs.setBool("CarIsUnlock_" + CarDynamicData.carDynamicData.SortedDynamicCars[CarNoToinstantiate]._CarName, true);

        Debug.Log("Car Purchased " + CarDynamicData.carDynamicData.SortedDynamicCars[CarNoToinstantiate]._CarName);

        // PlayerPrefs.Save writes pending preference changes to disk right away, rather than
        // waiting for a normal quit.
        PlayerPrefs.Save();

        RALVENIXGameConstants.CarUnlockBlip = false;
    }
  
    /// <summary>
    /// After a short wait, loads the scene with build index 0 asynchronously.
    /// </summary>
    IEnumerator StartLevelDelayedMain()
    {
        yield return new WaitForSeconds(0.01f);
        Application.LoadLevelAsync(0);
    }

    public void Home()
    {
        FindObjectOfType<LevelEnd>().Home();
    }

    /// <summary>
    /// The "Loading" scene is added first; the target scene is loaded additively 0.1 seconds later
    /// by a coroutine started by name.
    /// </summary>
    public void StartLevel(string levelNo)
    {
        Application.LoadLevelAdditive("Loading");
        print("added loading scene");
        StartCoroutine("StartSceneCo", levelNo);
    }
    IEnumerator StartSceneCo(string levelno)
    {
        int temp = Random.Range(0, 1);
        yield return new WaitForSeconds(0.1f);
        UnityEngine.SceneManagement.SceneManager.LoadScene(levelno, UnityEngine.SceneManagement.LoadSceneMode.Additive);
    }
}
