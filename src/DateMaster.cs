using System;
using System.Globalization;
using UnityEngine;

public class DateMaster : MonoBehaviour
{
    public static DateMaster instance;

    const string FirstPlayDateKey = "FirstPlayDate";
    const string DateFormat = "yyyy-MM-dd";

    void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            returnDays();
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // The day of play: 1 on the day of the first run, 2 the day after, and so on. Also kept as "currentDay".
    public int returnDays()
    {
        if (!PlayerPrefs.HasKey(FirstPlayDateKey))
        {
            PlayerPrefs.SetString(FirstPlayDateKey, DateTime.Now.ToString(DateFormat, CultureInfo.InvariantCulture));
        }
        DateTime firstPlayDate = DateTime.ParseExact(PlayerPrefs.GetString(FirstPlayDateKey), DateFormat, CultureInfo.InvariantCulture);
        int days = Math.Max(1, (DateTime.Now.Date - firstPlayDate).Days + 1);
        PlayerPrefs.SetInt("currentDay", days);
        return days;
    }
}
