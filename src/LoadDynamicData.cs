/*
 * Loads per-level tuning data for the Academy and Extreme game modes from JSON and writes it into
 * PlayerPrefs arrays for the rest of the game to read. Awake keeps a single instance alive across
 * scenes, and Start calls LoadLevelData, which always applies the bundled Resources text first. If
 * isOnline is set, the data has not yet been loaded and the network is reachable, it also starts a
 * coroutine that downloads a root JSON and both mode files. Each download that fails falls back to
 * a bundled resource. populateValues writes a mode's data only when its "Version" is at least the
 * version already recorded in RALVENIXGameConstants.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using SimpleJSON;

public class LoadDynamicData : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to reach Awake, which then survives scene loads; any later
    /// instance destroys its own GameObject.
    /// </summary>
    public static LoadDynamicData dynamicData;
    public JSONNode dynamic_Academy_Data;
    public JSONNode dynamic_Extreme_Data;
    public JSONNode root_values;
    private string rootjsonstring;
    private string json_Academy_string;
    private string json_Extreme_string;
    [SerializeField]
    private bool isOnline = false;
    /// <summary>
    /// Appended to a mode name to build a Resources asset name, for example
    /// "Academy_level_data_1_1".
    /// </summary>
    private string LevelDataSuffix = "_level_data_1_1";

    private void Awake()
    {
        if (dynamicData == null)
        {
            DontDestroyOnLoad(gameObject);
            dynamicData = this;
        }
        else if (dynamicData != this)
        {
            Destroy(gameObject);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        LoadLevelData();
    }
    public void LoadLevelData()
    {
        // With isOnline false, which is the default, only bundled data is ever applied.
        if (isOnline == false)
        {
            LoadValuesOffline();
            return;
        }
        LoadValuesOffline(); // If we dont have internet, we will take data from offline
        // The flag is set in the Extreme download callback, so once that callback has run, later
        // calls skip downloading.
        if (RALVENIXGameConstants.isLevelDynamicDataLoaded == false)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                StartCoroutine("LoadValuesOnline");
            }
            else
            {
                LoadValuesOffline();
            }
        }
    }
    IEnumerator LoadValuesOnline()
    {
        string rooturl = RALVENIXGameConstants.dynamicDataLink;

        WWW rootwww = new WWW(rooturl);
        yield return rootwww;
        // On error rootjsonstring keeps its previous value, so root_values is parsed from stale
        // text or left unchanged if nothing was ever fetched.
        if (rootwww.error == null)
        {
            rootjsonstring = rootwww.text;
        }
        if (rootjsonstring != null) root_values = JSON.Parse(rootjsonstring);

        // Both downloads run concurrently. Each callback stores its own string and reapplies the
        // data.
        StartCoroutine(GetJsonStringOnline(RALVENIXGameConstants.AcademyLevelDataURL,GameMode.Academy.ToString().ToLower()+LevelDataSuffix, json => {
            json_Academy_string = json;
            populateValues();
        }));

        StartCoroutine(GetJsonStringOnline(RALVENIXGameConstants.ExtremeLevelDataURL,GameMode.Extreme.ToString().ToLower()+LevelDataSuffix, json => {
            json_Extreme_string = json;
            // Each callback applies the data with whichever strings are set at that moment, so the
            // request that finishes last applies both downloads.
            populateValues();
            RALVENIXGameConstants.isLevelDynamicDataLoaded = true;
        }));

        // StartCoroutine runs each download only up to its first yield, so at this point neither
        // callback has fired and this call reapplies the strings already held.
        populateValues();
    }

    /// <summary>
    /// Waits for the request to finish, then takes the response text or, on any error, the bundled
    /// TextAsset named defaultjson. The callback is invoked exactly once with whichever text was
    /// chosen.
    /// </summary>
    IEnumerator GetJsonStringOnline(string URL, string defaultjson, System.Action<string> callback) // callback is to activate the second function after getting http data
    {
        WWW www = new WWW(URL);
        yield return www;
        string jsonstring;
        if (www.error == null)
        {
            jsonstring = www.text;
        }
        else
        {
            TextAsset textAsset = (TextAsset)Resources.Load(defaultjson, typeof(TextAsset));
            jsonstring = textAsset.text;
        }
        callback(jsonstring);
    }
    string GetJsonStringOffline(string defaultjson)
    {
        // The empty TextAsset is replaced at once by the loaded resource.
        TextAsset textAsset = new TextAsset();
        textAsset = (TextAsset)Resources.Load(defaultjson, typeof(TextAsset));
        return textAsset.text;
    }
    private void populateValues()
    {
        dynamic_Academy_Data = JSON.Parse(json_Academy_string);
        dynamic_Extreme_Data = JSON.Parse(json_Extreme_string);
        // The comparison is >=, so an equal version is reapplied. With a stored 1.0, a file at 1.0
        // or 1.2 is written and the stored version becomes that value, while a file at 0.9 is
        // skipped.
        if (dynamic_Academy_Data["Version"].AsFloat >= RALVENIXGameConstants.dynamicVersionAcademy)
        {
            RALVENIXGameConstants.dynamicVersionAcademy = dynamic_Academy_Data["Version"].AsFloat;
            LoadAcademyData();
        }
        if (dynamic_Extreme_Data["Version"].AsFloat >= RALVENIXGameConstants.dynamicVersionExtreme)
        {
            RALVENIXGameConstants.dynamicVersionExtreme = dynamic_Extreme_Data["Version"].AsFloat;
            LoadExtremeData();
        }
    }
    /// <summary>
    /// Reads levels keyed "1" through "50" and collects six fields for each. Each field becomes one
    /// array under a key such as "Academy_star_1", where index 0 holds level 1.
    /// </summary>
    private void LoadAcademyData()
    {
        List<int> starList1 = new List<int>();
        List<int> starList2 = new List<int>();
        List<int> starList3 = new List<int>();
        List<int> RulesList = new List<int>();
        List<float> giftmultiplierList = new List<float>();
        List<float> multiplierList = new List<float>();
        for (int i = 1; i <= 50; i++)
        {
            starList1.Add(dynamic_Academy_Data[i.ToString()]["Star_1"].AsInt);
            starList2.Add(dynamic_Academy_Data[i.ToString()]["Star_2"].AsInt);
            starList3.Add(dynamic_Academy_Data[i.ToString()]["Star_3"].AsInt);
            RulesList.Add(dynamic_Academy_Data[i.ToString()]["Rules"].AsInt);
            giftmultiplierList.Add(dynamic_Academy_Data[i.ToString()]["Gift_Multiplier"].AsFloat);
            multiplierList.Add(dynamic_Academy_Data[i.ToString()]["Earnings_Multiplier"].AsFloat);
        }
        PlayerPrefsX.SetIntArray(GameMode.Academy.ToString() + "_star_1", starList1.ToArray());
        PlayerPrefsX.SetIntArray(GameMode.Academy.ToString() + "_star_2", starList2.ToArray());
        PlayerPrefsX.SetIntArray(GameMode.Academy.ToString() + "_star_3", starList3.ToArray());
        PlayerPrefsX.SetIntArray(GameMode.Academy.ToString() + "_rules", RulesList.ToArray());
        PlayerPrefsX.SetFloatArray(GameMode.Academy.ToString() + "_gift_multiplier", giftmultiplierList.ToArray());
        PlayerPrefsX.SetFloatArray(GameMode.Academy.ToString() + "_multiplier", multiplierList.ToArray());

        // Academy stores one key reward per ACADEMYDIFFICULTY value, read from a top-level
        // "<difficulty>_KeysReward" entry.
        foreach (ACADEMYDIFFICULTY academydiff in System.Enum.GetValues(typeof(ACADEMYDIFFICULTY)))
        {
            PlayerPrefs.SetInt(academydiff.ToString() + "_KeysReward", dynamic_Academy_Data[academydiff.ToString() + "_KeysReward"].AsInt);
            PlayerPrefs.Save();
        }
        starList1.Clear();
        starList2.Clear();
        starList3.Clear();
        RulesList.Clear();
        giftmultiplierList.Clear();
        multiplierList.Clear();


    }
    /// <summary>
    /// Same layout as LoadAcademyData, but for levels "1" through "20".
    /// </summary>
    private void LoadExtremeData()
    {
        List<int> starList1 = new List<int>();
        List<int> starList2 = new List<int>();
        List<int> starList3 = new List<int>();
        List<int> RulesList = new List<int>();
        List<float> giftmultiplierList = new List<float>();
        List<float> multiplierList = new List<float>();
        for (int i = 1; i <= 20; i++)
        {
            starList1.Add(dynamic_Extreme_Data[i.ToString()]["Star_1"].AsInt);
            starList2.Add(dynamic_Extreme_Data[i.ToString()]["Star_2"].AsInt);
            starList3.Add(dynamic_Extreme_Data[i.ToString()]["Star_3"].AsInt);
            RulesList.Add(dynamic_Extreme_Data[i.ToString()]["Rules"].AsInt);
            giftmultiplierList.Add(dynamic_Extreme_Data[i.ToString()]["Gift_Multiplier"].AsFloat);
            multiplierList.Add(dynamic_Extreme_Data[i.ToString()]["Earnings_Multiplier"].AsFloat);
        }
        PlayerPrefsX.SetIntArray(GameMode.Extreme.ToString() + "_star_1", starList1.ToArray());
        PlayerPrefsX.SetIntArray(GameMode.Extreme.ToString() + "_star_2", starList2.ToArray());
        PlayerPrefsX.SetIntArray(GameMode.Extreme.ToString() + "_star_3", starList3.ToArray());
        PlayerPrefsX.SetIntArray(GameMode.Extreme.ToString() + "_rules", RulesList.ToArray());
        PlayerPrefsX.SetFloatArray(GameMode.Extreme.ToString() + "_gift_multiplier", giftmultiplierList.ToArray());
        PlayerPrefsX.SetFloatArray(GameMode.Extreme.ToString() + "_multiplier", multiplierList.ToArray());

        // Extreme has a single reward, read from a top-level "KeysReward" entry.
        PlayerPrefs.SetInt(GameMode.Extreme.ToString() + "_KeysReward", dynamic_Extreme_Data["KeysReward"].AsInt);
        PlayerPrefs.Save();
        starList1.Clear();
        starList2.Clear();
        starList3.Clear();
        RulesList.Clear();
        giftmultiplierList.Clear();
        multiplierList.Clear();

    }
    /// <summary>
    /// Asset names here use the mode name as written, so the Academy asset is
    /// "Academy_level_data_1_1". Both strings are set before populateValues parses them.
    /// </summary>
    private void LoadValuesOffline()
    {
        json_Academy_string = GetJsonStringOffline(GameMode.Academy.ToString() + LevelDataSuffix);
        json_Extreme_string = GetJsonStringOffline(GameMode.Extreme.ToString() + LevelDataSuffix);
        populateValues();

    }
}
