/*
 * Runs the settings screen, a scene of its own that GoBack unloads by name. Start copies the saved
 * control layout, volume, tilt sensitivity, revive and transmission state into the widgets, then
 * opens the controls panel after a short delay. Button handlers write choices to shared static
 * settings, some of them also to PlayerPrefs, and call UIManager.ui.UpdateDrive so a running game
 * sees the change. Update keeps the tab sprites in step with whichever panel is active. GoBack
 * loads the Pause scene additively during gameplay before unloading Settings.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Prime31;

public class SettingsManager : MonoBehaviour
{
    /// <summary>
    /// Static handle to the instance, set in Awake; if more than one instance is loaded, the one
    /// that woke last is the one kept.
    /// </summary>
    public static SettingsManager settings;
    public GameObject controlsPanel, tutorialsPanel, audioPanel;
    public Slider volumeController;
    public Button LHC, RHC, LeftHandButtonSelect, RightHandButtonSelect, RHCTilt, LHCTilt, audioButton;
    public Sprite audioMuteButton, audioOnButton;
    public Slider tiltSensitivitySlider;
    public Button switchButton;
    public Text reviveCountText;
    public GameObject restoreButton;
    public GameObject selectInstructorPanel, Manual_on, Manual_off;
    public Button ControlPanelButton, TutorialPanelButton;
    public Sprite Control_yellow, Control_white, Tutorial_yellow, Tutorial_white;
    public Text SelectInstructor_p1, SelectInstructor_p2;
    /// <summary>
    /// Alternates between "control" and "help": ShowControlsPanel moves it from control to help and
    /// ShowTutorials moves it back, and in this class it decides only whether those debug logs
    /// print.
    /// </summary>
    private string currentPanel = string.Empty;
    public GameObject icloudText;
    public GameObject leftHandPanel, rightHandPanel, tiltPanel;
    public Toggle flipControlsToggle;
    /// <summary>
    /// Set when an external link or share target is opened or when the app loses focus; cleared in
    /// OnEnable and when focus returns.
    /// </summary>
    private bool externalLinkclicked;
    private bool isShowingSharePanel;
    public Image buttonControlsImage, steeringCongrolImage, tiltCongrolImage;
    public Sprite leftButton, rightButton;
    public Sprite leftSteering, rightSteering;
    public Sprite leftTilt, rightTilt;

    private void Awake()
    {
        settings = this;
    }

    public Slider sfxSlider;
    public Slider musicSlider;


    /// <summary>
    /// Runs after every Awake in the scene, so settings is already assigned. The order below
    /// matters: the drive branches set flipControlsToggle first, and FlipControls near the end
    /// reads it.
    /// </summary>
    private void Start()
    {
        // Starting at "control" means the delayed ShowControlsPanel call scheduled below moves it
        // to "help".
        currentPanel = "control";
        restoreButton.SetActive(false);

        if (GameConstants.isReviveOn)
        {
            switchButton.image.color = Color.green;
        }
        else
        {
            switchButton.image.color = Color.red;
        }

        // When a Pause instance exists, Resume is called, the game manager's AudioSource is
        // switched off and inPause is raised, which later makes ShowControlsPanel set timeScale to
        // 0.
        if (Pause.pause != null)
        {
            Pause.pause.Resume();
            GamePlayManager.gameManager.GetComponent<AudioSource>().enabled = false;
            Pause.inPause = true;
        }

        // Opens the controls panel 0.7 seconds later. ShowControlsPanel cancels any pending Invoke
        // of itself, so a tap on the tab before then prevents a second, late call.
        Invoke("ShowControlsPanel", 0.7f);

        // During gameplay the on-screen game UI is hidden while settings are open.
        if (GamePlayManager.gameManager != null)
        {
            if (GamePlayManager.gameManager.currentGameState == GamePlayManager.AllGameStates.OTHER)
            {
                print("from here");
            }

            UIManager.ui.HideOnScreenUI();
        }
        else
        {
            switch (GameConstants.fromScreen)
            {
                case "levels":

                    break;

                case "modes":

                    break;
            }
        }

        // The stored "drive" value picks the layout: 1 turns the flip toggle on and 2 turns it
        // off, the same values FlipControls writes. Within each layout the control type decides
        // which button is made non-interactable. For example, drive 1 with STEERING disables LHC,
        // while drive 2 with STEERING disables RHC. With no stored value the default 2 applies.
        if (PlayerPrefs.GetInt("drive", 2) == 1)
        {
            if (RALVENIXGameConstants.CurrentControlType == ControlType.STEERING)
            {
                LHC.interactable = false;
                RHC.interactable = true;
                LeftHandButtonSelect.interactable = true;
                RightHandButtonSelect.interactable = true;
            }
            else if (RALVENIXGameConstants.CurrentControlType == ControlType.TOUCHBUTTONS)
            {
                LHC.interactable = true;
                RHC.interactable = true;
                LeftHandButtonSelect.interactable = false;
                RightHandButtonSelect.interactable = true;
            }
            else if (RALVENIXGameConstants.CurrentControlType == ControlType.TILTACCELEROMETER)
            {
                LHC.interactable = true;
                RHC.interactable = true;
                LeftHandButtonSelect.interactable = true;
                RightHandButtonSelect.interactable = true;
            }

            flipControlsToggle.isOn = true;
        }
        else if (PlayerPrefs.GetInt("drive", 2) == 2)
        {
            if (RALVENIXGameConstants.CurrentControlType == ControlType.STEERING)
            {
                RHC.interactable = false;
                LHC.interactable = true;
                LeftHandButtonSelect.interactable = true;
                RightHandButtonSelect.interactable = true;
            }
            else if (RALVENIXGameConstants.CurrentControlType == ControlType.TOUCHBUTTONS)
            {
                RHC.interactable = true;
                LHC.interactable = true;
                LeftHandButtonSelect.interactable = true;
                RightHandButtonSelect.interactable = false;
            }
            else if (RALVENIXGameConstants.CurrentControlType == ControlType.TILTACCELEROMETER)
            {
                LHC.interactable = true;
                RHC.interactable = true;
                LeftHandButtonSelect.interactable = true;
                RightHandButtonSelect.interactable = true;
            }

            flipControlsToggle.isOn = false;
        }
        else if (PlayerPrefs.GetInt("drive", 1) == 3)
        {
            // Values 3 and 4 leave the toggle as it is, so the FlipControls call below rewrites
            // "drive" to 1 or 2 from the toggle's current state.
            RHC.interactable = true;
            LHC.interactable = true;
        }
        else if (PlayerPrefs.GetInt("drive", 1) == 4)
        {
            RHC.interactable = true;
            LHC.interactable = true;
        }

        // Applies the toggle state just set: it swaps the control images, writes "drive" back as 1
        // or 2, sets ControlsFlipped and adjusts RHC, RightHandButtonSelect and RHCTilt.
        FlipControls();

        // The test is against exactly 0, so only full mute shows the mute sprite; any slider value
        // above 0 shows the on sprite.
        if (AudioListener.volume == 0)
        {
            audioButton.image.sprite = audioMuteButton;
        }
        else
        {
            audioButton.image.sprite = audioOnButton;
        }

        // Sensitivity is stored per car under "sensitivity" followed by the CurrentCar string,
        // with a default of 5. The cast truncates, so a stored 6.8 becomes 6 both in the static
        // value and on the slider.
        RALVENIXGameConstants.tiltSensitivity = (int)PlayerPrefs.GetFloat("sensitivity" + PlayerPrefs.GetString("CurrentCar"), 5f);
        tiltSensitivitySlider.GetComponent<Slider>().value = RALVENIXGameConstants.tiltSensitivity;

        isShowingSharePanel = false;

        // Only one indicator is shown, and the transmission flag picks which one.
        if (!RALVENIXGameConstants.IsManualTransmission)
        {
            Manual_on.SetActive(false);
            Manual_off.SetActive(true);
        }
        else
        {
            Manual_on.SetActive(true);
            Manual_off.SetActive(false);
        }

        icloudText.SetActive(false);
    }


    private void OnDisable()
    {
    }

    /// <summary>
    /// Flips manual transmission and keeps the on/off indicators mutually exclusive. The choice
    /// is kept in PlayerPrefs.
    /// </summary>
    public void MaultransmissionBtn()
    {
        if (!RALVENIXGameConstants.IsManualTransmission)
        {
            RALVENIXGameConstants.IsManualTransmission = true;
            Manual_on.SetActive(true);
            Manual_off.SetActive(false);
        }
        else
        {
            RALVENIXGameConstants.IsManualTransmission = false;
            Manual_on.SetActive(false);
            Manual_off.SetActive(true);
        }

        // UpdateDrive is called only when a game manager exists; otherwise only the flag changes.
        if (GamePlayManager.gameManager != null)
        {
            UIManager.ui.UpdateDrive();
        }
    }



    /// <summary>
    /// Escape, which Unity also raises for the Android back button, closes settings through GoBack.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GoBack();
        }

        //Change Sprites According to Panels
        if (controlsPanel.activeInHierarchy)
        {
            // These checks run every frame in a fixed order, so if several panels are active the
            // controls panel wins. The chosen tab gets its white sprite and the other tab its
            // yellow one. The instructor labels turn white only when the instructor panel is the
            // one picked. If no panel is active, nothing changes.
            ControlPanelButton.image.sprite = Control_white;
            TutorialPanelButton.image.sprite = Tutorial_yellow;
            SelectInstructor_p1.GetComponent<Text>().color = new Color(0.96f, 0.85f, 0f, 1f);
            SelectInstructor_p2.GetComponent<Text>().color = new Color(0.96f, 0.85f, 0f, 1f);
        }
        else if (tutorialsPanel.activeInHierarchy)
        {
            ControlPanelButton.image.sprite = Control_yellow;
            TutorialPanelButton.image.sprite = Tutorial_white;
            SelectInstructor_p1.GetComponent<Text>().color = new Color(0.96f, 0.85f, 0f, 1f);
            SelectInstructor_p2.GetComponent<Text>().color = new Color(0.96f, 0.85f, 0f, 1f);
        }
        else if (selectInstructorPanel.activeInHierarchy)
        {
            SelectInstructor_p1.GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f);
            SelectInstructor_p2.GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f);
            ControlPanelButton.image.sprite = Control_yellow;
            TutorialPanelButton.image.sprite = Tutorial_yellow;
        }
    }

    /// <summary>
    /// Closes settings. The Pause scene is loaded additively before Settings is unloaded, and only
    /// when a game manager exists in a state other than OTHER. Separately, if the active scene is
    /// ChapterSelect and its instance exists, its update popup is shown. The first null check and
    /// switch only print or do nothing.
    /// </summary>
    public void GoBack()
    {
        if (GamePlayManager.gameManager != null)
        {
            if (GamePlayManager.gameManager.currentGameState == GamePlayManager.AllGameStates.OTHER)
            {
                print("from here");
            }
        }
        else
        {
            switch (GameConstants.fromScreen)
            {
                case "levels":

                    break;

                case "modes":

                    break;
            }
        }

        if (GamePlayManager.gameManager != null && GamePlayManager.gameManager.currentGameState != GamePlayManager.AllGameStates.OTHER)
        {
            SceneManager.LoadScene("Pause", LoadSceneMode.Additive);
        }

        if (SceneManager.GetActiveScene().name == "ChapterSelect" && ChapterSelect._inst != null)
        {
            ChapterSelect._inst.ShowUpdatePopup();
        }

        if (gameObject != null)
        {
            SceneManager.UnloadScene("Settings");
        }
    }

    /// <summary>
    /// Opens the controls tab and hides the instructor select, tutorials and audio panels. When a
    /// game manager exists and Pause.inPause is set, time is frozen with timeScale 0. CancelInvoke
    /// at the end drops the delayed call that Start scheduled, so a manual call made first keeps
    /// this from running twice.
    /// </summary>
    public void ShowControlsPanel()
    {
        ShowInstructorSelect(false);
        Dictionary<string, string> dict = new Dictionary<string, string>();

        if(GamePlayManager.gameManager != null)
        {
            if (Pause.inPause == true)
            {
               
                dict.Add("Property", "pause screen");
                Debug.Log("pause mein aaya");
                Time.timeScale = 0f;

             }
        }

        else
        {

            dict.Add("Property", "level select");
        }
        if (currentPanel == "control")
        {
            currentPanel = "help";
            Debug.Log("open control");
        }
        controlsPanel.SetActive(true);
        tutorialsPanel.SetActive(false);
        audioPanel.SetActive(false);
        showads();
        CancelInvoke("ShowControlsPanel");
    }
    void showads()
    {
        
    }
    

    void Hideads()
    {
        
    }

    
    /// <summary>
    /// Opens the tutorials tab. The three branches differ only in the label they put in a local
    /// dictionary, and each one moves currentPanel from "help" back to "control". A timeScale of
    /// 0.1 or below, such as the 0 set by ShowControlsPanel while paused, takes the "Pause screen"
    /// branch; a timeScale of 1 takes "Lose Screen".
    /// </summary>
    public void ShowTutorials()
    {
        isShowingSharePanel = false;
        ShowInstructorSelect(false);
        if (GamePlayManager.gameManager != null)
        {
            if (Time.timeScale <= 0.1f)
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add("Property", "Pause screen");
                if (currentPanel == "help")
                {
                    currentPanel = "control";
                    Debug.Log("static tutorial");

                }
                print("from pause screen static tutorial");
            }
            else
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add("Property", "Lose Screen");
                if (currentPanel == "help")
                {
                    currentPanel = "control";
                    Debug.Log("static tutorial");
                }
            }
        }
        else
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("Property", "Settings");
            if (currentPanel == "help")
            {
                currentPanel = "control";
                Debug.Log("static tutorial");
            }
        }

        Hideads();
        controlsPanel.SetActive(false);
        tutorialsPanel.SetActive(true);
        audioPanel.SetActive(false);
    }

    /// <summary>
    /// Despite its name, this toggles mute between volume 0 and 1 and stores the result as a float
    /// under "Volume".
    /// </summary>
    public void ShowAudioPanel()
    {
        // Any nonzero volume, such as 0.4 from the slider, counts as on and drops to 0. Only
        // exactly 0 goes back up, and it goes to 1, not to the earlier slider value.
        if (AudioListener.volume == 0)
        {
            AudioListener.volume = 1;
            audioButton.image.sprite = audioOnButton;
            PlayerPrefs.SetFloat("Volume", 1);
            PlayerPrefs.Save();
        }
        else
        {
            AudioListener.volume = 0f;
            audioButton.image.sprite = audioMuteButton;
            PlayerPrefs.SetFloat("Volume", 0);
            PlayerPrefs.Save();
        }
    }


    /// <summary>
    /// Hides all three tab panels and shows nothing in their place here.
    /// </summary>
    public void ShowSharePanel()
    {
        controlsPanel.SetActive(false);
        tutorialsPanel.SetActive(false);
        audioPanel.SetActive(false);
    }


    public void ChangeAudioVolume()
    {
        // The slider value goes straight to AudioListener.volume, which is in the range 0 to 1. It
        // is stored as a float under the same "Volume" key that ShowAudioPanel writes.
        AudioListener.volume = volumeController.GetComponent<Slider>().value;
        PlayerPrefs.SetFloat("Volume", volumeController.GetComponent<Slider>().value);
        print("volume");
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Showing the instructor panel hides tutorials and controls but leaves audioPanel as it is.
    /// Hiding it touches only the instructor panel, so callers such as ShowControlsPanel then turn
    /// on the panel they want themselves.
    /// </summary>
    public void ShowInstructorSelect(bool show)
    {
        if (show)
        {
            tutorialsPanel.SetActive(false);
            controlsPanel.SetActive(false);
            selectInstructorPanel.SetActive(true);
        }
        else
        {
            selectInstructorPanel.SetActive(false);
        }
    }


    //	Control Panel
    public void SelectLHC()
    {
        // Picks steering with LHC made non-interactable and every other choice interactable.
        // Unlike SelectRHC, this method also stores "drive" as 1 and switches the flip toggle on.
        LHC.interactable = false;
        RHC.interactable = true;

        LeftHandButtonSelect.interactable = true;
        RightHandButtonSelect.interactable = true;
        RHCTilt.interactable = true;

        PlayerPrefs.SetInt("drive", 1);
        PlayerPrefs.Save();
        RALVENIXGameConstants.CurrentControlType = ControlType.STEERING;
        // "drive" 1 is the flipped layout, so the flip toggle shows it.
        flipControlsToggle.isOn = true;

        if (GamePlayManager.gameManager != null)
        {
            UIManager.ui.UpdateDrive();
        }


    }

    /// <summary>
    /// Picks tilt with RHCTilt disabled. It writes no "drive" value, so the stored flip layout
    /// stays as it was.
    /// </summary>
    public void SelectAccelerometer()
    {
        LHC.interactable = true;
        RHC.interactable = true;

        LeftHandButtonSelect.interactable = true;
        RightHandButtonSelect.interactable = true;
        RHCTilt.interactable = false;

        PlayerPrefs.Save();
        RALVENIXGameConstants.CurrentControlType = ControlType.TILTACCELEROMETER;

        if (GamePlayManager.gameManager != null)
        {
            UIManager.ui.UpdateDrive();
        }
    }

    /// <summary>
    /// Picks steering with RHC disabled. Unlike SelectLHC it writes no "drive" value and leaves the
    /// flip toggle alone.
    /// </summary>
    public void SelectRHC()
    {
      
        RHC.interactable = false;
        LHC.interactable = true;
        LeftHandButtonSelect.interactable = true;
        RightHandButtonSelect.interactable = true;
        RHCTilt.interactable = true;

        PlayerPrefs.Save();
        RALVENIXGameConstants.CurrentControlType = ControlType.STEERING;

        if (GamePlayManager.gameManager != null)
        {
            UIManager.ui.UpdateDrive();
        }
    }

    /// <summary>
    /// Offline, an alert is shown and nothing opens. Online, the link flag is raised and an
    /// external games page opens.
    /// </summary>
    public void MoreGames()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string[] buttons = new string[] { "OK" };

            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
            return;
        }

        if (!externalLinkclicked)
        {
            
            externalLinkclicked = true;
        }
        Application.OpenURL("http://www.gamestudio.example/en/android-games/android-game-apps.asp");
    }

    /// <summary>
    /// Needs a connection. A signed-in player sees achievements at once; otherwise the helper's
    /// shouldShowAchievement flag is set and sign-in is started instead.
    /// </summary>
    public void OnGameCenter()
    {

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (!PlayGameServices.isSignedIn())
            {
                GameServicesHelper.shouldShowAchievement = true;
                GameServicesHelper.authenticate();
            }
            else
            {
                GameServicesHelper.showAchievements();
            }
        }
        else
        { 
            string[] buttons = new string[] { "OK" };
            
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER." , "OK");
        }

    }

    /// <summary>
    /// The link flag starts cleared each time the component is enabled.
    /// </summary>
    void OnEnable()
    {
        externalLinkclicked = false;
    }

    /// <summary>
    /// Losing focus sets the link flag and regaining focus clears it.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
       
        if (!focus)
        {
            externalLinkclicked = true;
        }
        else
        {
            externalLinkclicked = false;
        }
    }


    /// <summary>
    /// The slider value is truncated to an int before the static copy and the per-car float are
    /// written, so 7.9 is saved as 7. The key must match the one Start reads: "sensitivity"
    /// followed by the CurrentCar string.
    /// </summary>
    public void ChangeSensitivity()
    {
        RALVENIXGameConstants.tiltSensitivity = (int)tiltSensitivitySlider.GetComponent<Slider>().value;
        PlayerPrefs.SetFloat("sensitivity" + PlayerPrefs.GetString("CurrentCar"), RALVENIXGameConstants.tiltSensitivity);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Picks touch buttons with LeftHandButtonSelect disabled. SelectButtonsRight does the same but
    /// disables RightHandButtonSelect instead, and neither method writes "drive".
    /// </summary>
    public void SelectButtons()
    {
        LHC.interactable = true;
        RHC.interactable = true;
        LeftHandButtonSelect.interactable = false;
        RightHandButtonSelect.interactable = true;
        RHCTilt.interactable = true;

        PlayerPrefs.Save();
        RALVENIXGameConstants.CurrentControlType = ControlType.TOUCHBUTTONS;

        if (GamePlayManager.gameManager != null)
        {
            UIManager.ui.UpdateDrive();
        }
    }

    public void SelectButtonsRight()
    {
        LHC.interactable = true;
        RHC.interactable = true;
        LeftHandButtonSelect.interactable = true;
        RightHandButtonSelect.interactable = false;
        RHCTilt.interactable = true;

        PlayerPrefs.Save();
        RALVENIXGameConstants.CurrentControlType = ControlType.TOUCHBUTTONS;

        if (GamePlayManager.gameManager != null)
        {
            UIManager.ui.UpdateDrive();
        }
    }


    public void SwitchRevive()
    {
        // Revive is kept in PlayerPrefs. Green means on and red means off, matching the initial
        // color set in Start.
        GameConstants.isReviveOn = !GameConstants.isReviveOn;

        if (GameConstants.isReviveOn)
        {
            switchButton.GetComponent<Button>().image.color = Color.green;
        }
        else
        {
            switchButton.GetComponent<Button>().image.color = Color.red;
        }

        print(" is revive on " + GameConstants.isReviveOn);
    }

    void OnRestorePurchasesFailed(string errMessage)
    {
    }


    void OnRestorePurchasesComplete()
    {
        Debug.Log("Store Kit : Restoring complete1");
    }


    /// <summary>
    /// Uses the same offline guard as MoreGames, then opens a share page whose feed parameter
    /// selects Facebook.
    /// </summary>
    public void OnFacebook()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string[] buttons = new string[] { "OK" };

            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
            return;
        }
        if (!externalLinkclicked)
        {
            
            externalLinkclicked = true;
        }

        Application.OpenURL("http://share.gamestudio.example/appsharer/index.php?appID=com.example.drivingschool&feed=FB&source=android");
    }

    /// <summary>
    /// Same as OnFacebook, except the feed parameter asks for a tweet.
    /// </summary>
    public void OnTwitter()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string[] buttons = new string[] { "OK" };

            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
            return;
        }
        if (!externalLinkclicked)
        {
            
            externalLinkclicked = true;
        }
        Application.OpenURL("http://share.gamestudio.example/appsharer/index.php?appID=com.example.drivingschool&feed=Tweet&source=android");

    }

    /// <summary>
    /// After the offline guard, builds a fixed message body and passes it to the Android email
    /// composer with an empty recipient and a fixed subject.
    /// </summary>
    public void ShowEmailComposer()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            string[] buttons = new string[] { "OK" };

            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
            return;
        }
        if (!externalLinkclicked)
        {

            externalLinkclicked = true;
        }

        StringBuilder builder = new StringBuilder();
        builder.Append("Hey!\n\n");
        builder.Append("You are now talking to an official license holder! No, really. I’ve learnt all the techniques and I’m a pro with the city roads.\n\n");
        builder.Append("So whether it’s driving around with my BFF or dashing for concerts last minute, I can do it all!\n\n");
        builder.Append("I’m so loving this freedom!\n\n");
        builder.Append("Why don’t you hit the city roads and experience the fun yourself! Get Car Driving and Parking School @GameStudio from the play store NOW!\n\n");
        builder.Append ("http://bit.ly/highsdt_andr\n\n");

        EtceteraAndroid.showEmailComposer(string.Empty, "Prove that you’re ready for the road!", builder.ToString(), false);
    }
    
    /// <summary>
    /// After the offline guard, opens WhatsApp's send scheme with fixed share text, passed exactly
    /// as written.
    /// </summary>
    public void WhatsappShare()
    {
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			string[] buttons = new string[] { "OK" };
			
			EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
			return;
		}
		
		if (!externalLinkclicked)
		{
            
			externalLinkclicked = true;
		}

        Application.OpenURL("whatsapp://send?text=Have you taken driving lessons? Well, experience real-life driving lessons in Driving Academy now! Download from the play store here http://bit.ly/da_andr\n");
    }

	/// <summary>
	/// Each of the three Select...Controls methods shows one of the right-hand, left-hand and tilt
	/// panels and hides the other two.
	/// </summary>
	public void SelectRightHandControls()
	{
		rightHandPanel.SetActive (true);
		leftHandPanel.SetActive (false);
		tiltPanel.SetActive (false);
	}

	public void SelectLeftHandControls()
	{
		rightHandPanel.SetActive (false);
		leftHandPanel.SetActive (true);
		tiltPanel.SetActive (false);
	}

	public void SelectTiltControls()
	{
		rightHandPanel.SetActive (false);
		leftHandPanel.SetActive (false);
		tiltPanel.SetActive (true);
	}

    /// <summary>
    /// Reads flipControlsToggle. When it is on, this picks the left-side sprites, stores "drive" as
    /// 1 and sets ControlsFlipped. When it is off, it picks the right-side sprites, stores 2 and
    /// clears ControlsFlipped. The read that follows sees the value just written, so the
    /// control-type block runs on both sides with the same pattern: STEERING disables RHC,
    /// TOUCHBUTTONS disables RightHandButtonSelect and TILTACCELEROMETER disables RHCTilt.
    /// </summary>
    public void FlipControls()
	{
		if(flipControlsToggle.isOn)
		{
			buttonControlsImage.sprite = leftButton;
            steeringCongrolImage.sprite = leftSteering;
            tiltCongrolImage.sprite = leftTilt;

            PlayerPrefs.SetInt ("drive", 1);

            RALVENIXGameConstants.ControlsFlipped = true;

            if (PlayerPrefs.GetInt("drive", 1) == 1)
            {

                if (RALVENIXGameConstants.CurrentControlType == ControlType.STEERING)
                {
                    RHC.interactable = false;
                    RightHandButtonSelect.interactable = true;
                    RHCTilt.interactable = true;
                }
                else if (RALVENIXGameConstants.CurrentControlType == ControlType.TOUCHBUTTONS)
                {
                    RHC.interactable = true;
                    RightHandButtonSelect.interactable = false;
                    RHCTilt.interactable = true;
                }
                else if (RALVENIXGameConstants.CurrentControlType == ControlType.TILTACCELEROMETER)
                {
                    RHC.interactable = true;
                    RightHandButtonSelect.interactable = true;
                    RHCTilt.interactable = false;
                }

            }
        }
		else
		{
			buttonControlsImage.sprite = rightButton;
            steeringCongrolImage.sprite = rightSteering;
            tiltCongrolImage.sprite = rightTilt;


            PlayerPrefs.SetInt ("drive", 2);

            RALVENIXGameConstants.ControlsFlipped = false;

            if (PlayerPrefs.GetInt("drive", 1) == 2)
            {

                if (RALVENIXGameConstants.CurrentControlType == ControlType.STEERING)
                {
                    RHC.interactable = false;
                    RightHandButtonSelect.interactable = true;
                    RHCTilt.interactable = true;
                }
                else if (RALVENIXGameConstants.CurrentControlType == ControlType.TOUCHBUTTONS)
                {
                    RHC.interactable = true;
                    RightHandButtonSelect.interactable = false;
                    RHCTilt.interactable = true;
                }
                else if (RALVENIXGameConstants.CurrentControlType == ControlType.TILTACCELEROMETER)
                {
                    RHC.interactable = true;
                    RightHandButtonSelect.interactable = true;
                    RHCTilt.interactable = false;
                }

            }
        }

        // This checks UIManager.ui itself rather than the game manager, so the call from Start
        // also reaches UpdateDrive whenever a UIManager instance exists.
        if (UIManager.ui != null)
        {
            UIManager.ui.UpdateDrive();
        }
    }

    public void UpdateMusic()
	{
	}

    /// <summary>
    /// Opens the privacy policy page when any network is reachable; otherwise shows an alert asking
    /// the player to go online.
    /// </summary>
    public void PrivacyPolicyPressed()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Application.OpenURL("http://www.gamestudio.example/corporate/privacy-policy-mobile.asp");
        }
        else
        {
            EtceteraAndroid.showAlert("Please check your network", "You need to be online to continue.", "OK");
        }
    }
}
