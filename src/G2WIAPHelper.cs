/*
 * Manages in-app purchase packs and Google Play billing for a single persistent object. The config
 * JSON is decoded by LoadIAPConfigFile, then turned into store packs and vehicle-category packs by
 * LoadIAPData or UpdateIAPData. QueryProducts sends every pack and car product id to the store and
 * writes the returned prices back. RestorePurchases marks non-consumables and cars as owned once
 * billing reports support. Each pack keeps its purchase flag, price and reward in player prefs
 * keyed by its IAPName, so the IAPName must stay stable.
 */
using UnityEngine;
using System.Collections;
using Prime31;
using System.Collections.Generic;
using System;
using GameFramework;
using GameFramework.GameObjects;
using GameFramework.GameStructure;
using GameFramework.Localisation.ObjectModel;

/// <summary>
/// Singleton component; the static instance is set in Awake, and the lookup methods read its lists.
/// </summary>
public class G2WIAPHelper : MonoBehaviour
{
	public static G2WIAPHelper instance;
	public static string currencycode = string.Empty;
	public List<IAPPack> Store_IAPPacks;
	public List<IAPCategoryPack> Category_IAPPacks;
	Hashtable IAPConfigJson;
	public TextAsset IAPConfig;

	void Awake ()
	{ 
		// A second copy destroys itself, so only the first instance survives and persists across
		// scenes.
		if (instance != null) {
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (gameObject);
	}

	#region IAP Pack Functions
 		
	/// <summary>
	/// Falls back to the first store pack when no product id matches, so the list must hold at
	/// least one pack.
	/// </summary>
	public IAPPack GetIAPPack (string productId)
	{
		if (!instance.Store_IAPPacks.Exists (x => x._productID == productId.ToString ())) {	
			return instance.Store_IAPPacks [0];
		} else {
			return instance.Store_IAPPacks.Find (x => x._productID == productId.ToString ());
		}        
	}

	/// <summary>
	/// Matches the enum name against IAPName, which the JSON constructor upper-cases with
	/// underscores, so the enum names must follow that form.
	/// </summary>
	public IAPPack GetIAPPack (IAP_StorePacks _packToPurchase)
	{
		if (!instance.Store_IAPPacks.Exists (x => x.IAPName == _packToPurchase.ToString ())) {	
			return instance.Store_IAPPacks [0];
		} else {
			return instance.Store_IAPPacks.Find (x => x.IAPName == _packToPurchase.ToString ());
		}        
	}

	public IAPCategoryPack GetIAPPack (VehicleCategory _packToPurchase)
	{
		if (!instance.Category_IAPPacks.Exists (x => x.IAPName == _packToPurchase.ToString ())) {	
			return instance.Category_IAPPacks [0];
		} else {
			return instance.Category_IAPPacks.Find (x => x.IAPName == _packToPurchase.ToString ());
		}        
	}

	//what happens when the iap "purchase button" is pressed, currently used only in shop
	public void BuyIAPPack (IAPPack _packToPurchase, string SourceForGA = "store")
	{
		// Consumables can be bought again, each time firing OnPurchase with the reward;
		// non-consumables go through a guard.
		if (_packToPurchase._isConsumable) {
			BuyIAP_consumable (_packToPurchase, SourceForGA);
		} else {	
			BuyIAP_NonConsumable (_packToPurchase, SourceForGA);
		}
	}

	void BuyIAP_consumable (IAPPack _currIAPpack, string SourceForGA = "store")
	{
		_currIAPpack.IsPurchased = true;
	}

	void BuyIAP_NonConsumable (IAPPack _currIAPpack, string SourceForGA = "store")
	{
		// An already-owned pack returns early, so its OnPurchase and OnUnlock handlers fire only
		// once.
		if (_currIAPpack.IsPurchased)
			return;

		_currIAPpack.IsPurchased = true;
	}

	#endregion

	#region Unity Events

	/// <summary>
	/// The subscriptions are paired with OnDisable so that a disabled object no longer receives
	/// billing callbacks.
	/// </summary>
	void OnEnable ()
	{
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
	}

	void OnDisable ()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
	}

	void Start ()
	{
		// Starts Google billing; the outcome arrives through the events subscribed in OnEnable.
		GoogleIAB.init ("YOUR_GOOGLE_PLAY_LICENSE_KEY");
	}


	#endregion

	#region JSON Parsing

	/// <summary>
	/// Must run before LoadIAPData or UpdateIAPData, which both read the decoded table.
	/// </summary>
	public void LoadIAPConfigFile ()
	{
		IAPConfigJson = MiniJSON.jsonDecode (IAPConfig.text) as Hashtable;
	}

	/// <summary>
	/// Rebuilds both lists from the "Products" array; an entry with a "VehicleCategory" key becomes
	/// a category pack, and any other entry becomes a store pack.
	/// </summary>
	public void LoadIAPData ()
	{
		Hashtable endpointData;

		endpointData = (IAPConfigJson ["IAP"] as Hashtable);

		ArrayList tempVar = (ArrayList)endpointData ["Products"];
		Category_IAPPacks.Clear ();
		Store_IAPPacks.Clear ();

		foreach (var item in tempVar) {
			Hashtable tempVar2 = (Hashtable)item;

			if (tempVar2.ContainsKey ("VehicleCategory")) {
				Category_IAPPacks.Add (new IAPCategoryPack (tempVar2));
			} else {
				
				Store_IAPPacks.Add (new IAPPack (tempVar2));
			}  
		}
	}

	/// <summary>
	/// Refreshes existing packs matched by ProductID; config entries with no matching pack are
	/// ignored and no pack is added or removed.
	/// </summary>
	public void UpdateIAPData ()
	{
		Hashtable endpointData;


		endpointData = (IAPConfigJson ["IAP"] as Hashtable);
		ArrayList tempVar = (ArrayList)endpointData ["Products"];

		foreach (var item in tempVar) {
			Hashtable tempVar2 = (Hashtable)item;
			if (tempVar2.ContainsKey ("VehicleCategory")) {
				if (Category_IAPPacks.Exists (x => x._productID == (string)tempVar2 ["ProductID"])) {
					// Because Find returns an IAPCategoryPack, the derived overload is called,
					// which also copies the vehicle category.
					Category_IAPPacks.Find (x => x._productID == (string)tempVar2 ["ProductID"]).UpdateIAPPack (new IAPCategoryPack (tempVar2));
				} 
			} else if (Store_IAPPacks.Exists (x => x._productID == (string)tempVar2 ["ProductID"])) {

				Store_IAPPacks.Find (x => x._productID == (string)tempVar2 ["ProductID"]).UpdateIAPPack (new IAPPack (tempVar2));  
			}  
		}
	}

	/// <summary>
	/// Creates one pack per VehicleCategory value, with no product id or price, and replaces any
	/// category packs already loaded.
	/// </summary>
	public void InitialiseCategoryIAPPacks ()
	{
		Category_IAPPacks.Clear ();
		foreach (VehicleCategory item in Enum.GetValues(typeof(VehicleCategory))) {
			Category_IAPPacks.Add (new IAPCategoryPack (item));
		}
	}
	#endregion

	#region GoogleIAP events

	void billingSupportedEvent ()
	{
		Debug.Log ("billingSupportedEvent");
		// Restoring runs one second later, by method name, and only when some network is
		// reachable.
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			Invoke ("RestorePurchases", 1f);
		}
	}

	public void QueryProducts ()
	{
		// Builds the id list from store pack ids, then category pack ids, then ids of cars still
		// unlocked by IAP; duplicates are kept.
		string[] skus = new string[0];
		skus = AddIAPPacksIAPIds (skus);
		skus = AddCarIAPIds (skus);
		// The same id array is passed for both id arguments.
		IAP.requestProductData (skus, skus,
			( List<IAPProduct> productList ) => {
				Prime31.Utils.logObject (productList);
				if (productList != null) {
					Debug.Log ("Products List Count: " + productList.Count);
					
					for (int j = 0; j < productList.Count; j ++) {
						
						for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++) {
							// Only cars still flagged as unlocked by IAP get a price;
							// RestorePurchases clears this flag, so restored cars are skipped.
							if (CarDynamicData.carDynamicData.DynamicCars [i]._UnlockByIAP) {
								if (productList [j].productId == CarDynamicData.carDynamicData.DynamicCars [i]._IAP_id) {
									// Price text is the static currency code followed by the store
									// price; it is also saved under the car name plus "_IAP".
									CarDynamicData.carDynamicData.DynamicCars [i]._IAPValue = currencycode + productList [j].price.ToString ();
									P31Prefs.setString (CarDynamicData.carDynamicData.DynamicCars [i]._CarName + "_IAP", currencycode + productList [j].price.ToString ());
								}
							}        
							
						}
						
						for (int i = 0; i < Store_IAPPacks.Count; i++) {
							if (productList [j].productId == Store_IAPPacks [i]._productID) {
								Store_IAPPacks [i].IAPValue = currencycode + productList [j].price.ToString ();
							}
						}

						for (int i = 0; i < Category_IAPPacks.Count; i++) {
							if (productList [j].productId == Category_IAPPacks [i]._productID) {
								Category_IAPPacks [i].IAPValue = currencycode + productList [j].price.ToString ();
							}
						}
						
						Debug.Log ("Product name :  " + productList [j].title + " Product ID : " + productList [j].productId + " Product price : " + productList [j].price + j);
					}
				} else {	
					Debug.Log ("Product List Null!");
				}
			}
		);

		// This garage refresh runs right after the request call, not inside the price callback.
		if(BaseGarage._inst != null)
		{
			BaseGarage._inst.GarageLoadingPopup.SetActive(false);
			BaseGarage._inst.StartBackgroundDownload();
			BaseGarage._inst.ReLoadLocalGarage();
		}

	}

	void billingNotSupportedEvent (string error)
	{
		Debug.Log ("billingNotSupportedEvent: " + error);
	}
		
	/// <summary>
	/// Returns a new array: the input ids followed by the IAP id of each car with _UnlockByIAP set.
	/// </summary>
	string[] AddCarIAPIds (string[] skus)
	{
		List<string> tempSkus = new List<string> ();
		tempSkus.Clear ();

		for (int i = 0; i < skus.Length; i++) {
			tempSkus.Add (skus [i]);
		}

		for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++) {   
			if (CarDynamicData.carDynamicData.DynamicCars [i]._UnlockByIAP) {
				tempSkus.Add (CarDynamicData.carDynamicData.DynamicCars [i]._IAP_id);
			}        
		}

		string[] arrSkus = tempSkus.ToArray ();
		return arrSkus;
	}

	/// <summary>
	/// Returns a new array: the input ids, then every store pack id, then every category pack id.
	/// </summary>
	string[] AddIAPPacksIAPIds (string[] skus)
	{
		List<string> tempSkus = new List<string> ();
		tempSkus.Clear ();
		for (int i = 0; i < skus.Length; i++) {
			tempSkus.Add (skus [i]);
		}
		for (int i = 0; i < Store_IAPPacks.Count; i++) {   
			tempSkus.Add (Store_IAPPacks [i]._productID);
		}
		for (int i = 0; i < Category_IAPPacks.Count; i++) {   
			tempSkus.Add (Category_IAPPacks [i]._productID);
		}
		
		string[] arrSkus = tempSkus.ToArray ();
		return arrSkus;
	}


	/// <summary>
	/// Only items in the Purchased state count. Consumable packs are skipped, so restoring never
	/// grants their rewards again.
	/// </summary>
	public void RestorePurchases ()
	{
		for (int i = 0; i < IAP.androidPurchasedItems.Count; i++) {
			Debug.Log ("The purchased item are as follows.... " + IAP.androidPurchasedItems [i].productId);
			//store-packs
			if (IAP.androidPurchasedItems [i].purchaseState == GooglePurchase.GooglePurchaseState.Purchased) {
				foreach (var item in instance.Store_IAPPacks) {
					if (!item._isConsumable && item._productID == IAP.androidPurchasedItems [i].productId) {
						// Setting IsPurchased runs OnPurchase(0) and OnUnlock again on every
						// restore, even for packs already owned.
						item.IsPurchased = true;
					}
				}
				foreach (var item in instance.Category_IAPPacks) {
					if (!item._isConsumable && item._productID == IAP.androidPurchasedItems [i].productId) {
						item.IsPurchased = true;	
					}
				}
				
				for (int j = 0; j < CarDynamicData.carDynamicData.DynamicCars.Length; j++) {
					if (IAP.androidPurchasedItems [i].productId == CarDynamicData.carDynamicData.DynamicCars [j]._IAP_id) {
						// The unlock is saved before the in-memory flags change. Clearing
						// _UnlockByIAP removes the car from later SKU lists and price updates.
						P31Prefs.setBool (RALVENIXGameConstants.KEY_ISCARUNLOCKED + CarDynamicData.carDynamicData.DynamicCars [j]._CarName, true);
						PlayerPrefs.Save ();
						CarDynamicData.carDynamicData.DynamicCars [j]._IsCarUnlocked = true;
						CarDynamicData.carDynamicData.DynamicCars [j]._UnlockByCoin = false;
						CarDynamicData.carDynamicData.DynamicCars [j]._UnlockByIAP = false;
					}
				}
			}
		}
	}

	void OnRestorePurchasesFailed (string errMessage)
	{	
		
	}

	void OnRestorePurchasesComplete ()
	{
		Debug.Log ("Store Kit : Restoring complete1");

	}

	/// <summary>
	/// Credits the balance and adds to the running total of coins bought.
	/// </summary>
	public void GiveCoins (int coinstoGive)
	{
		ScoreManager.UpdateCoinBalance (coinstoGive);
		RALVENIXGameConstants.CoinsBought += coinstoGive;
	}

    public void GiveBlueprints(int amounttoGive)
    {
        RALVENIXGameConstants.TotalBlueprintsBought += amounttoGive;
        ScoreManager.UpdateBluePrintBalance(amounttoGive);
    }

    public void GiveKeys(int amounttoGive)
    {
        RALVENIXGameConstants.TotalKeysBought += amounttoGive;
        ScoreManager.UpdateKeysBalance(amounttoGive);
    }

	/// <summary>
	/// World numbers start at 1 while GameMode values start at 0, so world 1 maps to the GameMode
	/// with value 0.
	/// </summary>
	public void UnlockAllCarsandChapters ()
	{    
		foreach (GameFramework.GameStructure.Worlds.ObjectModel.World w in GameManager.Instance.Worlds.Items) {
			w.IsUnlocked = true;
			w.UpdatePlayerPrefs ();
			P31Prefs.setBool (RALVENIXGameConstants.KEY_ISCHAPTERUNLOCKED + ((GameMode)(w.Number - 1)).ToString (), true);
			RALVENIXFirebaseHelper.UserProperty ("unlock_" + ((GameMode)(w.Number - 1)).ToString (), "1");
			PlayerPrefs.Save ();
		}
		PlayerPrefs.Save ();

		CarDynamicData.carDynamicData.UnlockAllCars ();
	}
	#endregion

	/// <summary>
	/// Returns store packs first, then category packs, each in list order; packs of other types are
	/// skipped.
	/// </summary>
	public List<IAPPack> GetStorePacksByType (StorePreference type)
	{
		List<IAPPack> storePacks = new List<IAPPack> ();

		foreach (IAPPack item in Store_IAPPacks) {
			if (item.StoreType == type) {
				storePacks.Add (item);
			}
		}

		foreach (IAPCategoryPack item in Category_IAPPacks) {
			if (item.StoreType == type) {
				storePacks.Add (item);
			}
		}

		return storePacks;
	}
}



/// <summary>
/// Serializable int event so the inspector can bind handlers that receive the reward amount.
/// </summary>
[System.Serializable]
public class IntEvent : UnityEngine.Events.UnityEvent<int>{}


/// <summary>
/// One purchasable product; its purchase flag, price text and reward live in prefs under keys built
/// from IAPName.
/// </summary>
[System.Serializable]
public class IAPPack
{
	
	[SerializeField] public string IAPName;
	[SerializeField] public LocalisableText IAPDisplayName;

	[SerializeField] public string _productID;
	[SerializeField] public bool _isConsumable;
	public IntEvent OnPurchase;
	public UnityEngine.Events.UnityEvent OnUnlock;


	/// <summary>
	/// Default price text from the config, used until a store price is saved.
	/// </summary>
	[SerializeField] private string _IAPValue;

	[SerializeField] private int _rewardValue;

	[SerializeField] private StorePreference _storeType;

	public string _IAPDisplayName {
		get {
			return IAPDisplayName.FormatValue ();
		}
	}

	/// <summary>
	/// Write-only; it writes the same "Purchased" key as IsPurchased and fires OnUnlock only when
	/// set to true.
	/// </summary>
	public bool _isUnlocked {
		set {
			P31Prefs.setBool (IAPName + "Purchased", value);
			PlayerPrefs.Save ();
			if (value)
				OnUnlock.Invoke ();
		}
	}

	public bool IsPurchased {
		get {
			return P31Prefs.getBool (IAPName + "Purchased");
		}
		// Setting true writes the flag, fires OnPurchase (the reward for consumables, 0 otherwise)
		// and then OnUnlock; setting false only writes the flag.
		set {
			P31Prefs.setBool (IAPName + "Purchased", value);
			PlayerPrefs.Save ();
			if (value) {
				if (_isConsumable) {
					OnPurchase.Invoke (RewardValue);
				} else {
					OnPurchase.Invoke (0);
				}
				_isUnlocked = true;
			}
		}
	}

	public string IAPValue {
		get {
			// A saved store price wins over the config default.
			return PlayerPrefs.GetString (IAPName + "_IAP", _IAPValue);
		}
		set {
			PlayerPrefs.SetString (IAPName + "_IAP", value);
			PlayerPrefs.Save ();
		}
	}

	public int RewardValue {
		get {
			// A saved reward overrides the serialized one.
			return P31Prefs.getInt (IAPName + "_rewardValue", _rewardValue);
		}
		set {
			_rewardValue = value;
			P31Prefs.setInt (IAPName + "_rewardValue", value);
			PlayerPrefs.Save ();
		}
	}

	public StorePreference StoreType {
		get {
			return _storeType;
		}

		set {
			_storeType = value;
		}
	}

	public IAPPack ()
	{
		
	}

	/// <summary>
	/// Every key is optional. For example, IAPName "coin pack" becomes "COIN_PACK", and a
	/// RewardValue of 500.0 makes the pack consumable with reward 500.
	/// </summary>
	public IAPPack (Hashtable json)
	{
		if (json.ContainsKey ("IAPName")) {
			IAPName = ((string)json ["IAPName"]).Replace (" ", "_").ToUpper ();
		}

		if (json.ContainsKey ("ProductID")) {
			_productID = (string)json ["ProductID"];
		}

		if (json.ContainsKey ("IAPValue")) {
			_IAPValue = (string)json ["IAPValue"];
		}

		if (json.ContainsKey ("RewardValue")) {
			_isConsumable = true;
			// The value is unboxed as double before the int cast, so an integer-boxed value would
			// throw.
			_rewardValue = (int)(double)json ["RewardValue"];
		}

		if (json.ContainsKey ("StoreType")) {
			_storeType = EnumHelper.ToEnum<StorePreference> (json ["StoreType"] as string, StorePreference.CARPACKS);
		}
	}

	/// <summary>
	/// Copies through p's IAPValue and RewardValue properties, so any prefs saved under p's IAPName
	/// win over its JSON values; purchase state and events stay unchanged.
	/// </summary>
	public virtual void UpdateIAPPack (IAPPack p)
	{		
		IAPName = p.IAPName;
		_productID = p._productID;
		_IAPValue = p.IAPValue;
		_isConsumable = p._isConsumable;
		_rewardValue = p.RewardValue;
		_storeType = p.StoreType;
	}
}

/// <summary>
/// Pack tied to a vehicle category; its IAPName becomes the category's enum name.
/// </summary>
[System.Serializable]
public class IAPCategoryPack : IAPPack
{
	[SerializeField] public VehicleCategory _vehicleCategory;

	public IAPCategoryPack ( Hashtable json ) : base ( json )
	{
		if (json.ContainsKey ("VehicleCategory")) {
			// Overrides the base IAPName, so prefs keys use the category name, for example MUSCLE
			// plus "Purchased".
			VehicleCategory tempCategory = EnumHelper.ToEnum<VehicleCategory> (json ["VehicleCategory"] as string, VehicleCategory.MUSCLE);
			IAPName = tempCategory.ToString ();
			_vehicleCategory = tempCategory;
		}
	}

	/// <summary>
	/// Built without config data: no product id or price, and not consumable.
	/// </summary>
	public IAPCategoryPack ( VehicleCategory v )
	{
		IAPName = v.ToString ();
		_vehicleCategory = v;
	}

	/// <summary>
	/// Overload, not an override; it is chosen only when the argument's static type is
	/// IAPCategoryPack.
	/// </summary>
	public void UpdateIAPPack (IAPCategoryPack p)
	{
		base.UpdateIAPPack (p);
		IAPName = p.IAPName;
		_vehicleCategory = p._vehicleCategory;
	}

}
