/*
 * Holds the car catalogue as a ScriptableObject, loaded from and written back to a JSON text asset
 * whose top-level keys "1", "2", ... each hold one car's fields. LoadValues parses txtCD into
 * cardata and sorts the list by category, then by garage number. UpdateValues goes the other way,
 * rewriting carDynamic_Data from cardata and trimming surplus keys. It edits only that in-memory
 * node; txtCD.text is read, never written. GetVehicleIndexinCategory derives a car's 1-based
 * position within its category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;


[CreateAssetMenu(menuName = "CarData")]
public class CarData : ScriptableObject
{
	/// <summary>
	/// OnValidate sets this back to false after any inspector edit, so ticking it in the inspector
	/// does not stick.
	/// </summary>
	public bool isGaragePreview = false;
	public TextAsset txtCD;
	/// <summary>
	/// Parsed form of txtCD, replaced on every LoadValues and UpdateValues call.
	/// </summary>
	[HideInInspector]public JSONNode carDynamic_Data;
	/// <summary>
	/// 50 is only the starting capacity; the list grows past it.
	/// </summary>
	public List<_DynamicCarProperties> cardata = new List<_DynamicCarProperties>(50);

	/// <summary>
	/// Rebuilds cardata from JSON keyed "1", "2", ... up to Count.
	/// </summary>
	public void LoadValues()
	{
		cardata.Clear();
		string jsonstring = txtCD.text;
		carDynamic_Data = JSON.Parse(jsonstring);

		// Keys must run from 1 to Count without gaps. With keys "1" and "3", Count is 2, so the
		// loop reads "2" and car "3" is never read.
		for (int i = 1; i <= carDynamic_Data.Count; i++)
		{
			_DynamicCarProperties cd = new _DynamicCarProperties();

			cd._CarName = carDynamic_Data[i.ToString()]["CarName"];
			cd._CarAssetName = carDynamic_Data[i.ToString()]["CarAssetName"];
			cd._CarNumbInGarage = carDynamic_Data[i.ToString()]["CarNumbInGarage"].AsInt;
			cd._Health = carDynamic_Data[i.ToString()]["Health"].AsInt;
			cd._Speed = carDynamic_Data[i.ToString()]["Speed"].AsInt;
			cd._GarageCamMargin = carDynamic_Data[i.ToString()]["GarageCamMargin"].AsFloat;
			cd._heightOffset = carDynamic_Data[i.ToString()]["HeightOffset"].AsFloat;
			cd._CarType = EnumHelper.ToEnum<VehicleTypes>(carDynamic_Data[i.ToString()]["CarType"],
				VehicleTypes.CAR);
			cd._ColorOption = EnumHelper.ToEnum<VehicleColorTypes>(carDynamic_Data[i.ToString()]["ColorOption"],
				VehicleColorTypes.ALL_COLOR);
			
			cd._PalleteColor_1 = (Color32)CarDynamicData.hexToColor(carDynamic_Data[i.ToString()]["PalleteColor_1"]);
			cd._PalleteColor_2 = (Color32)CarDynamicData.hexToColor(carDynamic_Data[i.ToString()]["PalleteColor_2"]);
			cd._PalleteColor_3 = (Color32)CarDynamicData.hexToColor(carDynamic_Data[i.ToString()]["PalleteColor_3"]);
			cd._PalleteColor_4 = (Color32)CarDynamicData.hexToColor(carDynamic_Data[i.ToString()]["PalleteColor_4"]);
			cd._SelectedColor = carDynamic_Data[i.ToString()]["SelectedColor"].AsInt;
			cd._IsCarUnlocked = carDynamic_Data[i.ToString()]["IsCarUnlocked"].AsBool;
			cd._UnlockByCoin = carDynamic_Data[i.ToString()]["UnlockByCoin"].AsBool;
			cd._UnlockByIAP = carDynamic_Data[i.ToString()]["UnlockByIAP"].AsBool;
			cd._UnlockByXP = carDynamic_Data[i.ToString()]["UnlockByXP"].AsBool;
			cd._UnlockByBluePrints = carDynamic_Data[i.ToString()]["UnlockByBluePrints"].AsBool;
			cd._UnlockByKeys = carDynamic_Data[i.ToString()]["UnlockByKeys"].AsBool;
			cd._UnlockByAds = carDynamic_Data[i.ToString()]["UnlockByAds"].AsBool;
			cd._IAP_id = carDynamic_Data[i.ToString()]["IAP_id"];
			cd._IAPValue = carDynamic_Data[i.ToString()]["IAPValue"];
			cd._CoinValue = carDynamic_Data[i.ToString()]["CoinValue"].AsInt;
			cd._KeysValue = carDynamic_Data[i.ToString()]["KeysValue"].AsInt;
			cd._LoanCoinValue = carDynamic_Data[i.ToString()]["LoanCoinValue"].AsInt;
			cd._XPValue = carDynamic_Data[i.ToString()]["XPValue"].AsInt;
			cd._BluePrintsValue = carDynamic_Data[i.ToString()]["BluePrintsValue"].AsInt;
			cd._AdsValue = carDynamic_Data[i.ToString()]["AdsValue"].AsInt;
			cd._IsAssetBundle = carDynamic_Data[i.ToString()]["IsAssetBundle"].AsBool;
			cd._CarCategory = EnumHelper.ToEnum<VehicleCategory>(carDynamic_Data[i.ToString()]["CarCategory"],
				VehicleCategory.SUV);

			cardata.Add(cd);
		}

		// List positions no longer match JSON keys after this sort. UpdateValues writes
		// cardata[i-1] to key i, so a load followed by an update renumbers the keys in this sorted
		// order. Category order follows the enum's numeric values. OrderBy is stable, so cars with
		// equal category and garage number keep their file order.
		cardata = cardata
			.OrderBy(x => x._CarCategory)
			.ThenBy(x=> x._CarNumbInGarage)
			.ToList();
	}

	
	
	
	
	/// <summary>
	/// An unknown name falls back to SUV; FindIndex then gives -1, so the result is 0. A car that
	/// is second by garage number in its category gives 1 + 1 = 2.
	/// </summary>
	public int GetVehicleIndexinCategory(string carName)
	{
		VehicleCategory carCat = VehicleCategory.SUV;
		if (cardata.Exists(x => x._CarName == carName) )
		{
			carCat = cardata.Find(x => x._CarName == carName)._CarCategory;

		}
		int indexInCategory = cardata
			.Where(x => x._CarCategory == carCat)
			.OrderBy(x => x._CarNumbInGarage)
			.ToList()
			.FindIndex(x => x._CarName == carName);
		return indexInCategory + 1;
	}

	public void UpdateValues()
	{
		string jsonstring = txtCD.text;
		carDynamic_Data = JSON.Parse(jsonstring);

		// Removes the highest keys down to cardata.Count, so a file with 5 entries and a list of 3
		// loses "5" and then "4".
		if (carDynamic_Data.Count > cardata.Count)
		{
			for (int i = carDynamic_Data.Count; i > cardata.Count; i--)
			{
				carDynamic_Data.Remove(i.ToString());
			}
		}
		
		for (int i = 1; i <= cardata.Count; i++)
		{
			carDynamic_Data[i.ToString()]["CarName"] = cardata[i - 1]._CarName;
			carDynamic_Data[i.ToString()]["CarAssetName"] = cardata[i - 1]._CarAssetName;
			carDynamic_Data[i.ToString()]["CarNumbInGarage"].AsInt = cardata[i - 1]._CarNumbInGarage;
			carDynamic_Data[i.ToString()]["Health"].AsInt = cardata[i - 1]._Health;
			carDynamic_Data[i.ToString()]["Speed"].AsInt = cardata[i - 1]._Speed;
			// Floats are stored as two-decimal text in the current culture, so 1.2345 becomes
			// "1.23" and any extra precision is lost on the next load.
			carDynamic_Data[i.ToString()]["GarageCamMargin"] = cardata[i - 1]._GarageCamMargin.ToString("F2");
			carDynamic_Data[i.ToString()]["HeightOffset"] = cardata[i - 1]._heightOffset.ToString("F2");
			carDynamic_Data[i.ToString()]["CarType"] = cardata[i - 1]._CarType.ToString();
			carDynamic_Data[i.ToString()]["ColorOption"] = cardata[i - 1]._ColorOption.ToString();
			// Writes eight hex digits without a leading '#'; for example, opaque red becomes
			// "FF0000FF".
			carDynamic_Data[i.ToString()]["PalleteColor_1"] =
				ColorUtility.ToHtmlStringRGBA(cardata[i - 1]._PalleteColor_1);
			carDynamic_Data[i.ToString()]["PalleteColor_2"] =
				ColorUtility.ToHtmlStringRGBA(cardata[i - 1]._PalleteColor_2);
			carDynamic_Data[i.ToString()]["PalleteColor_3"] =
				ColorUtility.ToHtmlStringRGBA(cardata[i - 1]._PalleteColor_3);
			carDynamic_Data[i.ToString()]["PalleteColor_4"] =
				ColorUtility.ToHtmlStringRGBA(cardata[i - 1]._PalleteColor_4);
			carDynamic_Data[i.ToString()]["SelectedColor"].AsInt = cardata[i - 1]._SelectedColor;
			// Bools are stored as the text "True" or "False", while ints go through AsInt.
			carDynamic_Data[i.ToString()]["IsCarUnlocked"] = cardata[i - 1]._IsCarUnlocked.ToString();
			carDynamic_Data[i.ToString()]["UnlockByCoin"] = cardata[i - 1]._UnlockByCoin.ToString();
			carDynamic_Data[i.ToString()]["UnlockByIAP"] = cardata[i - 1]._UnlockByIAP.ToString();
			carDynamic_Data[i.ToString()]["UnlockByXP"] = cardata[i - 1]._UnlockByXP.ToString();
			carDynamic_Data[i.ToString()]["UnlockByBluePrints"] = cardata[i - 1]._UnlockByBluePrints.ToString();
			carDynamic_Data[i.ToString()]["UnlockByKeys"] = cardata[i - 1]._UnlockByKeys.ToString();
			carDynamic_Data[i.ToString()]["UnlockByAds"] = cardata[i - 1]._UnlockByAds.ToString();
			carDynamic_Data[i.ToString()]["IAP_id"] = cardata[i - 1]._IAP_id;
			carDynamic_Data[i.ToString()]["IAPValue"] = cardata[i - 1]._IAPValue;
			carDynamic_Data[i.ToString()]["CoinValue"].AsInt = cardata[i - 1]._CoinValue;
			carDynamic_Data[i.ToString()]["LoanCoinValue"].AsInt = cardata[i - 1]._LoanCoinValue;
			carDynamic_Data[i.ToString()]["XPValue"].AsInt = cardata[i - 1]._XPValue;
			carDynamic_Data[i.ToString()]["BluePrintsValue"].AsInt = cardata[i - 1]._BluePrintsValue;
			carDynamic_Data[i.ToString()]["KeysValue"].AsInt = cardata[i - 1]._KeysValue;
			carDynamic_Data[i.ToString()]["AdsValue"].AsInt = cardata[i - 1]._AdsValue;
			carDynamic_Data[i.ToString()]["IsAssetBundle"] = cardata[i - 1]._IsAssetBundle.ToString();
			carDynamic_Data[i.ToString()]["CarCategory"] = cardata[i - 1]._CarCategory.ToString();
		}
		
		
	}

	/// <summary>
	/// Compares every ordered pair of names, so each duplicate pair logs twice, once from each
	/// index. It returns at the first duplicate pair whose name is empty, and all later checks are
	/// skipped.
	/// </summary>
	private void CheckDuplicates()
	{
		for (int i = 0; i < cardata.Count; i++)
		{
			for (int j = 0; j < cardata.Count; j++)
			{
				if (cardata[i]._CarName == cardata[j]._CarName)
				{
					if (i != j)
					{
						if (cardata[i]._CarName == string.Empty)
						{
							return;
						}
						
						Debug.Log("Duplicate Value at " + i + " of " + cardata[i]._CarName);
						
					}
				}
			}
		}
	}

	

	public void CopyValues()
	{

	}

	/// <summary>
	/// OnValidate is called when a value is changed in the inspector.
	/// </summary>
	void OnValidate()
	{
		isGaragePreview = false;
	}
}
