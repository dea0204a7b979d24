/*
 * Binds the base purchase button to a store pack chosen by an IAP_StorePacks value. Its
 * description shows the pack's reward in a short millions form and the dynamic car count minus
 * one.
 */
using UnityEngine;
using UnityEngine.UI;

using GameFramework.Localisation.ObjectModel;
using GameFramework;
/// <summary>
/// Attach this button to the BuyButton 
/// </summary>
public class IAPStorePackButton : IAPButton 
{
	[SerializeField] private IAP_StorePacks _packToPurchase;
	public Text _descriptionText; // featues text

	[Tooltip("0-reward pack value\n 1 - all cars for combo ")]
	public LocalisableText DescriptionFormat;

	public IAP_StorePacks PackToPurchase 
	{
		get 
		{
			return _packToPurchase;
		}
		set 
		{
			_packToPurchase = value;
			_currIAPpack = G2WIAPHelper.instance.GetIAPPack (_packToPurchase);
			_currIAPpack.OnUnlock.RemoveListener(UpdateButtonStatus);
			_currIAPpack.OnUnlock.AddListener(UpdateButtonStatus);
			_button.onClick.RemoveAllListeners();
			_button.onClick.AddListener(BuyIAPPack);
		}
	}	

    public override void Awake()
	{
		base.Awake ();
		// The enum value is used as an index, so a value at or past the number of loaded store
		// packs leaves the pack null.
		if (G2WIAPHelper.instance.Store_IAPPacks.Count == 0 ||(int)_packToPurchase>=G2WIAPHelper.instance.Store_IAPPacks.Count) 
		{
			return;
		}
		_currIAPpack = G2WIAPHelper.instance.GetIAPPack (_packToPurchase);
	}

	public override void Start()
	{
		// Returning before base.Start leaves the description unset when no pack was found.
		if (_currIAPpack == null) 
		{
			return;
		}

		base.Start ();

		if (_descriptionText) 
		{
			_descriptionText.text = DescriptionFormat.FormatValue(
				GetFormattedValueInMillions(_currIAPpack.RewardValue),
				CarDynamicData.carDynamicData.DynamicCars.Length - 1
			)
				.Replace("\\n","\n")
				;

		}
	}
	public override void UpdateButtonStatus()
	{
		if (_descriptionText) 
		{

			_descriptionText.text = DescriptionFormat.FormatValue(
				GetFormattedValueInMillions(_currIAPpack.RewardValue),
				CarDynamicData.carDynamicData.DynamicCars.Length - 1
			)
				.Replace("\\n","\n");
		}
		base.UpdateButtonStatus ();
	}

	/// <summary>
	/// Values of a million or more are divided down, so 3,000,000 gives "3 MILLION" and 2,500,000
	/// gives "2.5 MILLION" with one decimal; smaller values such as 750000 are shown whole with
	/// group separators.
	/// </summary>
	private string GetFormattedValueInMillions(int value)
	{
		float value_float = ((float)value / 1000000);
		if(value_float >= 1.0f) {
			if (IsThisInteger (value_float)) 
			{
				return ((int)value_float).ToString() +" MILLION";
			}
			else
			{
				return value_float.ToString ("F1") + " MILLION";
			}


		}
		else 
		{
			return value.ToString ("n0");
		}
	}

	private bool IsThisInteger(float myFloat)
	{
		// Compares against the rounded value with a tolerance, so float division noise still
		// counts as a whole number.
		return Mathf.Approximately (myFloat, Mathf.RoundToInt (myFloat));
	}
}
