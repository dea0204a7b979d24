/*
 * Holds scene-wide static counters and settings, and keeps one GameConstants object alive across
 * scenes, with any later copy destroying itself in Awake. isReviveOn is stored in PlayerPrefs as 1
 * or 0, so it survives restarts, and CustomPlayerController reads it when health runs out.
 * ShowRateUsPopUp shows a two-button alert and subscribes a handler for its answer.
 */
using Prime31;
using UnityEngine;

public class GameConstants : MonoBehaviour
{
    public enum Scenes
    {
        LEVEL_SELECT
    }

    public enum Modes
    {
        Road_Signs, City_test, Snow, Rain
    }

    public static GameConstants constants;

    public Scenes currentScene;
    public Modes currentMode;

    public static int citydamage;
    public static int signaldemage;
    public static int gameplayCount;
    public static int camCounter;
    public static int tempCamCounter;
    public static int collectedStars;
    public static int popupNumber;
    public static int themeNumber;
    public static string fromScreen = string.Empty;
    public static bool isReviveOn { get { return PlayerPrefs.GetInt("isReviveOn") == 1; } set { PlayerPrefs.SetInt("isReviveOn", value ? 1 : 0); } }
    public static bool dynamic_rateus;

    void Awake()
    {
        if (!constants)
        {
            constants = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (constants != this)
        {
            Destroy(gameObject);
        }
    }

    public static void ShowRateUsPopUp()
    {
        EtceteraAndroidManager.alertButtonClickedEvent += RateUsHandler;
        EtceteraAndroid.showAlert("RATE US", "Enjoying the game? Please take a moment to rate it.", "Rate Now", "Later");
    }

    static void RateUsHandler(string text)
    {
        // The handler unsubscribes on the first button event, so each popup adds one subscription
        // and removes it, and repeated popups don't stack handlers; only the "Rate Now" label
        // records the rating and opens the store page.
        EtceteraAndroidManager.alertButtonClickedEvent -= RateUsHandler;
        if (text == "Rate Now")
        {
            PlayerPrefs.SetInt("rated", 1);
            PlayerPrefs.Save();
            Application.OpenURL(RALVENIXGameConstants.RateUsLink);
        }
    }
}
