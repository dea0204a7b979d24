/*
 * Keeps one persistent timer for the free reward. On start it fetches the current time from a
 * world clock web API, or uses the device clock, and stores the offset from the device clock.
 * Every second it advances now as device time plus that offset. Availability compares now with the
 * last collection time saved in PlayerPrefs; once the gap reaches the configured interval,
 * isRewardAvailable turns true. ResetTimer stamps a new collection time, and a separate saved
 * video flag can make a reward available on its own. Losing focus or pausing forces a fresh fetch
 * on return.
 */
using NiobiumStudios;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class RewardSystem : MonoBehaviour
{



    const string LAST_REWARD_TIME = "LastRewardTime";
    /// <summary>
    /// The round-trip format keeps the full DateTime, including its kind, so parsing gives back the
    /// same instant.
    /// </summary>
    const string FMT = "O";

    [Header("Time Settings")]
    public string worldClockUrl = "http://worldclockapi.com/api/json/est/now";
    /// <summary>
    /// The API time has minute precision and a zone offset, so seconds are filled in from the
    /// device clock after parsing.
    /// </summary>
    public string worldClockFMT = "yyyy-MM-dd'T'HH:mmzzz";
    public bool useWorldClockApi = true;
    public int maxRetries = 3;

    public WorldClock worldClock;
    public string errorMessage;
    public bool isErrorConnect;
    public DateTime now;
    private int connectrionRetries;
    public delegate void OnInitialize(bool error = false, string errorMessage = "");
    public static OnInitialize onInitialize;
    public bool isInitialized;


    bool _rewardAvailable;
    public bool isRewardAvailable
    {
        get
        {
            return _rewardAvailable;
        }

        // Setting true also reopens the watch-video unlock on the reward screen when it is loaded.
        set
        {
            if (value == true && RewardInterface.instance)
            {
                RewardInterface.instance.isRewardsUnlockablebyVideo = true;
            }
            _rewardAvailable = value;
        }
    }

    /// <summary>
    /// Stored in P31Prefs, so a video-granted reward survives restarts; each set saves immediately.
    /// </summary>
    public bool isRewardAvailablebyVideo
    {
        get
        {
            return Prime31.P31Prefs.getBool("isRewardAvailablebyVideo");
        }

        set
        {
            Prime31.P31Prefs.setBool("isRewardAvailablebyVideo", value);
            PlayerPrefs.Save();
        }
    }

    public static RewardSystem instance;

    public DateTime lastRewardTime;
    public TimeSpan GlobalTimeOffset;


    /// <summary>
    /// Waits frame by frame for the request. On error it retries recursively up to maxRetries, then
    /// records the error and leaves isInitialized false.
    /// </summary>
    public IEnumerator InitializeDate()
    {
        if (useWorldClockApi)
        {
            WWW www = new WWW(worldClockUrl);

            while (!www.isDone)
            {
                yield return null;
            }

            if (!string.IsNullOrEmpty(www.error))
            {
                if (connectrionRetries < maxRetries)
                {
                    connectrionRetries++;
                    Debug.LogError("Error Loading World Clock. Retrying connection " + connectrionRetries);
                    yield return StartCoroutine(InitializeDate());
                }
                else
                {
                    isErrorConnect = true;
                    Debug.LogError("Error Loading World Clock:" + www.error);
                    errorMessage = www.error;
                }

            }
            else
            {
                string rawDate = www.text;
                worldClock = JsonUtility.FromJson<WorldClock>(rawDate);

                string currentTime = worldClock.currentDateTime;
                // ParseExact applies the zone offset and returns device local time.
                now = DateTime.ParseExact(currentTime, worldClockFMT, System.Globalization.CultureInfo.InvariantCulture);
                now = now.AddSeconds(DateTime.Now.Second);
                // For example, the API says 10:15 and the device reads 10:14:37.2: now becomes
                // 10:15:37, and the offset is about 59.8 s.
                GlobalTimeOffset = now - DateTime.Now;
                if (GlobalTimeOffset.Minutes == 0 && GlobalTimeOffset.Hours != 0)
                {

                }
                string nowStr = string.Format("{0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:D2}", now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
                isInitialized = true;
            }
            www.Dispose();

        }
        else
        {
            GlobalTimeOffset = TimeSpan.Zero;
            now = DateTime.Now;
            isInitialized = true;
        }
    }
    /// <summary>
    /// The first tick after focus or pause returns refetches; otherwise now advances from the
    /// device clock plus the stored offset.
    /// </summary>
    public void UpdateNowTime()
    {
        if (!isActualTimeSet)
        {
            StartCoroutine(InitializeDate());
            isActualTimeSet = true;
        }
        else
            now = DateTime.Now + GlobalTimeOffset;
    }

    /// <summary>
    /// Runs once from Start. It waits for the fetch, truncates now to the whole minute, updates
    /// availability and then notifies the onInitialize subscribers.
    /// </summary>
    IEnumerator InitializeTimer()
    {
        yield return StartCoroutine(InitializeDate());
        if (isErrorConnect)
        {
            onInitialize(true, errorMessage);
            yield break;
        }
        now = now.AddSeconds(-(now.Second));
        CheckifRewardsAvailable();
        onInitialize(false, string.Empty);
        yield break;
    }
    private void OnEnable()
    {
        onInitialize += OnInitialized;
    }
    private void OnDisable()
    {
        onInitialize -= OnInitialized;
    }
    /// <summary>
    /// Repeats the interval check using the hours computed by CheckifRewardsAvailable.
    /// </summary>
    void OnInitialized(bool error, string errorMessage)
    {
        if (!error)
        {
            if (hours >= RALVENIXGameConstants.RewardInterval)
            {
                isRewardAvailable = true;
            }
        }

    }

    /// <summary>
    /// Starts a refetch but stamps the current now straight away, without waiting for the fetch to
    /// finish.
    /// </summary>
    public void ResetTimer()
    {
        StartCoroutine(InitializeDate());
        DateTime now = this.now;
        string preciseTime = now.ToString(FMT);
        PlayerPrefs.SetString(LAST_REWARD_TIME, preciseTime);
        PlayerPrefs.Save();
        isRewardAvailablebyVideo = false;
    }

    /// <summary>
    /// Returns the interval minus the time since the last collection. It goes negative once overdue
    /// and returns the full interval if nothing is saved. For example, with a 24 h interval and 20
    /// h 30 m passed, it returns 3:30:00.
    /// </summary>
    public TimeSpan GetRemainingTime()
    {
        //remaining time from reward interval
        TimeSpan timeAvailable = TimeSpan.FromHours(RALVENIXGameConstants.RewardInterval);

        //Load last saved reward collection time
        string loadedTime = PlayerPrefs.GetString(LAST_REWARD_TIME, string.Empty);
        if (!string.IsNullOrEmpty(loadedTime))
        {
            lastRewardTime = DateTime.ParseExact(loadedTime, FMT, CultureInfo.InvariantCulture);


            TimeSpan passed = now - lastRewardTime;
            return timeAvailable - passed;
        }

        return timeAvailable;

    }

    void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus)
        {
            isActualTimeSet = false;
        }
        else
        {
            UpdateNowTime();
        }
    }
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            isActualTimeSet = false;
        }
        else
        {
            UpdateNowTime();
        }
    }

    public void CheckifRewardsAvailable()
    {
        //Load last saved reward collection time
        string loadedTime = PlayerPrefs.GetString(LAST_REWARD_TIME, string.Empty);

        if (!string.IsNullOrEmpty(loadedTime))
        {
            lastRewardTime = DateTime.ParseExact(loadedTime, FMT, CultureInfo.InvariantCulture);
            TimeSpan passed = now - lastRewardTime;
            // The absolute value makes a saved time that lies ahead of now count its distance; a
            // stamp 5 h ahead counts as 5 h passed.
            hours = (float)Math.Abs(passed.TotalHours);
            if (hours >= RALVENIXGameConstants.RewardInterval)
            {
                isRewardAvailable = true;
            }
            else
            {
                isRewardAvailable = false;
            }
        }
        else
        {
            // With no saved time, the first reward is available at once.
            isRewardAvailable = true;
        }


    }

    private void Awake()
    {
        // The first instance persists across scene loads, and later copies destroy themselves.
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    private void Start()
    {
        StartCoroutine(InitializeTimer());
        // Calls UpdateNowTime by name every second, starting after 1 s.
        InvokeRepeating("UpdateNowTime", 1, 1);
    }
    float hours;
    public bool isActualTimeSet;
}
