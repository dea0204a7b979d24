using System.Xml.Serialization;
using UnityEngine;


[System.Serializable]
public class carUnlockStats
{
    public string minPlayerPrefs;
    public string maxPlayerPrefs;
    public int carNumber;
}
public class CarAndLevelUnlockManager : MonoBehaviour
{
    public static CarAndLevelUnlockManager instance;
    public Sprite notificationSprite;
    public string subHeader;
    public Sprite[] allLevelSprites;
    public Sprite[] allCarSprites;
    public Vector3[] minMaxStarForCars;
    public carUnlockStats[] carStats;

    /// <summary>
    /// Stays all zeros here, so both star searches work on zeros.
    /// </summary>
    int[] carStars = new int[32];
    /// <summary>
    /// Keeps the first instance across scene loads and destroys any later duplicate.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

    }
    void Start()
    {
        // Assumes minMaxStarForCars is at least as long as carStats, or the index goes out of
        // range.
        for (int i = 0; i < carStats.Length; i++)
        {
            if (PlayerPrefs.HasKey(carStats[i].minPlayerPrefs))
            {
                // Reads a key built from the index rather than the key it checked for, so car i
                // uses "unlock_car_(i+1)" as its minimum.
                minMaxStarForCars[i].x = PlayerPrefs.GetInt("unlock_car_" + (i + 1));
            }
            if (PlayerPrefs.HasKey(carStats[i].maxPlayerPrefs))
            {
                // The maximum reads the next car's key, so car i's maximum shares a key with car
                // i+1's minimum.
                minMaxStarForCars[i].y = PlayerPrefs.GetInt("unlock_car_" + (i + 2));
            }
        }
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            GetLatestUnlockedCar();
        }

        if (Input.GetKeyDown(KeyCode.M))
        {
            print(GetLatestUnlockedCar2());
        }
    }
    public void CheckIfLevelIsAlreadyUnlocked()
    {
        PlayerPrefs.Save();
    }

    public void CheckIfCarIsAlreadyUnlocked()
    {
        subHeader = string.Empty;
    }

    /// <summary>
    /// This gets the highest star required from the car list from the requested star. ie if requested star is 200, it would
    /// search for the highest star between 0 to 200 and would return 100 as the next lower star
    /// </summary>
    /// <param name="curStars"></param>
    /// <returns></returns>
    public int GetNextLowerStars(int curStars)
    {
        // Returns 0 when no entry is at or below curStars.
        int returnValue = 0;

        for (int i = 0; i < carStars.Length; i++)
        {
            if (carStars[i] <= curStars)
            {
                if (returnValue <= carStars[i])
                {
                    returnValue = carStars[i];
                }
            }
        }
        return returnValue;
    }

    /// <summary>
    /// This gets the closest star required from the car list from the requested star. ie if requested star is 200, it would
    /// search for the next star which is greater than 200 and would return 300
    /// </summary>
    /// <param name="curStars"></param>
    /// <returns></returns>
    public int GetNextHigherStars(int curStars)
    {
        // Returns 10000 when no entry is above curStars; entries equal to curStars never count.
        int returnValue = 10000;

        for (int i = carStars.Length - 1; i >= 0; i--)
        {
            if (carStars[i] != curStars)
            {
                if (carStars[i] > curStars && carStars[i] < returnValue)
                {
                    returnValue = carStars[i];

                }
            }
        }
        return returnValue;
    }
    public int GetLatestUnlockedCar2()
    {
        return 0;
    }
    public int GetLatestUnlockedCar()
    {
        int currentCar = 0;
        // Always returns the first entry's car number and fails if carStats is empty.
        return carStats[currentCar].carNumber;
    }
}
