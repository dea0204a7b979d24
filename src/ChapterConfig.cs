/*
 * Describes one chapter as a ScriptableObject: popup art, unlock costs, default vehicle and
 * category, damage texts, per-level intro settings and lists of scene names. Level lookups build
 * "<asset name>_Level_<n>" (or the lowercase "_level_") and search these lists, so the asset's
 * name must match the scene naming.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;


[CreateAssetMenu(menuName = "ChapterConfiguration/ChapterConfig")]
public class ChapterConfig : ScriptableObject
{
	[Serializable]
	public struct CharIntroSettings
	{
		public string IntroText;
		public int AnimNo;
	}
	
	/// <summary>
	/// This value is not reset between calls, so a level found in neither city list gets the
	/// previous call's environment.
	/// </summary>
	private int cityIndex;
	[Header("CHAPTER DATA")]
	
	
	public Sprite ChapterPopupImage;
	
	public int UnlockXP;
	public int UnlockCoins;
	
	public GameObject DefaultVehiclePrefab;
	
	public VehicleCategory _vehicleCategory;

	public string FirstDamageText;
	public string LastDamageText;

	
	
	
	

	[SerializeField][ReadOnly]
	private List<string> _City1Scenes;
	

	
	[SerializeField]
	private CharIntroSettings[] IntroSettings = new CharIntroSettings[20];

	

	[Header("FOR DEBUG")]
	[SerializeField][ReadOnly]
	private List<string> _environmentScenes = new List<string>();
	
	[SerializeField][ReadOnly]
	private List<string> _City2Scenes = new List<string>();

	[SerializeField][ReadOnly]
	private List<string> _ITSLevels = new List<string>();

	void Awake()
	{

	}

	void OnEnable()
	{
		
	}

	/// <summary>
	/// OnValidate is called when a value is changed in the inspector.
	/// </summary>
	void OnValidate()
	{
		
	}

	

	/// <summary>
	/// Both lists are scanned in full without stopping. A level listed in both ends with index 1,
	/// because that loop runs last. For example, asset "Ch1" with level 3 matches "Ch1_Level_3" in
	/// _City2Scenes and returns _environmentScenes[1].
	/// </summary>
	public string GetCityScene(int levelNo)
	{
		
		for (int i = 0; i < _City1Scenes.Count; i++)
		{
			if (_City1Scenes[i] == name + "_Level_" + levelNo || _City1Scenes[i] == name + "_level_" + levelNo)
			{
				cityIndex = 0;

			}
		}
		for (int i = 0; i < _City2Scenes.Count; i++)
		{
			if (_City2Scenes[i] == name + "_Level_" + levelNo || _City2Scenes[i] == name + "_level_" + levelNo)
			{
				cityIndex = 1;
			}
		}

		return _environmentScenes[cityIndex];

	}

	public bool isITS(int levelNo)
	{
		for (int i = 0; i < _ITSLevels.Count; i++)
		{
			if (_ITSLevels[i] == name + "_Level_" + levelNo || _ITSLevels[i] == name + "_level_" + levelNo)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// levelNo is 1-based, so 1 reads IntroSettings[0]. A value of 0, a negative number or anything
	/// above the array length (20 by default) gives an empty string.
	/// </summary>
	public string GetIntroTexts(int levelNo)
	{
		if (levelNo <= this.IntroSettings.Length && levelNo > 0)
		{
			return IntroSettings[levelNo - 1].IntroText;

		}
		return string.Empty;
	}
	
	public int GetIntroAnimNo(int levelNo)
	{
		if (levelNo <= this.IntroSettings.Length && levelNo > 0)
		{
			return IntroSettings[levelNo - 1].AnimNo;

		}
		return 0;
	}

	

	/// <summary>
	/// A BUS request always passes. Any other category passes only when this chapter's category is
	/// not BUS, so a BUS chapter rejects every other category.
	/// </summary>
	public bool isVehicleCategory(VehicleCategory vCategory)
	{
		if (vCategory == VehicleCategory.BUS)
		{
			return true;
		}
		else if (vCategory != VehicleCategory.BUS && this._vehicleCategory != VehicleCategory.BUS )
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	

}
