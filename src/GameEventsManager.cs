// Runs the hourly game events of GameEventsData by the game's clock (RewardSystem's; no event runs before it is set):
// each hour the next event of the list runs for its EventDuration minutes; what is registered for its type while it
// runs counts, and reaching its ValueToCheck pays its reward once.
using System;
using UnityEngine;

public class GameEventsManager : MonoBehaviour
{
    public static GameEventsManager instance;
    public GameEventsData eventsData;

    void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            eventsData.LoadValues();
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // The event of this hour while it runs, else null.
    public HourlyGameEvent RunningEvent
    {
        get
        {
            if (!RewardSystem.instance || !RewardSystem.instance.isInitialized || eventsData.hourlyEventData.Count == 0) return null;
            DateTime now = RewardSystem.instance.now;
            HourlyGameEvent e = eventsData.hourlyEventData[now.Hour % eventsData.hourlyEventData.Count];
            return now.Minute < e.EventDuration ? e : null;
        }
    }

    public void RegisterHourlyEvent(GameEventType type, int value)
    {
        HourlyGameEvent e = RunningEvent;
        if (e == null || e._eventType != type) return;
        // Progress is kept for this hour's run of the event only.
        string key = "HourlyEvent_" + RewardSystem.instance.now.ToString("yyyyMMddHH");
        if (PlayerPrefs.GetInt(key + "_Paid") == 1) return;
        int progress = PlayerPrefs.GetInt(key) + value;
        PlayerPrefs.SetInt(key, progress);
        Debug.Log("Hourly event " + e.id + ": " + e._eventType + " " + Mathf.Min(progress, e._valueToCheck) + "/" + e._valueToCheck);
        if (progress >= e._valueToCheck)
        {
            PlayerPrefs.SetInt(key + "_Paid", 1);
            if (e._rewardType == GameEventRewardType.COINS) ScoreManager.UpdateCoinBalance(e._rewardValue);
            else ScoreManager.UpdateKeysBalance(e._rewardValue);
            Debug.Log("Hourly event " + e.id + " complete: +" + e._rewardValue + " " + e._rewardType);
        }
        PlayerPrefs.Save();
    }
}
