// The revive offer after a loss: it counts down; watching the video revives the car (full health, play goes on), while
// letting the count run out or declining ends the count, and GamePlayManager then ends the level.
using UnityEngine;
using UnityEngine.UI;

public class RevivePopUp : MonoBehaviour
{
    public static RevivePopUp instance;

    public GameObject panel;
    public Text countdownText;
    public float countdownSeconds = 5f;
    [HideInInspector]
    public bool isCounting;
    float remaining;

    void Awake()
    {
        instance = this;
        panel.SetActive(false);
    }

    public void Show(bool show)
    {
        panel.SetActive(show);
        isCounting = show;
        remaining = countdownSeconds;
        countdownText.text = Mathf.CeilToInt(remaining).ToString();
    }

    void Update()
    {
        if (!isCounting)
        {
            return;
        }
        remaining -= Time.deltaTime;
        countdownText.text = Mathf.CeilToInt(Mathf.Max(remaining, 0f)).ToString();
        if (remaining <= 0f)
        {
            Show(false);
        }
    }

    // The revive button.
    public void WatchVideo()
    {
        if (!isCounting || !IronSource.Agent.isRewardedVideoAvailable())
        {
            return;
        }
        IronSourceEvents.onRewardedVideoAdRewardedEvent += Rewarded;
        IronSource.Agent.showRewardedVideo();
    }

    void Rewarded(IronSourcePlacement placement)
    {
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= Rewarded;
        GamePlayManager gm = GamePlayManager.gameManager;
        // Back in play before the count stops, so that the stopped count does not end the level.
        gm.currentDamage = gm.maxDamage;
        gm.currentGameState = GamePlayManager.AllGameStates.INGAME;
        RALVENIXGameConstants.reviveVideoWatched++;
        UIManager.ui.UpdateDamage();
        Show(false);
    }

    // The no-thanks button.
    public void Decline()
    {
        Show(false);
    }
}
