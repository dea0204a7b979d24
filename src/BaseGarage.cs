// The garage: browse the cars by category, see each car's stats and price, select an unlocked car, buy or unlock a locked one, download a bundle car.
using System.Collections.Generic;
using Prime31;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class BaseGarage : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; CategoryButton reaches the garage through it to switch categories.
	/// </summary>
	public static BaseGarage _inst;

	public Transform CarPosition;
	public Button NextButton;
	public Button PreviousButton;
	public Button SelectButton;
	public Button BuyButton;
	public Button DownloadButton;
	public Text CarNameText;
	public Text StatsText;
	public Text PriceText;
	public Text SelectButtonText;
	public Text CoinsText;
	public Text KeysText;
	public Text BlueprintsText;
	public BarPanel SpeedBars;
	public BarPanel HealthBars;
	public GameObject GarageLoadingPopup;
	public GameObject DownloadingPanel;
	public Text DownloadingPercentageText;

	// The framing of the car shown, for the garage camera (AutoAdjustCamera).
	public float newFOV = 45f;
	public float GarageCamMargin = 1.1f;
	public float HeightOffset;

	/// <summary>
	/// While above zero, RefreshDownloadPanel shows the downloading panel; it is reset to 0 when a
	/// bundle's dependencies start loading.
	/// </summary>
	[HideInInspector] public int tempCarCounter;
	/// <summary>
	/// Counts finished downloads for the panel: with 2 done and tempCarCounter 3 it reads "2/5
	/// Car".
	/// </summary>
	[HideInInspector] public int progressToAdd;
	[HideInInspector] public bool startDownloadAnim;

	GameObject currentCar;
	/// <summary>
	/// Holds the category's list from CarDynamicData itself, not a copy.
	/// </summary>
	List<_DynamicCarProperties> categoryCars = new List<_DynamicCarProperties>();
	/// <summary>
	/// Index into categoryCars; Car throws when the list is empty, so Car may only be read while
	/// the category has cars.
	/// </summary>
	int carIndex;
	VehicleCategory currentCategory;

	_DynamicCarProperties Car { get { return categoryCars[carIndex]; } }

	void Awake()
	{
		_inst = this;
	}

	void Start()
	{
		RALVENIXGameConstants.isCacheingFromGarage = true;
		LevelPackManager.Instance.Initialize();
		// With no saved car, the default car is used.
		if (string.IsNullOrEmpty(RALVENIXGameConstants.CurrentCar))
		{
			RALVENIXGameConstants.CurrentCar = RALVENIXGameConstants.DefaultCar;
		}
		List<_DynamicCarProperties> cars = CarDynamicData.carDynamicData.SortedDynamicCars;
		// A saved name missing from the sorted list falls back to the first sorted car, which
		// needs at least one car in the data.
		_DynamicCarProperties current = cars.Exists(x => x._CarName == RALVENIXGameConstants.CurrentCar) ? cars.Find(x => x._CarName == RALVENIXGameConstants.CurrentCar) : cars[0];
		// The private overload skips the same-category check, so the garage opens on the saved
		// car's category with that car shown.
		ShowCategory(current._CarCategory, current._CarName);

		GarageLoadingPopup.SetActive(true);
		G2WIAPHelper.instance.QueryProducts();
	}

	void Update()
	{
		// Balances are re-read every frame, so spending in popups shows without a callback.
		CoinsText.text = ScoreManager.GetCoinBalance().ToString();
		KeysText.text = ScoreManager.GetKeysBalance().ToString();
		BlueprintsText.text = ScoreManager.GetBluePrintsBalance().ToString();
		// The category scroller hides them while it moves.
		NextButton.gameObject.SetActive(categoryCars.Count > 1);
		PreviousButton.gameObject.SetActive(categoryCars.Count > 1);
		RefreshDownloadPanel();
	}

	#region Browsing

	/// <summary>
	/// Re-choosing the category already shown does nothing, so the car on screen is not reset to
	/// the first one; an empty list is always reloaded.
	/// </summary>
	public void ShowCategory(VehicleCategory category)
	{
		if (category != currentCategory || categoryCars.Count == 0)
		{
			ShowCategory(category, null);
		}
	}

	/// <summary>
	/// A null or unknown carName makes FindIndex return -1, which Max turns into 0, the category's
	/// first car.
	/// </summary>
	void ShowCategory(VehicleCategory category, string carName)
	{
		currentCategory = category;
		UIMagnifyScroller._inst.ScrollToElement(UIMagnifyScroller._inst.GetCategoryNumberForGarage(category));
		// The lookup relies on SortedCategoryCars being indexed by (int)VehicleCategory.
		categoryCars = CarDynamicData.carDynamicData.SortedCategoryCars[(int)category]._SortedCarsList;
		carIndex = Mathf.Max(0, categoryCars.FindIndex(x => x._CarName == carName));
		ShowCar();
	}

	public void NextCar()
	{
		// Wraps to the first car: with 4 cars, index 3 becomes 0.
		carIndex = (carIndex + 1) % categoryCars.Count;
		ShowCar();
	}

	public void PreviousCar()
	{
		// Adding Count before subtracting keeps the value non-negative: with 4 cars, index 0
		// becomes (0 + 4 - 1) % 4 = 3.
		carIndex = (carIndex + categoryCars.Count - 1) % categoryCars.Count;
		ShowCar();
	}

	void ShowCar()
	{
		// The old model goes first, so an empty category leaves nothing on show.
		if (currentCar)
		{
			Destroy(currentCar);
			currentCar = null;
		}
		if (categoryCars.Count == 0)
		{
			return;
		}
		_DynamicCarProperties car = Car;
		// The camera framing fields are set from the car before its model appears; the FOV comes
		// from a CarTypeData asset under Resources, or 45 when none is found.
		GarageCamMargin = car._GarageCamMargin;
		HeightOffset = car._heightOffset;
		CarTypeData typeData = Resources.Load<CarTypeData>("CarTypeData/" + car._CarType);
		newFOV = typeData != null ? typeData._garageFOV : 45f;

		CarNameText.text = car._CarName.ToUpper();
		StatsText.text = "SPEED " + car._Speed + "  HEALTH " + car._Health;
		// Each bar count is the stat divided by 40 (speed) or 30 (health) and clamped to 1..5:
		// speed 20 gives 1, speed 400 gives 5, health 90 gives 3.
		SpeedBars.SetBars(Mathf.Clamp(car._Speed / 40, 1, 5));
		HealthBars.SetBars(Mathf.Clamp(car._Health / 30, 1, 5));
		ShowPalette(car);

		bool unlocked = IsUnlocked(car);
		// Built-in cars always count as downloaded; a bundle car needs its pack, found by the
		// car's name in packNames, to be at least IS_DOWNLOADED.
		bool downloaded = !car._IsAssetBundle || LevelPackManager.Instance.GetPackStatus(LevelPackManager.Instance.packNames.IndexOf(car._CarName)) >= LevelPackManager.Instance.IS_DOWNLOADED;
		// A locked car shows its price and, only for coin, blueprint, key or ad unlocks, the buy
		// button; an unlocked car shows download or select, never both.
		PriceText.text = unlocked ? string.Empty : Price(car);
		BuyButton.gameObject.SetActive(!unlocked && (car._UnlockByCoin || car._UnlockByBluePrints || car._UnlockByKeys || car._UnlockByAds));
		DownloadButton.gameObject.SetActive(unlocked && !downloaded);
		SelectButton.gameObject.SetActive(unlocked && downloaded);
		// Compares with CurrentCar, so SelectCar must run before ShowCar for the label to read
		// SELECTED.
		SelectButtonText.text = car._CarName == RALVENIXGameConstants.CurrentCar ? "SELECTED" : "SELECT";

		if (!car._IsAssetBundle)
		{
			// Built-in cars load from Resources/CarsPrefab/<car name> and sit at CarPosition.
			currentCar = (GameObject)Instantiate(Resources.Load("CarsPrefab/" + car._CarName), CarPosition.position, CarPosition.rotation);
			currentCar.SetActive(true);
		}
		else if (downloaded)
		{
			// No model is made here; currentCar stays null until InstantiateAssetBundleCar is
			// called, and a bundle car not yet downloaded shows no model.
			LevelPackManager.Instance.LoadBundle(car._CarName);
		}
	}

	void ShowPalette(_DynamicCarProperties car)
	{
		Color32[] colors = { car._PalleteColor_1, car._PalleteColor_2, car._PalleteColor_3, car._PalleteColor_4 };
		// Covers at most four swatches, or fewer if there are fewer palettes; the swatches are
		// shown only for ALL_COLOR cars.
		for (int i = 0; i < PaletteMananger.palette.allPalettes.Length && i < colors.Length; i++)
		{
			PaletteMananger.palette.allPalettes[i].SetActive(car._ColorOption == VehicleColorTypes.ALL_COLOR);
			PaletteMananger.palette.allPalettes[i].GetComponent<Image>().color = colors[i];
		}
	}

	static bool IsUnlocked(_DynamicCarProperties car)
	{
		// Either the data flag or the saved pref unlocks; UnlockCar writes only the pref.
		return car._IsCarUnlocked || P31Prefs.getBool(RALVENIXGameConstants.KEY_ISCARUNLOCKED + car._CarName);
	}

	static string Price(_DynamicCarProperties car)
	{
		// The first unlock method in this order sets the price, so a car marked for both coins and
		// keys shows coins; BuyCar checks in the same order but has no XP branch.
		if (car._UnlockByCoin) return car._CoinValue + " COINS";
		if (car._UnlockByBluePrints) return car._BluePrintsValue + " BLUEPRINTS";
		if (car._UnlockByKeys) return car._KeysValue + " KEYS";
		if (car._UnlockByXP) return "XP " + car._XPValue;
		if (car._UnlockByAds) return AdsLeft(car) + " ADS";
		return car._IAPValue;
	}

	static int AdsLeft(_DynamicCarProperties car)
	{
		// Reads the same pref key that CarVideoWatched counts up: 3 ads required with 1 watched
		// shows "2 ADS".
		return car._AdsValue - PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_CARADSWATCHED + car._CarName);
	}

	public float GetCurrentVehicleAspect()
	{
		Bounds b = GetCurrentCarBounds();
		// Length over height of the shown car's bounds, or the fixed 3.3 when the height is zero.
		return b.size.y > 0 ? b.size.z / b.size.y : 3.3f;
	}

	public Bounds GetCurrentCarBounds()
	{
		// Without a model or renderers, a fixed box stands in for the car's bounds.
		Renderer[] renderers = currentCar ? currentCar.GetComponentsInChildren<Renderer>() : new Renderer[0];
		if (renderers.Length == 0)
		{
			return new Bounds(new Vector3(0f, 2.2f, -0.3f), new Vector3(1.1f, 1.0f, 4.5f));
		}
		// Growing from the first renderer's bounds, not a zero Bounds, keeps the world origin out
		// of the box.
		Bounds bounds = renderers[0].bounds;
		foreach (Renderer r in renderers)
		{
			bounds.Encapsulate(r.bounds);
		}
		return bounds;
	}

	public float GetCurrentCarLength()
	{
		// Renderer bounds are world-space and axis-aligned, so this is the extent along world z.
		return GetCurrentCarBounds().size.z;
	}

	#endregion

	#region Selecting and buying

	public void SelectCar()
	{
		RALVENIXGameConstants.CurrentCar = Car._CarName;
		RALVENIXGameConstants.CurrentCarCategory = Car._CarCategory.ToString();
		// Flushes preferences to disk, so the choice outlasts a crash.
		PlayerPrefs.Save();
		SelectButtonText.text = "SELECTED";
	}

	// Coins: the buy-or-loan popup (the not-enough popup when even the loan is too dear); blueprints and keys are spent here;
	// ads: a rewarded video, counted for the car (CarVideoWatched).
	public void BuyCar()
	{
		_DynamicCarProperties car = Car;
		if (car._UnlockByCoin)
		{
			// The check is against the loan price, not the full price; no coins are spent here,
			// and the vehicle popup handles the purchase.
			if (ScoreManager.GetCoinBalance() < car._LoanCoinValue)
			{
				ShowNotEnoughCurrencyPopUp.Instance.Show(StorePreference.COINS);
			}
			else
			{
				ShowVehiclePopUp.Instance.Show(car._CarName);
			}
		}
		else if (car._UnlockByBluePrints)
		{
			if (ScoreManager.GetBluePrintsBalance() < car._BluePrintsValue)
			{
				ShowNotEnoughCurrencyPopUp.Instance.Show(StorePreference.BLUEPRINTS);
				return;
			}
			// The cost comes off before the unlock; with too little the method returns at the
			// popup and nothing changes.
			ScoreManager.UpdateBluePrintBalance(-car._BluePrintsValue);
			UnlockCar(car);
		}
		else if (car._UnlockByKeys)
		{
			if (ScoreManager.GetKeysBalance() < car._KeysValue)
			{
				ShowNotEnoughCurrencyPopUp.Instance.Show(StorePreference.KEYS);
				return;
			}
			ScoreManager.UpdateKeysBalance(-car._KeysValue);
			UnlockCar(car);
		}
		else if (car._UnlockByAds)
		{
			// The flag marks this rewarded video as one for unlocking a car.
			RALVENIXGameConstants.isWatchVideoForCarUnlock = true;
			RALVENIXAdHelper.ShowRewardedVideo();
		}
	}

	// A rewarded video watched for the car shown: the car is unlocked once its count of videos is reached.
	public void CarVideoWatched()
	{
		_DynamicCarProperties car = Car;
		// The count is saved before the check: with 3 ads required, calls one and two redraw the
		// car with fewer ads left, and call three unlocks it.
		int watched = PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_CARADSWATCHED + car._CarName) + 1;
		PlayerPrefs.SetInt(RALVENIXGameConstants.KEY_CARADSWATCHED + car._CarName, watched);
		PlayerPrefs.Save();
		if (watched >= car._AdsValue)
		{
			UnlockCar(car);
		}
		else
		{
			ShowCar();
		}
	}

	void UnlockCar(_DynamicCarProperties car)
	{
		// Only the pref is set; IsUnlocked reads it, so the car shows as unlocked without changing
		// _IsCarUnlocked.
		P31Prefs.setBool(RALVENIXGameConstants.KEY_ISCARUNLOCKED + car._CarName, true);
		PlayerPrefs.Save();
		VehicleGot();
	}

	// The car bought or loaned (ShowVehiclePopUp.onVehicleGot) is the one driven next.
	public void VehicleGot()
	{
		// Selecting first lets ShowCar find this car as current and label its button SELECTED.
		SelectCar();
		ShowCar();
	}

	#endregion

	#region Downloadable cars

	public void DownloadCar()
	{
		// Offline, or with no car manifest, only the alert is shown.
		if (Application.internetReachability == NetworkReachability.NotReachable || !LevelPackManager.Instance.isCarManifestLoaded)
		{
			EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
			return;
		}
		// Stops StartBackgroundDownload from starting more downloads once the player has asked for
		// a car.
		RALVENIXGameConstants.stopAutoDownload = true;
		LevelPackManager.Instance.DownloadLoadBundleFromCacheInv(Car._CarName);
	}

	public void StartBackgroundDownload()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable && LevelPackManager.Instance.isCarManifestLoaded && !RALVENIXGameConstants.stopAutoDownload)
		{
			DownloadNextPending();
		}
	}

	// After a car of the background downloads is in.
	public void DownloadNextCar()
	{
		progressToAdd++;
		// After each finished download the next pending pack starts; when none are left, the car
		// is redrawn so its buttons match.
		if (!DownloadNextPending())
		{
			ShowCar();
		}
	}

	bool DownloadNextPending()
	{
		LevelPackManager packs = LevelPackManager.Instance;
		// Starts the first NOT_DOWNLOADED pack in packNames order, one at a time, and returns
		// false when none is pending.
		for (int i = 0; i < packs.packNames.Count; i++)
		{
			if (packs.GetPackStatus(i) == packs.NOT_DOWNLOADED)
			{
				packs.DownloadLoadBundleFromCacheInv(packs.packNames[i]);
				return true;
			}
		}
		return false;
	}

	// After the car that the user asked for is in.
	public void ShowDownloadProgress()
	{
		progressToAdd++;
		ShowCar();
	}

	void RefreshDownloadPanel()
	{
		startDownloadAnim = tempCarCounter > 0;
		DownloadingPanel.SetActive(startDownloadAnim);
		DownloadingPercentageText.text = progressToAdd + "/" + (progressToAdd + tempCarCounter) + " Car";
	}

	public void ReLoadLocalGarage()
	{
		ShowCar();
	}

	public void ShowRedownloadCarPopup()
	{
		EtceteraAndroid.showAlert("DOWNLOAD AGAIN", "THIS CAR HAS TO BE DOWNLOADED AGAIN.", "OK");
		ShowCar();
	}

	public void InstantiateAssetBundleCar(GameObject carGO)
	{
		if (currentCar)
		{
			Destroy(currentCar);
		}
		// Replaces any shown model with a copy of the given object at CarPosition.
		currentCar = Instantiate(carGO, CarPosition.position, CarPosition.rotation);
		currentCar.SetActive(true);
	}

	public void InstantiateAssetBundleCarDependency(AssetBundleRequest request)
	{
		// Zeroing the counter hides the downloading panel on the next Update; the coroutine runs
		// on this component, so it stops if the garage is destroyed.
		tempCarCounter = 0;
		StartCoroutine(LevelPackManager.Instance.LoadDependencyForGarage(request));
	}

	#endregion
}
