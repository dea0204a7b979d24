/*
 * Downloads car asset bundles and their dependencies into persistent storage, loads car prefabs
 * from them, and hands each prefab to the garage or to gameplay. Car names come from the
 * asset-bundle cars in CarDynamicData. A car's position in packNames is its pack index. Each car
 * has a status (not downloaded, downloading, downloaded, loaded in memory) stored in PlayerPrefs
 * under its name plus "_status". Start builds the list, resets interrupted downloads and fetches
 * the bundle manifest, which the later download, load and unload paths need for dependency
 * lookups. LoadBundleFromCache is a separate path that downloads through Unity's bundle cache
 * instead of files.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Networking;
using AssetBundles;

public class LevelPackManager : MonoBehaviour
{
    private static LevelPackManager instance = null;
    public static LevelPackManager Instance
    {
        get
        {
            // When Awake has not yet set the instance, the getter searches the loaded scenes for
            // one.
            if (instance == null)
            {          //find the object of this class type
                instance = (LevelPackManager)FindObjectOfType(typeof(LevelPackManager));
            }
            return instance;
        }
    }

    private IEnumerator coroutine;
    /// <summary>
    /// These are the status codes stored per car in PlayerPrefs. A car with no stored status reads
    /// as 0, which is NOT_DOWNLOADED.
    /// </summary>
    [HideInInspector]
    public int NOT_DOWNLOADED = 0;
    [HideInInspector]
    public int IS_DOWNLOADING = 1;
    [HideInInspector]
    public int IS_DOWNLOADED = 2;
    [HideInInspector]
    public int IS_LOADED_IN_MEMORY = 3;

    /// <summary>
    /// These outcome codes go to Response. SUCCESS keeps its default of 0, which keeps it apart
    /// from the failure and already-done codes.
    /// </summary>
    int FAIL_CDN = 1;
    int FAIL_OTHER = 2;

    int ALREADY_DONE = 3;
    int SUCCESS;

    public static float previousProgress;

    /// <summary>
    /// The pack index used by the per-pack arrays and the status keys is a position in this list,
    /// not in SortedDynamicCars.
    /// </summary>
    public List<string> packNames = new List<string>();

    public int GetPackStatus(int packIndex)
    {        
        // For a car named X the key is "X_status". An index outside packNames, such as -1 from
        // IndexOf, throws from the list indexer.
        return PlayerPrefs.GetInt(packNames[packIndex] + "_status");
    }

    public void SetPackStatus(int packIndex, int status)
    {
        // The value is saved to disk at once, so the status survives an abrupt quit. Start depends
        // on this to find downloads that were interrupted.
        PlayerPrefs.SetInt(packNames[packIndex] + "_status", status);
        PlayerPrefs.Save();
    }

    public void DeletePackStatus(int packIndex)
    {
        // Once the key is removed, GetPackStatus reads 0, the same as NOT_DOWNLOADED.
        PlayerPrefs.DeleteKey(packNames[packIndex] + "_status");
    }

    public void DeletePackStatus(string carName)
    {
        // This overload takes the car name directly, so it works even when packNames is not
        // filled.
        PlayerPrefs.DeleteKey(carName + "_status");
    }

    // The folder of car bundles: a setting kept in PlayerPrefs (for example "http://cdn.example/content/driving_academy/android/1_6/cars/Android/").
    public static string Level_Pack_URL { get { return PlayerPrefs.GetString("Level_Pack_URL", string.Empty); } }

    /// <summary>
    /// Initialize sizes these per-pack slots to packNames.Count, and each is indexed by pack index.
    /// </summary>
    UnityWebRequest[] dload;
    WWW[] wwwPack;
    AssetBundle[] AB_bundle;
    AssetBundleRequest[] AB_levelPacks;

    /// <summary>
    /// LoadManifestToPersistentDataPath sets this shared manifest. Every method that calls
    /// GetAllDependencies reads it.
    /// </summary>
    public static AssetBundleManifest m_AssetBundleManifest;
    [HideInInspector]
    public bool isCarManifestLoaded;

    /// <summary>
    /// The first instance survives scene loads and later copies are destroyed, so a single manager
    /// owns the statuses and the coroutines.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }


    void Start()
    {
        // A car still "downloading" from the last run starts again from not downloaded.
        Initialize();
        // This loop needs the packNames that Initialize has just built. A car still marked
        // downloading at this point was left that way by an earlier, interrupted download.
        for (int i = 0; i < packNames.Count; i++) if (GetPackStatus(i) == IS_DOWNLOADING) SetPackStatus(i, NOT_DOWNLOADED);
        // The manifest arrives asynchronously. The download and load coroutines read
        // m_AssetBundleManifest without waiting, so they assume it has already been set.
        StartCoroutine(LoadManifestToPersistentDataPath());
    }


    /// <summary>
    /// Opens the manifest bundle saved as the platform name plus ".bytes". When a network is
    /// reachable, it then downloads a fresh copy from Level_Pack_URL plus the platform name,
    /// overwrites the file and reopens it. Offline, the stored manifest stays in use. A download
    /// error ends the coroutine with the stored manifest, if any, still in use.
    /// </summary>
    public IEnumerator LoadManifestToPersistentDataPath()
    {
        Debug.Log("FLOWS: LoadManifestToPersistentDataPath");

        AssetBundle localBundle = null;

        string pathToManifest = Application.persistentDataPath + Path.DirectorySeparatorChar + Utility.GetPlatformName() + ".bytes";

        // The flag is reset here and becomes true again only when one of the two opens yields a
        // manifest.
        isCarManifestLoaded = false;
        // Try to load any existing manifest from persistent data.
        if (System.IO.File.Exists(pathToManifest))
        {
            localBundle = AssetBundleRefManager.getAssetBundle(pathToManifest,1);
            if (localBundle != null)
            {
                // Assign asset bundle manifest object.
                LevelPackManager.m_AssetBundleManifest = localBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
                isCarManifestLoaded = true;
            }
        }

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            WWW www = new WWW(LevelPackManager.Level_Pack_URL + Utility.GetPlatformName());
            yield return www;
            if (www.error != null)
            {
                Debug.Log("Manifest download had an error:" + www.error);
                yield break;
            }

            System.IO.File.WriteAllBytes(pathToManifest, www.bytes);

            // The manifest bundle opened earlier is unloaded only when there was one, before the
            // new file at the same path is opened.
            if (localBundle)
            {
                AssetBundleManagerNew.Unload(pathToManifest, 1, true);
            }


            localBundle = AssetBundleRefManager.getAssetBundle(pathToManifest,1);
            if (localBundle != null)
            {
                // Assign asset bundle manifest object.
                LevelPackManager.m_AssetBundleManifest = localBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
                isCarManifestLoaded = true;
            }
        }
    }

    public void Initialize()
    {
        Debug.Log("FLOWS: Initialize");
        packNames.Clear();
        // The loop bound comes from DynamicCars but entries are read from SortedDynamicCars, so
        // the two arrays are expected to have the same length.
        for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
        {
            if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._IsAssetBundle)
            {
                packNames.Add(CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName);
            }
        }

        // Recreating the arrays drops any requests, bundles or WWW handles the old slots held.
        dload = new UnityWebRequest[packNames.Count];

        AB_levelPacks = new AssetBundleRequest[packNames.Count];

        AB_bundle = new AssetBundle[packNames.Count];

        wwwPack = new WWW[packNames.Count];
    }


    public void DownloadLoadBundleFromCacheInv(string carName)
    {
        Debug.Log("FLOWS: DownloadBundleFromCacheInv");
        // IndexOf turns the name into a pack index, so the name must be in packNames. Only the
        // most recent coroutine is kept in the field.
        coroutine = DownloadBundleToPersistentDataPath(packNames.IndexOf(carName));
        StartCoroutine(coroutine);
    }

    /// <summary>
    /// First downloads each dependency file the manifest lists that is missing on disk. Then, only
    /// if the car is NOT_DOWNLOADED, it downloads the car bundle to persistentDataPath under the
    /// car name. The status goes from NOT_DOWNLOADED to IS_DOWNLOADING to IS_DOWNLOADED, or back to
    /// NOT_DOWNLOADED on error. BaseGarage's tempCarCounter stays raised while the car downloads. A
    /// dependency error ends the coroutine before the car is tried.
    /// </summary>
    public IEnumerator DownloadBundleToPersistentDataPath(int packIndex)
    {
        Debug.Log("FLOWS: DownloadBundleToPersistentDataPath");        
        // The status is read before the dependency downloads yield, so a change made while they
        // run is not seen here.
        int _status = GetPackStatus(packIndex);
        string[] dependencies = LevelPackManager.m_AssetBundleManifest.GetAllDependencies(packNames.ElementAt(packIndex));
        _DynamicCarProperties chosenCar = CarDynamicData.carDynamicData.SortedDynamicCars.Find(
                                                    delegate (_DynamicCarProperties x) { return x._CarName == packNames.ElementAt(packIndex); });

        if (dependencies.Length > 0)
        {
            for (int i = 0; i < dependencies.Length; i++)
            {
                // Whether a dependency is fetched depends only on its file existing; the file's
                // contents are not checked.
                if (!File.Exists(Application.persistentDataPath + Path.DirectorySeparatorChar + dependencies[i]))
                {
                    WWW wwwdependencies = new WWW(Level_Pack_URL + dependencies[i]);
                    yield return wwwdependencies;
                    if (wwwdependencies.error != null)
                    {
                        Debug.Log("WWW download had an error:" + wwwdependencies.error + "dependencies " + dependencies[i]);
                        wwwdependencies.Dispose();
                        yield break;
                    }
                    string persistentDataPath = Application.persistentDataPath + Path.DirectorySeparatorChar + dependencies[i];
                    System.IO.File.WriteAllBytes(persistentDataPath, wwwdependencies.bytes);
                    wwwdependencies.Dispose();
                }
            }
        }

        // A car that is already downloading, downloaded or loaded only gets its dependencies
        // checked.
        if (_status == NOT_DOWNLOADED)
        {
            BaseGarage._inst.tempCarCounter++; // for downloading pop up

            SetPackStatus(packIndex, IS_DOWNLOADING);

            wwwPack[packIndex] = new WWW(Level_Pack_URL + packNames.ElementAt(packIndex));
            yield return wwwPack[packIndex];

            if (wwwPack[packIndex].error != null)
            {
                // A failure undoes both the status change and the counter increment, so a retry
                // starts from the same state.
                SetPackStatus(packIndex, NOT_DOWNLOADED);
                BaseGarage._inst.tempCarCounter--;
                yield break;
            }

            string persistentDataPath = Application.persistentDataPath + Path.DirectorySeparatorChar + packNames.ElementAt(packIndex);

            // LoadBundleFromPersistentDataPath compares this recorded asset name, and a mismatch
            // there deletes the file.
            PlayerPrefs.SetString(packNames.ElementAt(packIndex) + "_assetName", chosenCar._CarAssetName);

            System.IO.File.WriteAllBytes(persistentDataPath, wwwPack[packIndex].bytes); // writing asset bundle to persistent data path for later use
            wwwPack[packIndex].Dispose();
            // IS_DOWNLOADED is set only after the file write, so a quit during the write leaves
            // IS_DOWNLOADING, which Start resets.
            SetPackStatus(packIndex, IS_DOWNLOADED);

            BaseGarage._inst.tempCarCounter--;
            // After a success the garage calls DownloadNextCar, or, when automatic download is
            // stopped, only refreshes its progress display.
            if (!RALVENIXGameConstants.stopAutoDownload)
            {
                BaseGarage._inst.DownloadNextCar();
            }
            else
            {
                BaseGarage._inst.ShowDownloadProgress();
            }   
        }
    }

    public void LoadBundle(string carName)
    {
        Debug.Log("FLOWS: LoadBundle");
        // As with DownloadLoadBundleFromCacheInv, the car name must be in packNames.
        coroutine = LoadBundleFromPersistentDataPath(packNames.IndexOf(carName), carName);
        StartCoroutine(coroutine);
    }

    /// <summary>
    /// Makes sure the dependency files exist, then loads the car prefab from its file. It passes
    /// the prefab to the garage when isCacheingFromGarage is set and to gameplay otherwise. It acts
    /// only for IS_DOWNLOADED or IS_LOADED_IN_MEMORY; other statuses stop after the dependency
    /// check. A missing file leads to a fresh download and an asynchronous load. A file that opens
    /// but lacks the prefab is deleted, and the car is reset to NOT_DOWNLOADED.
    /// </summary>
    public IEnumerator LoadBundleFromPersistentDataPath(int packIndex, string carName)
    {
        Debug.Log("FLOWS: LoadBundleFromPersistentDataPath");
        string persistentDataPath_toLoad = Application.persistentDataPath + Path.DirectorySeparatorChar + packNames.ElementAt(packIndex);
        int _status = GetPackStatus(packIndex);
        string[] dependencies = LevelPackManager.m_AssetBundleManifest.GetAllDependencies(packNames.ElementAt(packIndex));
        _DynamicCarProperties chosenCar = CarDynamicData.carDynamicData.SortedDynamicCars.Find(
                                            delegate (_DynamicCarProperties x) { return x._CarName == packNames.ElementAt(packIndex); });


        if (dependencies.Length > 0)
        {
            for (int i = 0; i < dependencies.Length; i++)
            {
                if (!File.Exists(Application.persistentDataPath + Path.DirectorySeparatorChar + dependencies[i]))
                {
                    WWW wwwdependencies = new WWW(Level_Pack_URL + dependencies[i]);
                    yield return wwwdependencies;
                    if (wwwdependencies.error != null)
                    {
                        Debug.Log("WWW download had an error:" + wwwdependencies.error + "dependencies " + dependencies[i]);
                        wwwdependencies.Dispose();
                        yield break;
                    }
                    string dependencyPath = Application.persistentDataPath + Path.DirectorySeparatorChar + dependencies[i];
                    System.IO.File.WriteAllBytes(dependencyPath, wwwdependencies.bytes);
                    wwwdependencies.Dispose();
                }
            }
        }

        if (_status == IS_DOWNLOADED || _status == IS_LOADED_IN_MEMORY)
        {
            // When the recorded asset name differs from the car's current one, the stored file is
            // deleted and the new name recorded, so the existence check below takes the download
            // branch.
            if (chosenCar._CarAssetName != PlayerPrefs.GetString(packNames.ElementAt(packIndex) + "_assetName"))
            {
                File.Delete(persistentDataPath_toLoad);
                PlayerPrefs.SetString(packNames.ElementAt(packIndex) + "_assetName", chosenCar._CarAssetName);
            }
            if (File.Exists(persistentDataPath_toLoad))
            {
                // LOADING Dependecies
                foreach (string dependency in dependencies)
                {
                    // The dependency bundles are opened before the car bundle so its references
                    // can resolve. The returned handles are not kept here.
                    AssetBundle bundle = AssetBundleRefManager.getAssetBundle(Path.Combine(Application.persistentDataPath, dependency),1);
                }

                bool isCompleted = false;

                AssetBundle carBundle = AssetBundleRefManager.getAssetBundle(persistentDataPath_toLoad,1);
                Debug.Log("ABRef Car Added" + persistentDataPath_toLoad);

                if (carBundle != null)
                {
                    // The prefab is looked up by the car name, so the asset inside the bundle must
                    // have that name.
                    GameObject carPrefab = carBundle.LoadAsset<GameObject>(packNames[packIndex]);
                    if (carPrefab != null)
                    {
                        SetPackStatus(packIndex, IS_LOADED_IN_MEMORY);
                        isCompleted = true;
                        if (RALVENIXGameConstants.isCacheingFromGarage)
                        {
                            BaseGarage._inst.InstantiateAssetBundleCar(carPrefab);
                        }
                        else
                        {
                            GamePlayManager.gameManager.InstantiateAssetBundleCar(carPrefab);
                        }

                    }
                    else
                    {
                        Debug.Log("LBFPDP carBundle.LoadAssetAsync null");
                    }
                }
                // This is reached when the bundle did not open or held no prefab of that name. The
                // file is removed so the next attempt downloads it again.
                if (!isCompleted)
                {
                    File.Delete(persistentDataPath_toLoad);
                    SetPackStatus(packIndex, NOT_DOWNLOADED);

                    if (carBundle != null)
                    {
                        AssetBundleRefManager.Unload(persistentDataPath_toLoad, 1, true);
                    }
                    if (BaseGarage._inst != null)
                    {
                        BaseGarage._inst.ShowRedownloadCarPopup();
                    }
                }
            }
            else
            {
                Debug.Log("LBFPDPNEEDDOWNLOAD File Not Exists");
                SetPackStatus(packIndex, NOT_DOWNLOADED);

                // The status was just set and is read straight back, so the check below passes and
                // a missing file always leads into the download.
                _status = GetPackStatus(packIndex);

                if (_status == NOT_DOWNLOADED)
                {
                    if (BaseGarage._inst != null)
                    {
                        BaseGarage._inst.startDownloadAnim = true;
                        BaseGarage._inst.tempCarCounter = 1;
                        // With progressToAdd at 0 this shows "0/1 Car", because the counter was
                        // just forced to 1.
                        BaseGarage._inst.DownloadingPercentageText.text = BaseGarage._inst.progressToAdd.ToString() + "/" + BaseGarage._inst.tempCarCounter + " Car";
                        BaseGarage._inst.DownloadingPanel.SetActive(true);
                    }

                    wwwPack[packIndex] = new WWW(LevelPackManager.Level_Pack_URL + packNames.ElementAt(packIndex));
                    yield return wwwPack[packIndex];
                    // On error the status stays NOT_DOWNLOADED, so a later load tries the download
                    // again.
                    if (wwwPack[packIndex].error != null)
                    {
                        Debug.Log("WWW download had an error:" + wwwPack[packIndex].error);
                        yield break;
                    }
                    persistentDataPath_toLoad = Application.persistentDataPath + Path.DirectorySeparatorChar + packNames.ElementAt(packIndex);
                    SetPackStatus(packIndex, IS_DOWNLOADED);
                    Debug.Log("LBFPDPNEEDDOWNLOAD Downloaded");
                    Debug.Log("LBFPDPNEEDDOWNLOAD persistentDataPath " + Application.persistentDataPath);
                    System.IO.File.WriteAllBytes(persistentDataPath_toLoad, wwwPack[packIndex].bytes);
                    Debug.Log("LBFPDPNEEDDOWNLOAD Saved");

                    // This branch opens the file directly rather than through
                    // AssetBundleRefManager, then loads the prefab asynchronously.
                    AssetBundle carBundle = AssetBundle.LoadFromFile(persistentDataPath_toLoad);

                    yield return carBundle;
                    Debug.Log("LBFPDPNEEDDOWNLOAD LoadAssetBundle");
                    AssetBundleRequest carRequest = carBundle.LoadAssetAsync(packNames[packIndex], typeof(GameObject));
                    yield return carRequest;

                    Debug.Log("LBFPDPNEEDDOWNLOAD Load Asset");
                    // Unload(false) frees the bundle but keeps loaded objects, so the prefab held
                    // by carRequest stays usable for the hand-off below.
                    carBundle.Unload(false);

                    wwwPack[packIndex].Dispose();
                    SetPackStatus(packIndex, IS_LOADED_IN_MEMORY);
                    Debug.Log("LBFPDPNEEDDOWNLOAD SetPackStatus");

                    // This branch passes the request rather than the prefab to the Dependency
                    // variants of the instantiate calls.
                    if (RALVENIXGameConstants.isCacheingFromGarage)
                    {
                        BaseGarage._inst.InstantiateAssetBundleCarDependency(carRequest);
                    }
                    else
                    {
                        GamePlayManager.gameManager.InstantiateAssetBundleCarDependency(carRequest);
                    }
                }
            }
        }
    }

    void InstantiateRequestedCar(int packIndex, AssetBundleRequest request)
    {
        Debug.Log("FLOWS: InstantiateRequestedCar");
        // The request must be finished before this point, or asset is not yet available to cast.
        GameObject carPrefab = (GameObject)request.asset;
        
        if (RALVENIXGameConstants.isCacheingFromGarage)
        {
            BaseGarage._inst.InstantiateAssetBundleCar(carPrefab);
        }
        else
        {
            GamePlayManager.gameManager.InstantiateAssetBundleCar(carPrefab);
        }
    }

    /// <summary>
    /// Opens each dependency of the requested asset before giving the prefab to the garage. The
    /// manifest is queried with the asset's name, so the asset and its bundle must share that name,
    /// as the pack names do.
    /// </summary>
    public IEnumerator LoadDependencyForGarage (AssetBundleRequest request)
    {
        Debug.Log("FLOWS: LoadDependencyForGarage");
        string[] dependencies = LevelPackManager.m_AssetBundleManifest.GetAllDependencies(request.asset.name);
        foreach (string dependency in dependencies)
        {
            yield return AssetBundleRefManager.getAssetBundle(Path.Combine(Application.persistentDataPath, dependency),1);
        }
        GameObject carGO = (GameObject)request.asset;
        BaseGarage._inst.InstantiateAssetBundleCar(carGO);
    }

    /// <summary>
    /// Does the same as LoadDependencyForGarage but hands the prefab to gameplay.
    /// </summary>
    public IEnumerator LoadDependencyForInGame (AssetBundleRequest request)
    {
        Debug.Log("FLOWS: LoadDependencyForInGame");
        string[] dependencies = LevelPackManager.m_AssetBundleManifest.GetAllDependencies(request.asset.name);
        foreach (string dependency in dependencies)
        {
            yield return AssetBundleRefManager.getAssetBundle(Path.Combine(Application.persistentDataPath, dependency),1);
            Debug.Log("Path Combine " + Path.Combine(Application.persistentDataPath, dependency));
        }
        GameObject carGO = (GameObject)request.asset;
        GamePlayManager.gameManager.InstantiateAssetBundleCar(carGO);
    }

    /// <summary>
    /// Downloads through UnityWebRequest and Unity's bundle cache instead of files, keyed by URL
    /// and the assetBundleVersion setting, which defaults to 1. For NOT_DOWNLOADED it downloads,
    /// loads the prefab and reports SUCCESS or FAIL_OTHER. For IS_DOWNLOADED or IS_LOADED_IN_MEMORY
    /// it reloads from the cache only when that version is cached, then reports ALREADY_DONE.
    /// Screen sleep is turned off at the start, and both branches restore it before they return.
    /// The prefab request stays in AB_levelPacks.
    /// </summary>
    public IEnumerator LoadBundleFromCache(int packIndex)
    {
        Debug.Log("FLOWS: LoadBundleFromCache");

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Debug.Log("Loading/downloading Bundle index : " + packIndex);

        int _status = GetPackStatus(packIndex);

        if (_status == NOT_DOWNLOADED)
        {
            SetPackStatus(packIndex, IS_DOWNLOADING);

            #region NewTestCode

            // A crc of 0 turns off the CRC check. The version number decides whether a cached copy
            // is reused.
            dload[packIndex] = UnityWebRequest.GetAssetBundle(Level_Pack_URL + packNames.ElementAt(packIndex), (uint)PlayerPrefs.GetInt("assetBundleVersion", 1), 0);

            yield return dload[packIndex].Send();

            Debug.Log("response " + dload[packIndex].responseCode);

            // A response other than 200 counts as a failure even without an error string.
            if (dload[packIndex].error != null || dload[packIndex].responseCode != 200)
            {
                Debug.Log("LoadBundleFromCache download error");
                Debug.Log("LoadBundleFromCache error " + dload[packIndex].error);
                dload[packIndex].Dispose();
                SetPackStatus(packIndex, NOT_DOWNLOADED);
                Response(FAIL_OTHER, packIndex);
                Screen.sleepTimeout = SleepTimeout.SystemSetting;

                yield break;
            }

            Debug.Log("DOWNLOAD SUCCEEDED");
            SetPackStatus(packIndex, IS_DOWNLOADED);
            AssetBundle bundle = ((DownloadHandlerAssetBundle)dload[packIndex].downloadHandler).assetBundle;
            yield return bundle;

            AB_levelPacks[packIndex] = bundle.LoadAssetAsync(packNames[packIndex], typeof(GameObject));

            yield return AB_levelPacks[packIndex];

            // Unloading with false keeps the loaded prefab, so the request in AB_levelPacks stays
            // usable after the bundle is freed.
            bundle.Unload(false);
            dload[packIndex].Dispose();
            SetPackStatus(packIndex, IS_LOADED_IN_MEMORY);
            Response(SUCCESS, packIndex);
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            yield break;
            #endregion
        }
        //check if the pack is downloaded but is not loaded
        if (_status == IS_DOWNLOADED || _status == IS_LOADED_IN_MEMORY)
        {
            #region NewTestCode

            // If that version is not cached, nothing is loaded but ALREADY_DONE is still reported.
            if (Caching.IsVersionCached(Level_Pack_URL + packNames.ElementAt(packIndex), PlayerPrefs.GetInt("assetBundleVersion", 1)))
            {
                dload[packIndex] = UnityWebRequest.GetAssetBundle(Level_Pack_URL + packNames.ElementAt(packIndex), (uint)PlayerPrefs.GetInt("assetBundleVersion", 1), 0);

                yield return dload[packIndex].Send();

                AssetBundle bundle = ((DownloadHandlerAssetBundle)dload[packIndex].downloadHandler).assetBundle;
                yield return bundle;

                AB_levelPacks[packIndex] = bundle.LoadAssetAsync(packNames[packIndex], typeof(GameObject));

                yield return AB_levelPacks[packIndex];

                bundle.Unload(false);
                dload[packIndex].Dispose();
                SetPackStatus(packIndex, IS_LOADED_IN_MEMORY);
            }
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Response(ALREADY_DONE, packIndex);
            yield break;

            #endregion
        }

        yield break;
    }

    void TakeUserToTheIntro(string text)
    {
        Debug.Log("FLOWS: TakeUserToTheIntro");
        // This alert handler unsubscribes itself on its first call, so it runs once per
        // subscription. Either of the two known labels loads Chapter_sel_itouch, and other labels
        // do nothing.
        Prime31.EtceteraAndroidManager.alertButtonClickedEvent -= TakeUserToTheIntro;
        if (text == "Not Now")
        {
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Chapter_sel_itouch");
        }
        else if (text == "Reset")
        {
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Chapter_sel_itouch");
        }
    }

    public void CancelDownload()
    {
        Debug.Log("FLOWS: CancelDownload");
        // Empties Unity's bundle cache and stops every coroutine on this manager, including
        // manifest and load coroutines. It then returns cars left as downloading to
        // NOT_DOWNLOADED, and files already written stay on disk.
        Caching.CleanCache();
        StopAllCoroutines();
        for (int i = 0; i < packNames.Count; i++) if (GetPackStatus(i) == IS_DOWNLOADING) SetPackStatus(i, NOT_DOWNLOADED);
    }

    public void SetStatusofCancelledCars(string carName)
    {        
        Debug.Log("FLOWS: SetStatusofCancelledCars");
        // Resets one car to NOT_DOWNLOADED, deletes its file and unloads its AB_bundle slot
        // together with its loaded objects. With an empty packNames only the cache is cleared.
        // File.Delete does not throw when the file is absent.
        Caching.CleanCache();

        if (packNames.Count > 0)
        {
            SetPackStatus(packNames.IndexOf(carName), NOT_DOWNLOADED);
            string persistentDataPath = Application.persistentDataPath + Path.DirectorySeparatorChar + packNames.ElementAt(packNames.IndexOf(carName)); 
            File.Delete(persistentDataPath);

            #region NewTestCode
            if (AB_bundle[packNames.IndexOf(carName)] != null)
                AB_bundle[packNames.IndexOf(carName)].Unload(true);

            #endregion
        }
    }

    public void UnloadAB_bundle(string carName)
    {
        Debug.Log("FLOWS: UnloadAB_bundle");
        // Unloads the named car and each of its dependencies that AssetBundleRefManager holds,
        // along with their loaded objects. Then it unloads and clears every AB_bundle slot and
        // drops every AB_levelPacks request, for all cars, not just the named one. An empty name
        // skips the per-car part.
        Caching.CleanCache();

        if (carName.Length > 0)
        {
            string path = Application.persistentDataPath + Path.DirectorySeparatorChar + carName;
            Debug.Log("ABRef Car Removed " + path);
            if (AssetBundleRefManager.hasAssetBundle(path,1))
            {
                AssetBundle bundle = AssetBundleRefManager.getAssetBundle(path,1);
                // The dependencies are looked up by the bundle's own name as loaded, not by the
                // car name passed in.
                string[] dependencies = LevelPackManager.m_AssetBundleManifest.GetAllDependencies(bundle.name);
                for (int i = 0; i < dependencies.Length; i++)
                {
                    string dependencypath = Application.persistentDataPath + Path.DirectorySeparatorChar + dependencies[i];
                    if (AssetBundleRefManager.hasAssetBundle(dependencypath,1))
                    {
                        AssetBundleRefManager.Unload(dependencypath,1,true);
                    }
                }

                AssetBundleRefManager.Unload(path,1,true);

            }
        }

        for (int i = 0; i < AB_bundle.Length; i++)
        {
            if (AB_bundle[i] != null)
            {
                AB_bundle[i].Unload(true);
                AB_bundle[i] = null;
            }

            if (AB_levelPacks[i] != null)
            {
                AB_levelPacks[i] = null;
            }
        }
    }

    public void UnloadAllAB_bundle()
    {
        Debug.Log("FLOWS: UnloadAllAB_bundle");
        // Unloads each AB_bundle slot with its objects but leaves the references set, unlike
        // UnloadAB_bundle, which nulls them.
        for (int i = 0; i < packNames.Count; i++)
        {
            Debug.Log("AB_bundle Unload");
            if (AB_bundle[i] != null)
                AB_bundle[i].Unload(true);
        }
    }

    public void CancelDownload(int packIndex)
    {
        Debug.Log("FLOWS: CancelDownload");

        //cancel all downloading coroutines
        SetPackStatus(packIndex, NOT_DOWNLOADED);
        StopAllCoroutines();

        if (dload[packIndex] != null)
        {
            dload[packIndex].Abort();
        }

        DisposeDownload(packIndex);
    }

    IEnumerator DelayDispose(int packIndex)
    {
        Debug.Log("FLOWS: DelayDispose");
        // Waits two seconds before disposing the pack's request.
        yield return new WaitForSeconds(2);
        Debug.Log("after 1 sec");
        DisposeDownload(packIndex);
    }

    //Failed downloading or successfully
    void Response(int responseCode, int packIndex)
    {
        Debug.Log("FLOWS: Response");
        // Response only logs. Any code besides the two failure codes and SUCCESS, such as
        // ALREADY_DONE, is logged as a pack already held.
        if (responseCode == FAIL_CDN || responseCode == FAIL_OTHER)
        {
            string responseStr = "FAILED DOWNLOADING PACKINDEX " + packIndex;
            //cdn failed to response properly
            if (responseCode == FAIL_CDN)
            {
                responseStr += ". ERROR : CDN";
            }
            //player may not have valid internet or request failed in some other way
            else
            {
                responseStr += ". ERROR : OTHER";
            }

            Debug.Log(responseStr);
        }
        else if (responseCode == SUCCESS)
        {
            Debug.Log("SUCCESS DOWNLOADING PACKINDEX " + packIndex);
        }
        else
        {
            Debug.Log("ALREADY HAD THE PACK! PACKINDEX " + packIndex);
        }
    }

    void DisposeDownload(int index)
    {
        Debug.Log("FLOWS: DisposeDownload");
        // Cleans the whole bundle cache, not just this pack's entry. Nulling the slot afterwards
        // makes DloadProgress and CancelDownload treat the pack as having no request.
        Caching.CleanCache();
        if (dload[index] != null)
        {
            dload[index].Dispose();
            dload[index] = null;
        }
    }

    public void ClearCache()
    {
        Debug.Log("FLOWS: ClearCache");
        // Empties the bundle cache and deletes every car's status key, so each car reads as
        // NOT_DOWNLOADED. Files in persistentDataPath are kept.
        Caching.CleanCache();
        for (int i = 0; i < packNames.Count; i++)
        {
            DeletePackStatus(i);
        }
    }

    public float PackProgress(string carName)
    {
        Debug.Log("FLOWS: PackProgress");
        int _status = GetPackStatus(packNames.IndexOf(carName));
        // Returns the progress of the WWW download that a file-based path started for that car, or
        // -1 when packNames is empty.
        if (packNames.Count > 0)
        {
            return wwwPack[packNames.IndexOf(carName)].progress;
        }
        return -1;
    }

    public float DloadProgress(string carName)
    {
        Debug.Log("FLOWS: DloadProgress");
        int _status = GetPackStatus(packNames.IndexOf(carName));
        // Reports progress of the request that LoadBundleFromCache created. It returns -1 when the
        // car is NOT_DOWNLOADED or has no request, for example after DisposeDownload has cleared
        // the slot.
        if (_status == NOT_DOWNLOADED)
        {
            return -1;
        }
        if (dload[packNames.IndexOf(carName)] != null)
        {
            return dload[packNames.IndexOf(carName)].downloadProgress;
        }
        return -1;
    }
}
