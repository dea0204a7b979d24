// The in-level HUD: the on-screen controls (pedals, the steering of the type and hand side chosen in Settings, the gear
// for the manual gearbox, indicators, headlights, pause), the speed, health, stars and timer, and the notices.
using UnityEngine;
using UnityEngine.UI;
using GameFramework.GameStructure.Levels;

public class UIManager : MonoBehaviour
{
    public static UIManager ui;

    public GameObject onScreenUIPanel;
    // One set of controls a type and hand side; the left-hand sets are the flipped layout.
    public GameObject steeringLeft, steeringRight, buttonsLeft, buttonsRight, tiltLeft, tiltRight;
    // The wheel of the steering set in use.
    public SteeringWheel steering;
    public Button brakeButton;
    // Drive/reverse, shown with the manual gearbox only.
    public GameObject gearButton;
    public Text gearText;
    public Text speedText, timerText, starsText, carTypetext;
    public Image healthBar;
    public GameObject goodText;
    public GameObject notificationPanel, instructor;
    public Text notificationText;
    public GameObject rewardPenaltyPanel;
    public Text rewardPenaltyAmount, rewardPenaltyReason;
    bool wasInGame;

    void Awake()
    {
        ui = this;
        // A level starts unpaused, whatever the last one was left in.
        Pause.inPause = false;
    }

    void Start()
    {
        UpdateDrive();
        if (GamePlayManager.gameManager != null)
        {
            UpdateDamage();
        }
        // The car's type, which the camera could not write before the HUD was there.
        if (CarCameras.instance != null)
        {
            CarCameras.instance.RefreshVehicle();
        }
    }

    // After every Update, so that the level's timer has been counted this frame.
    void LateUpdate()
    {
        GamePlayManager gm = GamePlayManager.gameManager;
        if (gm == null)
        {
            return;
        }
        if (gm.myCar != null)
        {
            gearText.text = gm.myCar.reverseGearActive ? "R" : "D";
        }
        // The level counts its time from the frame after play starts.
        bool inGame = gm.currentGameState == GamePlayManager.AllGameStates.INGAME;
        bool counted = inGame && wasInGame;
        wasInGame = inGame;
        if (gm.hasTimer && counted)
        {
            int t = Mathf.Max(gm.timeRemaining, 0);
            timerText.text = (t / 60) + ":" + (t % 60).ToString("00");
            // Time up ends the level with no revive, clearing the try's result as the other lose paths do.
            if (gm.timeRemaining <= 0 && !GamePlayManager.levelEnd)
            {
                RALVENIXGameConstants.Level_win_lose = false;
                RALVENIXGameConstants.noOfRulesNotFollowed = 0;
                gm.TimeUp();
            }
        }
    }

    public void HideOnScreenUI()
    {
        onScreenUIPanel.SetActive(false);
    }

    public void UpdateDrive()
    {
        ControlType type = RALVENIXGameConstants.CurrentControlType;
        bool left = RALVENIXGameConstants.ControlsFlipped;
        steeringLeft.SetActive(type == ControlType.STEERING && left);
        steeringRight.SetActive(type == ControlType.STEERING && !left);
        buttonsLeft.SetActive(type == ControlType.TOUCHBUTTONS && left);
        buttonsRight.SetActive(type == ControlType.TOUCHBUTTONS && !left);
        tiltLeft.SetActive(type == ControlType.TILTACCELEROMETER && left);
        tiltRight.SetActive(type == ControlType.TILTACCELEROMETER && !left);
        SteeringWheel wheel = (left ? steeringLeft : steeringRight).GetComponentInChildren<SteeringWheel>(true);
        if (wheel != null)
        {
            steering = wheel;
        }
        gearButton.SetActive(RALVENIXGameConstants.IsManualTransmission);
    }

    public void Accelerator(float amount)
    {
        if (GamePlayManager.gameManager != null && GamePlayManager.gameManager.myCar != null)
        {
            GamePlayManager.gameManager.myCar.CarAccelForward(amount);
        }
    }

    public void Brake(float amount)
    {
        if (GamePlayManager.gameManager != null && GamePlayManager.gameManager.myCar != null)
        {
            GamePlayManager.gameManager.myCar.CarAccelBack(amount);
        }
    }

    // The touch-button steering: -1 while left is held, 1 while right is held, 0 on release.
    public void SteerButton(float direction)
    {
        GamePlayManager.gameManager.buttonSensitivity = direction;
    }

    // The manual gearbox's drive/reverse button.
    public void ToggleGear()
    {
        GamePlayManager.gameManager.myCar.reverseGearActive = !GamePlayManager.gameManager.myCar.reverseGearActive;
    }

    public void Headlights()
    {
        GamePlayManager gm = GamePlayManager.gameManager;
        gm.headlightsON = !gm.headlightsON;
        if (gm.curCar != null)
        {
            gm.curCar.headlights.SetActive(gm.headlightsON);
        }
    }

    public void UpdateSpeed(float speed)
    {
        speedText.text = Mathf.RoundToInt(speed) + " KM/H";
    }

    // The health bar: the share of the car's health left (Extreme starts with a single point).
    public void UpdateDamage()
    {
        GamePlayManager gm = GamePlayManager.gameManager;
        float full = RALVENIXGameConstants.gameMode == GameMode.Extreme ? 1f : gm.maxDamage;
        healthBar.fillAmount = Mathf.Clamp01(gm.currentDamage / full);
    }

    public void UpdateStars(int stars)
    {
        starsText.text = stars.ToString();
    }

    public void ShowGoodText()
    {
        goodText.SetActive(true);
        CancelInvoke("HideGoodText");
        Invoke("HideGoodText", 2f);
    }

    public void HideGoodText()
    {
        goodText.SetActive(false);
    }

    // Shown for the level's notificationTime, which the caller sets first.
    public void ShowNotificationPanel(string message, bool showInstructor)
    {
        notificationText.text = message;
        instructor.SetActive(showInstructor);
        notificationPanel.SetActive(true);
        CancelInvoke("HideNotificationPanel");
        Invoke("HideNotificationPanel", NotificationTime());
    }

    public void HideNotificationPanel()
    {
        notificationPanel.SetActive(false);
    }

    // A coin reward or penalty with its reason, e.g. "-10" and "Signal not followed!".
    public void ShowRewardPenaltyNotification(int coins, string reason)
    {
        rewardPenaltyAmount.text = (coins > 0 ? "+" : "") + coins;
        rewardPenaltyReason.text = reason;
        rewardPenaltyPanel.SetActive(true);
        CancelInvoke("HideRewardPenaltyNotification");
        Invoke("HideRewardPenaltyNotification", NotificationTime());
    }

    void HideRewardPenaltyNotification()
    {
        rewardPenaltyPanel.SetActive(false);
    }

    // The indicator tutorial.
    public void ShowBlinkersNotification()
    {
        ShowNotificationPanel("USE YOUR INDICATORS BEFORE YOU TURN!", true);
    }

    public void ShowRevivePanel(bool show)
    {
        RevivePopUp.instance.Show(show);
    }

    // The HUD's pause button (and Android's back key): time stops, the pedals let go, the Pause scene shows over the level.
    public void _Pause()
    {
        Accelerator(0f);
        Brake(0f);
        HideOnScreenUI();
        Time.timeScale = 0f;
        if (Pause.pause)
        {
            // Its scene stays loaded after a resume.
            Pause.inPause = true;
            Pause.pause.pausePanel.SetActive(true);
        }
        else
        {
            Application.LoadLevelAdditive("Pause");
        }
    }

    float NotificationTime()
    {
        return GamePlayManager.gameManager != null ? GamePlayManager.gameManager.notificationTime : 5f;
    }
}
