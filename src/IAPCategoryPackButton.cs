/*
 * Binds the base purchase button to the IAP pack for one vehicle category, looked up through
 * G2WIAPHelper. Assigning VehicleCategoryToPurchase swaps the pack and rewires the unlock and
 * click handlers, while Awake uses the serialized category. The description label counts the cars
 * in that category's sorted list and is rebuilt on every status refresh.
 */
using UnityEngine;
using UnityEngine.UI;

using GameFramework.Localisation.ObjectModel;

/// <summary>
/// Attach this button to the BuyButton 
/// </summary>
public class IAPCategoryPackButton : IAPButton 
{
	[SerializeField] private VehicleCategory _vehicleCategorytoPurchase;
	public Text _descriptionText;

	[Tooltip(" 0 - all category cars for category \n 1- category name")]
	public LocalisableText DescriptionFormat;

	public VehicleCategory VehicleCategoryToPurchase 
	{
		get 
		{
			return _vehicleCategorytoPurchase;
		}
		set 
		{
			_vehicleCategorytoPurchase = value;
			// Removing before adding avoids a duplicate OnUnlock handler when the same pack is
			// assigned again.
			_currIAPpack = G2WIAPHelper.instance.GetIAPPack (VehicleCategoryToPurchase);
			_currIAPpack.OnUnlock.RemoveListener (UpdateButtonStatus);
			_currIAPpack.OnUnlock.AddListener (UpdateButtonStatus);
			_button.onClick.RemoveAllListeners ();
			_button.onClick.AddListener (BuyIAPPack);
		}
	}	


	public override void Awake()
	{
		base.Awake ();
		// With no category packs loaded, the pack stays null and the base Start returns early.
		if (G2WIAPHelper.instance.Category_IAPPacks.Count == 0) 
		{
			return;
		}
		_currIAPpack = G2WIAPHelper.instance.GetIAPPack (VehicleCategoryToPurchase);

	}

	public override void Start()
	{
		base.Start ();
		if (_descriptionText) 
		{
			// SPORTS reports one fewer car than its sorted list holds, so a list of 6 shows 5.
			if (_vehicleCategorytoPurchase == VehicleCategory.SPORTS) 
			{
				// The localised text holds literal backslash-n sequences, which become real line
				// breaks, and every underscore is removed.
				_descriptionText.text = DescriptionFormat.FormatValue (CarDynamicData.carDynamicData.SortedCategoryCars [(int)_vehicleCategorytoPurchase]._SortedCarsList.Count - 1, _vehicleCategorytoPurchase)
					.Replace ("\\n", "\n")
					.Replace ("_", string.Empty);
			} 
			else 
			{
				_descriptionText.text = DescriptionFormat.FormatValue (CarDynamicData.carDynamicData.SortedCategoryCars [(int)_vehicleCategorytoPurchase]._SortedCarsList.Count, _vehicleCategorytoPurchase)
					.Replace ("\\n", "\n")
					.Replace ("_", string.Empty);
			}
		}

	}

	public override void UpdateButtonStatus()
	{
		if (_descriptionText) 
		{
			if (_vehicleCategorytoPurchase == VehicleCategory.SPORTS) 
			{ 
				_descriptionText.text = DescriptionFormat.FormatValue (CarDynamicData.carDynamicData.SortedCategoryCars [(int)_vehicleCategorytoPurchase]._SortedCarsList.Count - 1, _vehicleCategorytoPurchase)
					.Replace ("\\n", "\n")
					.Replace ("_", string.Empty);
			} else 
			{
				_descriptionText.text = DescriptionFormat.FormatValue (CarDynamicData.carDynamicData.SortedCategoryCars [(int)_vehicleCategorytoPurchase]._SortedCarsList.Count, _vehicleCategorytoPurchase)
					.Replace ("\\n", "\n")
					.Replace ("_", string.Empty);
			}
		}

		// The description is set before the base refresh, so OnIAPButtonUpdate listeners already
		// see the new text.
		base.UpdateButtonStatus ();
	}

}
