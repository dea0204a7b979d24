using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;
using GameFramework.GameObjects.Components;
using UnityEngine.SceneManagement;
using Prime31;
using System.Collections.Generic;
using GameFramework.GameStructure;
using GameFramework;
using GameFramework.GameStructure.Game;

/// <summary>
/// The game over handler.
/// </summary>
public class GameOverHandler : MonoBehaviour
{
    /// <summary>
    /// The instance.
    /// </summary>
    public static GameOverHandler _inst;

    /// <summary>
    /// The coin balance.
    /// </summary>
    [Header("UI")]
    public Text coinBalance;

    /// <summary>
    /// The yoyo raw image.
    /// </summary>
    public RawImage yoyoRawImage;

    /// <summary>
    /// The grace play message.
    /// </summary>
    public Text gracePlayMsg;

    /// <summary>
    /// The level status text.
    /// </summary>
    public Text LevelStatusText;

    /// <summary>
    /// The car on garage button.
    /// </summary>
    public Image CarOnGarageBtn;

    /// <summary>
    /// The combo price.
    /// </summary>
    public Text ComboPrice;

    /// <summary>
    /// The level time text.
    /// </summary>
    public Text levelTimeText;

    /// <summary>
    /// The free drive coins text.
    /// </summary>
    public Text FreeDriveCoinsText, ChallengeCoinsText, nightCoinsText;

    /// <summary>
    /// The coins earned text.
    /// </summary>
    public Text coinsEarnedText;

    /// <summary>
    /// The bonus earned text.
    /// </summary>
    public Text bonusEarnedText;

    /// <summary>
    /// The reward text.
    /// </summary>
    public Text rewardText;

    /// <summary>
    /// The remove ads value IAP.
    /// </summary>
    public Text removeAdsValueIAP;

    /// <summary>
    /// The next button.
    /// </summary>
    [Header("Gameobjects")]
    public GameObject nextButton;

    /// <summary>
    /// The star.
    /// </summary>
    public GameObject[] star;

    /// <summary>
    /// The feedback panel.
    /// </summary>
    public GameObject FeedbackPanel;

    /// <summary>
    /// The car unlock blip.
    /// </summary>
    public GameObject CarUnlockBlip;

    /// <summary>
    /// The daily reward blip.
    /// </summary>
    public GameObject dailyRewardBlip;

    /// <summary>
    /// The daily reward button.
    /// </summary>
    public GameObject dailyRewardButton;

    /// <summary>
    /// The rate button.
    /// </summary>
    public GameObject RateUSButton;

    /// <summary>
    /// The objects to hide for free drive.
    /// </summary>
    public GameObject[] objectsToHideForFreeDrive;

    /// <summary>
    /// The free drive buttons panel.
    /// </summary>
    public GameObject freeDriveButtonsPanel;

    /// <summary>
    /// The combo button.
    /// </summary>
    public GameObject ComboButton;

    public GameObject FreeDrivePopUp, ChallengeUnlockedPopUp, nightUnlockedPopUp, coinsMultiplierButton, giftButton;

    /// <summary>
    /// The rate us panel.
    /// </summary>
    public GameObject RateUsPanel;

    /// <summary>
    /// The remove ads button.
    /// </summary>
    public GameObject noAdsButton;

    /// <summary>
    /// The damaged text.
    /// </summary>
    public GameObject damagedText;

    /// <summary>
    /// The no internet popup.
    /// </summary>
    public GameObject noInternetPopup;

    /// <summary>
    /// The star on.
    /// </summary>
    [Header("Sprites")]
    public Sprite StarON;

    /// <summary>
    /// The star off.
    /// </summary>
    public Sprite StarOff;

    /// <summary>
    /// The yoyo click URL.
    /// </summary>
    public string yoyoClickURL;

    /// <summary>
    /// The car pop up shown.
    /// </summary>
    [Header("Other")]
    public List<bool> _CarPopUpshown = new List<bool>();

    /// <summary>
    /// The total cars in resources.
    /// </summary>
    int totalCarsInResources = 35;

    int duration = 3;

    /// <summary>
    /// The score.
    /// </summary>
    int score;

    /// <summary>
    /// The coins updated.
    /// </summary>
    bool coinsUpdated;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        // Only the first handler to wake becomes the shared instance; a later one leaves the
        // static field pointing at the earlier object.
        if (_inst == null)
        {
            _inst = this;
        }

        coinBalance.text = ScoreManager.GetCoinBalance().ToString();
        // The gift button is hidden once the stored day counter passes 29, and also when there is
        // no network.
        if (PlayerPrefs.GetInt("currentDay") > 29)
        {
            // set grace play daily reward button false.
            giftButton.SetActive(false);
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            giftButton.SetActive(false);
        }

        string mode = string.Empty;

        if (!RALVENIXGameConstants.Level_win_lose)
        {
            mode = "lose";
        }

        long elapsedMilliseconds = (long)(System.DateTime.Now - RALVENIXGameConstants.levelStartTime).TotalMilliseconds;

        // The balance display starts from the coin count saved before this level's reward, so the
        // count-up shows the gain.
        score = GamePlayManager.gameManager.oldCoinsBalance;
    }

    // Use this for initialization
    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        Time.timeScale = 1;
        gracePlayMsg.text = RALVENIXGameConstants.Grace_plays_message;
        // Counts from the starting balance up to the current one over the duration, which is 3
        // seconds.
        StartCoroutine("CountTo", ScoreManager.GetCoinBalance());
        LoadYoYo();
        bonusEarnedText.text = "Bonus - " + RALVENIXGameConstants.bonusCoinsEarned;

        if (!RALVENIXGameConstants.Level_win_lose)
        {
            coinsEarnedText.text = string.Empty;
            bonusEarnedText.text = string.Empty;
            rewardText.text = string.Empty;
        }

        for (int i = 0; i < objectsToHideForFreeDrive.Length; i++)
        {
            objectsToHideForFreeDrive[i].SetActive(RALVENIXGameConstants.gameMode != GameMode.Open_World);
        }
        freeDriveButtonsPanel.SetActive(RALVENIXGameConstants.gameMode == GameMode.Open_World);
        // Picks one of nine resource textures named "1" to "9"; the int overload of Random.Range
        // excludes the upper bound of 10.
        CarOnGarageBtn.sprite = GetSpriteFromResources(Random.Range(1, 10).ToString());

        // Next stays enabled when the current level is the last in its world, even if the
        // following item is locked.
        if (GameManager.Instance.Levels.GetNextItem().IsUnlocked == false && GameHelper.IsCurrentLevelLastInWorld() == false)
        {
            nextButton.GetComponent<Button>().interactable = false;
        }

        if (RALVENIXGameConstants.Level_win_lose)
        {
            damagedText.SetActive(false);
            coinsMultiplierButton.SetActive(true);
            if (RALVENIXGameConstants.currentStarCount == 3)
                LevelStatusText.text = "WELL DONE!";
            else if (RALVENIXGameConstants.currentStarCount == 2)
                LevelStatusText.text = "YOU CAN DO BETTER!";
            else
                LevelStatusText.text = "WANT TO TRY AGAIN?";
            // A win moves the status text up to sit above the stars; a loss uses its own position
            // and font size instead.
            LevelStatusText.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, 82.7f, 0.0f);
            // Only checks that the array is not empty, yet then uses three entries, so star needs
            // at least three items.
            if (star.Length > 0)
            {
                star[0].SetActive(true);
                star[1].SetActive(true);
                star[2].SetActive(true);
            }

            RateUSButton.SetActive(false);
        }
        else
        {
            // Each loss adds to the lose counter; once it reaches the dynamic retry count, Next is
            // enabled and the counter is set to -1. A retry count of -1 turns this off.
            RALVENIXGameConstants.LostLevelCount++;
            if (RALVENIXGameConstants.DynamicRetryCount != -1 && RALVENIXGameConstants.LostLevelCount >= RALVENIXGameConstants.DynamicRetryCount)
            {
                print("levelLoseCount " + RALVENIXGameConstants.LostLevelCount);
                RALVENIXGameConstants.LostLevelCount = -1;
                nextButton.GetComponent<Button>().interactable = true;
            }

            coinsMultiplierButton.SetActive(false);

            damagedText.SetActive(true);
            LevelStatusText.text = "LEVEL FAILED!";
            LevelStatusText.fontSize = 25;
            LevelStatusText.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(9.4f, -14.0f, 0.0f);
            if (star.Length > 0)
            {
                star[0].SetActive(false);
                star[1].SetActive(false);
                star[2].SetActive(false);
            }

            RateUSButton.SetActive(false);
        }

        // The checks run from lowest to highest so the last one that matches wins. Two stars gives
        // ON, ON, OFF; zero stars leaves the sprites as they are.
        if (star.Length > 2)
        {
            if (RALVENIXGameConstants.currentStarCount >= 1)
            {
                star[0].GetComponent<Image>().sprite = StarON;
                star[1].GetComponent<Image>().sprite = StarOff;
                star[2].GetComponent<Image>().sprite = StarOff;
            }
            if (RALVENIXGameConstants.currentStarCount >= 2)
            {
                star[0].GetComponent<Image>().sprite = StarON;
                star[1].GetComponent<Image>().sprite = StarON;
                star[2].GetComponent<Image>().sprite = StarOff;
            }
            if (RALVENIXGameConstants.currentStarCount >= 3)
            {
                star[0].GetComponent<Image>().sprite = StarON;
                star[1].GetComponent<Image>().sprite = StarON;
                star[2].GetComponent<Image>().sprite = StarON;
            }
        }
        RALVENIXAdHelper.instance.CheckForInterstitial();
        // A pedestrian or train game-over replaces the status text set above. This runs after the
        // win and lose branches so it takes priority.
        if (RALVENIXGameConstants.gameOverByPedestrian)
        {
            LevelStatusText.text = "OUCH!\n YOU HIT A PEDESTRIAN.";
        }
        else if (RALVENIXGameConstants.gameOverByTrains)
        {
            LevelStatusText.text = "OOPS!\n YOU MET WITH AN ACCIDENT.";
        }
    }

    /// <summary>
    /// Moves score linearly from its current value to target; Update shows it until coinsUpdated is
    /// set.
    /// </summary>
    IEnumerator CountTo(int target)
    {
        int start = score;

        // For example, going from 100 to 400 over 3 s shows about 250 at 1.5 s. The loop ends just
        // short of target, so the final value is set after it.
        for (float timer = 0; timer < duration; timer += Time.deltaTime)
        {
            float progress = timer / duration;
            score = (int)Mathf.Lerp(start, target, progress);
            yield return null;
        }

        score = target;
        coinsUpdated = true;
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        // While counting, the display shows the interpolated score; after that it always reads the
        // live balance, so later changes appear.
        if (!coinsUpdated)
        {
            coinBalance.text = score.ToString();
        }
        else
        {
            coinBalance.text = ScoreManager.GetCoinBalance().ToString();
        }
    }

    /// <summary>
    /// Opens the store.
    /// </summary>
    public void OpenStore()
    {
        SceneManager.LoadScene("Store", LoadSceneMode.Additive);
    }

    /// <summary>
    /// Opens the level select.
    /// </summary>
    public void OpenLevelSelect()
    {
        RALVENIXGameConstants.isIntroXPAnimPlayed = false;
    }

    /// <summary>
    /// Opens the chapter select.
    /// </summary>
    public void OpenChapterSelect()
    {
        RALVENIXGameConstants.isIntroXPAnimPlayed = false;
    }

    /// <summary>
    /// Replay this instance.
    /// </summary>
    public void Replay()
    {
        RALVENIXGameConstants.isIntroXPAnimPlayed = false;
        LevelDataManager.instance.RestartLevel();
    }

    /// <summary>
    /// Opens the level of the next level.
    /// </summary>
    public void OpenNextLevel()
    {
        RALVENIXGameConstants.isIntroXPAnimPlayed = false;
    }

    /// <summary>
    /// Opens the settings.
    /// </summary>
    public void OpenSettings()
    {
        SceneManager.LoadScene("Settings", LoadSceneMode.Additive);
    }

    /// <summary>
    /// Loads the yo yo.
    /// </summary>
    public void LoadYoYo()
    {
        // Rotates through the cached banner images, one per game-over screen, and wraps to 0 when
        // the stored index passes the last one.
        int index;
        if (RALVENIXYoYocaching.yoyoLoaded)
        {
            index = PlayerPrefs.GetInt("currentyoyocount", 0);
            if (index > PlayerPrefs.GetInt("yoyoCount", 0) - 1)
            {
                index = 0;
            }
            // Reads the banner file synchronously; the file name and its click URL share the same
            // index.
            byte[] fileData = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/yoyoImg_" + index.ToString() + ".yoyo");
            // The 256x256 size is only a start; LoadImage resizes the texture to match the image
            // data.
            Texture2D tex = new Texture2D(256, 256, TextureFormat.RGBA32, false);
            tex.LoadImage(fileData);
            yoyoRawImage.texture = tex;
            yoyoClickURL = PlayerPrefs.GetString("yoyo_click_url" + index.ToString());
            // Stores the index of the next banner to show; the wrap check above handles going past
            // the end.
            index += 1;
            PlayerPrefs.SetInt("currentyoyocount", index);
        }
    }

    /// <summary>
    /// Rates us.
    /// </summary>
    public void RateUs()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Application.OpenURL(RALVENIXGameConstants.RateUsLink);
        }
        else
        {
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }

    /// <summary>
    /// Gets the sprite from resources.
    /// </summary>
    /// <returns>The sprite from resources.</returns>
    /// <param name="name">Name.</param>
    Sprite GetSpriteFromResources(string name)
    {
        Texture2D texture = Resources.Load(name) as Texture2D;
        // The pivot is given in pixels here, although Sprite.Create expects a normalized pivot.
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(texture.width / 2, texture.height / 2), 100);
    }

    public void FeedbackButton()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            FeedbackPanel.SetActive(true);
        }
        else
        {
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }

    /// <summary>
    /// Garage this instance.
    /// </summary>
    public void Garage()
    {
        RALVENIXGameConstants.isIntroXPAnimPlayed = false;
        // Ignores garage presses during the first second after the scene loads.
        if (Time.timeSinceLevelLoad > 1)
        {
            SceneManager.LoadScene("Garage");
        }
    }

    /// <summary>
    /// Yoyo this instance.
    /// </summary>
    public void Yoyo()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Application.OpenURL(yoyoClickURL);
        }
        else
        {
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }

    public void DriveNowFreeDrive()
    {
        FreeDrivePopUp.SetActive(false);
        // Unlocks free drive for good and saves it before the scene changes.
        P31Prefs.setBool("IsFreeDriveUnlocked", true);
        PlayerPrefs.Save();
        SceneManager.LoadScene("LevelSelect_FreeMode");
    }

    IEnumerator StartSceneCo(string levelno)
    {
        int tempRandomLevel = Random.Range(0, 1);
        yield return new WaitForSeconds(0.1f);
        SceneManager.LoadScene(levelno, LoadSceneMode.Additive);
    }


    public void LaterFreeDrive()
    {
        FreeDrivePopUp.SetActive(false);
    }

    /// <summary>
    /// Rates the us later.
    /// </summary>
    public void RateUsLater()
    {
        RateUsPanel.SetActive(false);
    }

    /// <summary>
    /// Rates the us now.
    /// </summary>
    public void RateUsNow()
    {
        RateUsPanel.SetActive(false);

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            RateUsPanel.SetActive(false);
            RALVENIXGameConstants.RateUsDone = true;
            Application.OpenURL(RALVENIXGameConstants.RateUsLink);
        }
        else
        {
            EtceteraAndroid.showAlert(
                                                        "NO INTERNET CONNECTION.",
                                                        "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.",
                                                        "OK");
        }
    }

    string GetDuration()
    {
        // Groups time since level load into 30-second bands as labels. A time between bands, such
        // as 30.5, goes to the next band.
        if (Time.timeSinceLevelLoad >= 0 && Time.timeSinceLevelLoad <= 30)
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
        else
        {
            return "300+";
        }
    }
}
