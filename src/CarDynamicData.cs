// The game's car list at run time: the cars that CarData reads from its JSON, each with its unlocked state, in garage order and by category.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Prime31;
using UnityEngine;

public class CarDynamicData : MonoBehaviour
{
	[Serializable]
	public class CategoryCars
	{
		public VehicleCategory _Category;
		public List<_DynamicCarProperties> _SortedCarsList = new List<_DynamicCarProperties>();
	}

	public static CarDynamicData carDynamicData;

	public CarData carData;
	public _DynamicCarProperties[] DynamicCars;
	public List<_DynamicCarProperties> SortedDynamicCars = new List<_DynamicCarProperties>();
	// One entry a category, indexed by (int)VehicleCategory.
	public CategoryCars[] SortedCategoryCars;

	void Awake()
	{
		if (carDynamicData != null && carDynamicData != this)
		{
			Destroy(gameObject);
			return;
		}
		carDynamicData = this;
		DontDestroyOnLoad(gameObject);
		LoadCars();
	}

	public void LoadCars()
	{
		carData.LoadValues();
		DynamicCars = carData.cardata.ToArray();
		for (int i = 0; i < DynamicCars.Length; i++)
		{
			if (P31Prefs.getBool(RALVENIXGameConstants.KEY_ISCARUNLOCKED + DynamicCars[i]._CarName))
			{
				DynamicCars[i]._IsCarUnlocked = true;
			}
		}
		SortCars();
	}

	void SortCars()
	{
		SortedDynamicCars = DynamicCars.OrderBy(x => x._CarNumbInGarage).ToList();
		SortedCategoryCars = ((VehicleCategory[])Enum.GetValues(typeof(VehicleCategory))).Select(c => new CategoryCars
		{
			_Category = c,
			_SortedCarsList = SortedDynamicCars.Where(x => x._CarCategory == c).ToList()
		}).ToArray();
	}

	public void UnlockAllCars()
	{
		UnlockCars(DynamicCars.Select(x => x._CarName));
	}

	// A category pack's cars: the category's in garage order, as many as its store button counts (IAPCategoryPackButton:
	// one fewer for SPORTS).
	public void UnlockCategoryCars(VehicleCategory category)
	{
		List<_DynamicCarProperties> cars = SortedCategoryCars[(int)category]._SortedCarsList;
		UnlockCars(cars.Take(category == VehicleCategory.SPORTS ? cars.Count - 1 : cars.Count).Select(x => x._CarName));
	}

	void UnlockCars(IEnumerable<string> names)
	{
		HashSet<string> unlock = new HashSet<string>(names);
		for (int i = 0; i < DynamicCars.Length; i++)
		{
			if (unlock.Contains(DynamicCars[i]._CarName))
			{
				P31Prefs.setBool(RALVENIXGameConstants.KEY_ISCARUNLOCKED + DynamicCars[i]._CarName, true);
				DynamicCars[i]._IsCarUnlocked = true;
			}
		}
		PlayerPrefs.Save();
		SortCars();
	}

	// "RRGGBB" or "RRGGBBAA", with or without '#'; white when empty or not hex.
	public static Color hexToColor(string hex)
	{
		hex = (hex ?? string.Empty).TrimStart('#');
		uint v;
		if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v))
		{
			return Color.white;
		}
		if (hex.Length == 6)
		{
			v = (v << 8) | 0xFF;
		}
		return new Color32((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
	}
}
