/*
 * Runs a countdown while the car waits in a loading zone and charges the road-sign penalty if it
 * stays past the allowed time. StartTimer, called from outside this class, starts the clock and
 * shows the panel, and Update advances it. OnTriggerStay then refreshes the countdown or charges
 * once, and OnTriggerExit resets everything and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingZone : MonoBehaviour {
    bool startTimer;
    bool isTriggered;
    public GameObject TimerPanel;
    public Text timeRemaining;
    public Image timeRingFill;
    float timer;
    Animator anim;
    public float waitTime = 2;
    public string reason = "Loading Zone!";
    // Use this for initialization
    void Start () {
        // The inspector value of waitTime is replaced here by the shared loading-zone duration.
        waitTime = RALVENIXGameConstants.LoadingZoneDuration;
        anim = GetComponent<Animator>();
        anim.enabled = false;
        TimerPanel.SetActive(false);

    }
	
	// Update is called once per frame
	void Update () {
		if (startTimer)
        {
            timer += Time.deltaTime;
        }
	}

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            if (timer > waitTime && !isTriggered)
            {
                TimerPanel.SetActive(false);
                isTriggered = true;
                ScoreManager.UpdateCoinBalance(-(RALVENIXGameConstants.RoadSignsCoinsPenalty));
                RALVENIXGameConstants.totallevelCoinsDeducted += RALVENIXGameConstants.RoadSignsCoinsPenalty;
                UIManager.ui.ShowRewardPenaltyNotification(-(RALVENIXGameConstants.RoadSignsCoinsPenalty), reason);
            }
            else
            {
                // With waitTime 10 and timer 3.6, the text reads 6 (truncated from 6.4) and the
                // ring fill is 0.64. Before StartTimer runs, the timer stays 0, so the display
                // shows the full time.
                timeRemaining.text = ((int)(waitTime - timer)).ToString();
                timeRingFill.fillAmount = (waitTime - timer) / waitTime;
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            startTimer = false;
            isTriggered = false;
            timer = 0;
            TimerPanel.SetActive(false);
        }
    }

    public void StartTimer()
    {
        startTimer = true;
        TimerPanel.SetActive(true);
    }
}
