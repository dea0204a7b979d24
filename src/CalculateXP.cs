/*
 * Converts the star total into an XP level, shows it on the slider and unlocks chapters and cars
 * whose XP requirement is met. In the GameOver scene, when the intro animation flag is unset, the
 * bar animates from the stored fraction; otherwise it jumps straight to the fraction. Progress is
 * kept in static RALVENIXGameConstants fields and player prefs.
 */
using System.Collections;
using System.Globalization;
using GameFramework.GameStructure;
using GameFramework.GameStructure.Worlds.ObjectModel;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CalculateXP : MonoBehaviour {
	[Space (10)]
	public Slider XPFillSlider;
	public GameObject XPBarGlow;
	int xpLevelUP;
	float xpLevel;
	float xpLevelInc;
	public int duration = 3;

	void Start () {
		XPFillSlider.value = RALVENIXGameConstants.previousXPFloat;
		xpLevel = RALVENIXGameConstants.totalStarCount * RALVENIXGameConstants.XPMultiplier; // calculate the increment value based on stars earned
		// The total is the whole part plus one, so 3.46 XP gives 4; both unlock checks compare
		// against this value.
		RALVENIXGameConstants.totalXPCount = (int) xpLevel +1; // Total XP count
		// Two-decimal invariant text splits the level: 3.456 becomes "3.46", giving xpLevelUP 3
		// and a slider fraction of 0.46.
		string xpLevelText = xpLevel.ToString ("0.00", CultureInfo.InvariantCulture);
		string[] xpLevelParts = xpLevelText.Split('.');
		xpLevelUP = int.Parse (xpLevelParts[0]);
		float sliderIncValue = float.Parse ("." + xpLevelParts[1], CultureInfo.InvariantCulture);
		if (SceneManager.GetActiveScene ().name == "GameOver" && !RALVENIXGameConstants.isIntroXPAnimPlayed) { // xp anim
			StartCoroutine ("XPProgress", (xpLevel - RALVENIXGameConstants.previousXP));
		} else { // when all stars are collected, update the XP
			XPFillSlider.value = sliderIncValue;
			RALVENIXGameConstants.previousXPFloat = sliderIncValue;
			XPBarGlow.SetActive (false);
		}
		CheckForChapterUnlock ();
		CheckForCarUnlock ();
	}

	/// <summary>
	/// Animates over duration seconds and wraps past the top. Starting from 0.8 with a gain of 0.5,
	/// totaltarget is 1.3 and 0.3 is saved; once the lerp passes 0.99, it restarts from 0 toward
	/// 0.3.
	/// </summary>
	IEnumerator XPProgress (float target)
	{
		XPBarGlow.SetActive (true);
		float start = RALVENIXGameConstants.previousXPFloat;
		float totaltarget = start + target;
		RALVENIXGameConstants.previousXPFloat = totaltarget;
		if (RALVENIXGameConstants.previousXPFloat > 1) { // if slider value is greater than 1, set it to fraction
			RALVENIXGameConstants.previousXPFloat--;
		}
		// The next gain is measured from this level.
		RALVENIXGameConstants.previousXP = xpLevel;
		float timer = 0;
		// The last frame uses a progress below 1, so the bar stops just short of its target.
		while(timer < duration) {
			var progress =  timer / duration;
			xpLevelInc = Mathf.Lerp(start, totaltarget, progress);
			if (xpLevelInc > 0.99f) {
				start = 0; // when slider value reaches max, reset the slider to 0
				totaltarget--;
			}
			XPFillSlider.value = xpLevelInc;
			yield return null;
			timer += Time.deltaTime;
		}
		XPBarGlow.SetActive (false);
	}

	/// <summary>
	/// Unlocks every locked world whose XPValueToUnlock is at most totalXPCount, and casts each
	/// world to DA2Chapter. Keys and analytics use the GameMode whose value is world.Number minus
	/// 1.
	/// </summary>
	void CheckForChapterUnlock () {
		foreach (World world in GameManager.Instance.Worlds.Items) {
			if (((DA2Chapter)world).XPValueToUnlock <= RALVENIXGameConstants.totalXPCount && !world.IsUnlocked) {
				world.IsUnlocked = true;
				world.UpdatePlayerPrefs ();
				if (world.Number > 1) { // track only types, discard first chapter unlock
					RALVENIXFirebaseHelper.UserProperty ("unlock_" + (GameMode)(world.Number - 1), "1");
					RALVENIXFirebaseHelper.LogFireBaseEvent ("spend_virtual_currency", "item_name", "chapter_" + (GameMode)(world.Number - 1), false);
					RALVENIXFirebaseHelper.LogFireBaseEvent ("spend_virtual_currency", "virtual_currency_name", "xp", false);
					RALVENIXFirebaseHelper.LogFireBaseEvent ("spend_virtual_currency", "xp", ((DA2Chapter)world).XPValueToUnlock, false);
					RALVENIXFirebaseHelper.LogFireBaseEvent ("spend_virtual_currency", "chapter_name", RALVENIXGameConstants.gameModePlayed.ToString ().ToLower (), false);
					if (RALVENIXGameConstants.gameModePlayed == GameMode.Academy) {
						RALVENIXFirebaseHelper.LogFireBaseEvent ("spend_virtual_currency", "chapter_played", RALVENIXGameConstants.difficultyPlayed.ToString ().ToLower (), false);
					} else if (RALVENIXGameConstants.gameModePlayed == GameMode.Extreme) {
						RALVENIXFirebaseHelper.LogFireBaseEvent ("spend_virtual_currency", "chapter_played", "extreme", false);
					} else {
						RALVENIXFirebaseHelper.LogFireBaseEvent ("spend_virtual_currency", "chapter_played", "day", false);
					}
					RALVENIXFirebaseHelper.LogFireBaseEvent ("spend_virtual_currency", "current_level_played", RALVENIXGameConstants.LastPlayedLevelNo, true);
				}
				// This flag is saved for every world that gets unlocked, including world 1, which
				// skips the analytics above.
				P31Prefs.setBool (RALVENIXGameConstants.KEY_ISCHAPTERUNLOCKED + ((GameMode)(world.Number-1)).ToString(), true);
				PlayerPrefs.Save ();
			}
		}
	}

	/// <summary>
	/// A car unlocks when its _XPValue is at most totalXPCount, it is flagged _UnlockByXP, and no
	/// unlock is saved under its name.
	/// </summary>
	void CheckForCarUnlock () {
		if (CarDynamicData.carDynamicData) {
			for (int i = 0; i < CarDynamicData.carDynamicData.SortedDynamicCars.Count; i++) { // function for car XP unlock
				bool unlockSaved = P31Prefs.getBool (RALVENIXGameConstants.KEY_ISCARUNLOCKED + CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName);
				if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._XPValue <= RALVENIXGameConstants.totalXPCount) {
					if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._UnlockByXP && !unlockSaved) {
						// The car is copied, changed and stored back at index i; for a struct
						// element, editing the copy alone would not change the list.
						_DynamicCarProperties tempCar = CarDynamicData.carDynamicData.SortedDynamicCars[i];
						P31Prefs.setBool (RALVENIXGameConstants.KEY_ISCARUNLOCKED + tempCar._CarName, true);
						PlayerPrefs.Save ();
						tempCar._IsCarUnlocked = true;
						tempCar._UnlockByXP = false;
						tempCar._UnlockByIAP = false;
						tempCar._UnlockByCoin = false;
						CarDynamicData.carDynamicData.SortedDynamicCars [i] = tempCar;
					}
				}
			}
		}
	}
}
