/*
 * Drives a purchase button for one IAPPack: it shows the pack's price and name, switches to a
 * localised purchased state, and on click either credits a consumable or marks a non-consumable as
 * bought. Subclasses assign the pack; while it is null, Start and UpdateButtonStatus return early.
 * OnEnable wires the click to BuyIAPPack and subscribes UpdateButtonStatus to the pack's OnUnlock,
 * and OnDisable undoes both, so the button refreshes whenever the pack unlocks while it is
 * visible. The two purchase-callback methods log a long list of Firebase "iap_buy" parameters
 * taken from game constants before recording the purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Prime31;

using GameFramework;
using GameFramework.Localisation;
using GameFramework.Localisation.ObjectModel;

/// <summary>
/// Attach this button to the BuyButton 
/// </summary>

public class IAPButton : MonoBehaviour 
{
	/// <summary>
	/// Invoked at the start of every refresh that has a pack, before the purchased state is
	/// applied.
	/// </summary>
	public UnityEvent OnIAPButtonUpdate;

	protected Button _button;
	public Text _IAPValue;		// IAP button price Text
	public Text _buttonText;		// IAP button "buy" Text
	public Text _DisplayText;	// IAP button "Name" Text

	/// <summary>
	/// Left null here; subclasses fill it in Awake or a property setter, and most methods depend on
	/// it being set.
	/// </summary>
	protected IAPPack _currIAPpack;
	public string SourceForGA;
	public bool _hideButtonOnPurchase = false;

	public virtual void Awake()
	{
		// Searches this object as well as its children, so the Button may sit on the same object.
		_button = GetComponentInChildren<Button> ();
	}

	public IAPPack Get_IAPPack()
	{
		return _currIAPpack;
	}

	public virtual void Start()
	{
		// Unity runs Start after Awake and OnEnable, so a pack set in a subclass Awake is already
		// in place; a null pack leaves the labels as authored.
		if (_currIAPpack == null)
		{
			return;
		}
		if (_IAPValue) 
		{
			_IAPValue.text = _currIAPpack.IAPValue;
		}
		if (_DisplayText) 
		{
			_DisplayText.text = _currIAPpack._IAPDisplayName.ToUpper ();
		}
		UpdateButtonStatus ();
	}

	public virtual void UpdateButtonStatus()
	{
		if(_currIAPpack == null)
		{
			return;
		}

		OnIAPButtonUpdate.Invoke ();

		// Consumables never show the purchased state, so they stay buyable after IsPurchased is
		// set.
		if (_currIAPpack.IsPurchased && !_currIAPpack._isConsumable) 
		{
			Debug.Log ("Update button " + _currIAPpack.IAPName);
			if (_IAPValue) 
			{
				_IAPValue.text = GlobalLocalisation.GetText("IAP.Purchased");
			}
			if (_buttonText) 
			{
				_buttonText.text = GlobalLocalisation.GetText("IAP.Purchased");
			}
			// The button is disabled even when hiding is also requested.
			_button.interactable = false;
			if (_hideButtonOnPurchase) 
			{
				_button.gameObject.SetActive (false);
			}
		}
		else 
		{
			// Any other state re-enables the button and restores the price, undoing an earlier
			// purchased display.
			_button.interactable = true;
			if(_IAPValue)
			{
				_IAPValue.text = _currIAPpack.IAPValue;
			}
		}
	}

	void OnEnable()
	{
		// Clearing all listeners first keeps a single BuyIAPPack handler across repeated enables.
		_button.onClick.RemoveAllListeners();
		_button.onClick.AddListener(BuyIAPPack);

		// OnEnable follows Awake, so a pack set in a subclass Awake is subscribed here; a pack
		// assigned later through a subclass property setter subscribes itself.
		if (_currIAPpack != null) 
		{
			_currIAPpack.OnUnlock.AddListener (UpdateButtonStatus);
		}
		UpdateButtonStatus ();
	}

	protected void BuyIAPPack()
	{
		// Interim upsell analytics are sent only when the interim scene is active and no shop menu
		// exists; the last call of the group passes true where the others pass false.
		if (RALVENIXGameConstants.CurrentScene == "InterimScreen" && ShopMenu.instance == null) 
		{
			RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_left", "chapter_name", RALVENIXGameConstants.gameModePlayed.ToString ().ToLower (), false);
			// Academy reports its difficulty as chapter_played, Extreme reports "extreme", and
			// every other mode reports "day".
			if (RALVENIXGameConstants.gameModePlayed == GameMode.Academy) {
				RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_left", "chapter_played", RALVENIXGameConstants.difficultyPlayed.ToString ().ToLower (), false);
			} else if (RALVENIXGameConstants.gameModePlayed == GameMode.Extreme) {
				RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_left", "chapter_played", "extreme", false);
			} else {
				RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_left", "chapter_played", "day", false);
			}
			RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_left", "current_level_played", RALVENIXGameConstants.LastPlayedLevelNo, false);
			RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_left", "interim_popup_shown_left", _currIAPpack.IAPName, false);
			RALVENIXFirebaseHelper.LogFireBaseEvent ("interim_screen_upsell_popup_left", "action", "tap", true);
		} 
        

		if (_currIAPpack._isConsumable) {
			BuyIAP_consumable ();
		} else {
			BuyIAP_NonConsumable ();
		}
	}

	void OnDisable()
	{
		_button.onClick.RemoveAllListeners();

		if (_currIAPpack != null)
		{
			_currIAPpack.OnUnlock.RemoveListener (UpdateButtonStatus);
		}
	}

	public bool isPackPurchased()
	{
		// Requires a pack to have been assigned, since the pack is dereferenced without a check.
		return _currIAPpack.IsPurchased;
	}

	/// <summary>
	/// Handles purchase for consumables
	/// </summary>
	void BuyIAP_consumable()
	{
		// Adds RewardValue to the stored purchased-coin balance, for example a balance of 500 plus
		// a reward of 1000 stores 1500, and marks the pack purchased without any store
		// transaction.
		RALVENIXGameConstants.fb_bought_iap = RALVENIXGameConstants.fb_bought_iap + 1;
		_currIAPpack.IsPurchased = true;
		P31Prefs.setInt (RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, ScoreManager.GetCoinBalancePurchased () + _currIAPpack.RewardValue);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Handles purchase for non consumables
	/// </summary>
	void BuyIAP_NonConsumable()
	{
		// Repeat clicks on an owned pack change nothing.
		if (_currIAPpack.IsPurchased == true) {
			return;
		}
		_currIAPpack.IsPurchased = true;
	}

	/// <summary>
	/// callback received after purchase
	/// </summary>
	/// <param name="didSucceed">If set to <c>true</c> did succeed.</param>
	/// <param name="error">Error.</param>
	void PurchaseCompleted (bool didSucceed, string error)
	{
        

        Debug.Log ("Purchasing: " + _currIAPpack._productID);
		if (didSucceed == false) {
			// The condition is true for every string, null and empty included, so any failed
			// result logs and returns before anything is counted or granted.
			if (error != string.Empty || string.IsNullOrEmpty(error)) {
				Debug.Log ("Purchase Error: " + error);
                return;
			}
		} 
		RALVENIXGameConstants.fb_bought_iap = RALVENIXGameConstants.fb_bought_iap + 1;
		RALVENIXFirebaseHelper.UserProperty ("bought_iap", RALVENIXGameConstants.fb_bought_iap.ToString ());
		RALVENIXFirebaseHelper.LogFireBaseEvent ("iap_buy", "iap_name", _currIAPpack.IAPName.ToLower (), false);
		RALVENIXFirebaseHelper.LogFireBaseEvent ("iap_buy", "session", RALVENIXGameConstants.SessionCounter, false);
		RALVENIXFirebaseHelper.LogFireBaseEvent ("iap_buy", "days_since_install", DateMaster.instance.returnDays().ToString (), false);
		RALVENIXFirebaseHelper.LogFireBaseEvent ("iap_buy", "chapter_name", RALVENIXGameConstants.gameModePlayed.ToString ().ToLower (), false);
		if (RALVENIXGameConstants.gameModePlayed == GameMode.Academy) {
			RALVENIXFirebaseHelper.LogFireBaseEvent ("iap_buy", "chapter_played", RALVENIXGameConstants.difficultyPlayed.ToString ().ToLower (), false);
		} else if (RALVENIXGameConstants.gameModePlayed == GameMode.Extreme) {
			RALVENIXFirebaseHelper.LogFireBaseEvent ("iap_buy", "chapter_played", "extreme", false);
		} else {
			RALVENIXFirebaseHelper.LogFireBaseEvent ("iap_buy", "chapter_played", "day", false);
		}
		RALVENIXFirebaseHelper.LogFireBaseEvent ("iap_buy", "current_level_played", RALVENIXGameConstants.LastPlayedLevelNo, false);
		RALVENIXFirebaseHelper.LogFireBaseEvent ("iap_buy", "gameplays", RALVENIXGameConstants.GamePlayCounter, false);
		RALVENIXFirebaseHelper.LogFireBaseEvent ("iap_buy", "source", SourceForGA, false);
		RALVENIXFirebaseHelper.LogFireBaseEvent ("iap_buy", "iap_price", _currIAPpack.IAPValue.ToString(), false);
		if (RALVENIXGameConstants.CurrentScene == "Shop_Menu") {
			// Sibling index is zero-based, so the first slot under the parent is reported as
			// position 1.
			RALVENIXFirebaseHelper.LogFireBaseEvent ("iap_buy", "position_no", this.transform.parent.GetSiblingIndex() + 1, false);
			// The shop index is cast to StorePreference and reported by its lowercase name.
			RALVENIXFirebaseHelper.LogFireBaseEvent ("iap_buy", "store_type", ((StorePreference)ShopMenu.instance.shopIndex).ToString().ToLower(), false);
		}
		RALVENIXFirebaseHelper.LogFireBaseEvent ("iap_buy", "product_id", _currIAPpack._productID.ToString (), true);


        Debug.Log ("Purchase Succeed");
		// Here the pack is marked purchased and RewardValue is credited without checking whether
		// the pack is consumable.
		_currIAPpack.IsPurchased = true;
		P31Prefs.setInt (RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, ScoreManager.GetCoinBalancePurchased () + _currIAPpack.RewardValue);
		PlayerPrefs.Save ();

	}

	/// <summary>
	/// callback received after purchase if IAP_Helper isn't set. This is a dummy callback.
	/// </summary>
	/// <param name="didSucceed">If set to <c>true</c> did succeed.</param>
	/// <param name="error">Error.</param>
	void PurchaseCompletedWithoutHelper (bool didSucceed, string error)
	{
		Debug.Log ("Purchasing: " + _currIAPpack._productID);
		if (didSucceed == false) 
		{
			// Same check as in PurchaseCompleted: every failure returns here.
			if (error != string.Empty || string.IsNullOrEmpty(error)) 
			{
					Debug.Log ("Purchase Error: " + error);
                    return;
			}
		} 
        RALVENIXGameConstants.fb_bought_iap = RALVENIXGameConstants.fb_bought_iap + 1;
        RALVENIXFirebaseHelper.UserProperty("bought_iap", RALVENIXGameConstants.fb_bought_iap.ToString());
        RALVENIXFirebaseHelper.LogFireBaseEvent("iap_buy", "iap_name", _currIAPpack.IAPName.ToLower(), false);
        RALVENIXFirebaseHelper.LogFireBaseEvent("iap_buy", "session", RALVENIXGameConstants.SessionCounter, false);
        RALVENIXFirebaseHelper.LogFireBaseEvent("iap_buy", "days_since_install", DateMaster.instance.returnDays().ToString(), false);

        RALVENIXFirebaseHelper.LogFireBaseEvent("iap_buy", "chapter_name", RALVENIXGameConstants.gameModePlayed.ToString().ToLower(), false);
        if (RALVENIXGameConstants.gameModePlayed == GameMode.Academy)
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("iap_buy", "chapter_played", RALVENIXGameConstants.difficultyPlayed.ToString().ToLower(), false);
        }
        else if (RALVENIXGameConstants.gameModePlayed == GameMode.Extreme)
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("iap_buy", "chapter_played", "extreme", false);
        }
        else
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("iap_buy", "chapter_played", "day", false);
        }
            
        RALVENIXFirebaseHelper.LogFireBaseEvent("iap_buy", "current_level_played", RALVENIXGameConstants.LastPlayedLevelNo, false);
        RALVENIXFirebaseHelper.LogFireBaseEvent("iap_buy", "gameplays", RALVENIXGameConstants.GamePlayCounter, false);

        RALVENIXFirebaseHelper.LogFireBaseEvent("iap_buy", "source", SourceForGA, false);
        RALVENIXFirebaseHelper.LogFireBaseEvent("iap_buy", "iap_price", _currIAPpack.IAPValue.ToString(), false);

        if (RALVENIXGameConstants.CurrentScene == "Shop_Menu")
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("iap_buy", "position_no", this.transform.parent.GetSiblingIndex() + 1, false);
            RALVENIXFirebaseHelper.LogFireBaseEvent("iap_buy", "store_type", ((StorePreference)ShopMenu.instance.shopIndex).ToString().ToLower(), false);
        }
        RALVENIXFirebaseHelper.LogFireBaseEvent("iap_buy", "product_id", _currIAPpack._productID.ToString(), true);

        Debug.Log ("Purchase Succeed");
		// This path only marks the pack purchased; no coins are credited.
		_currIAPpack.IsPurchased = true;
	}
}
