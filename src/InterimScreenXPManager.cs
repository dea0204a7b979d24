/*
 * Runs the XP step of the interim screen. It computes the XP level from the star total. When the
 * whole level exceeds the one saved under "currentXPValue", it turns the banner off, shows the XP
 * panel, animates the bar and offers a coin bonus. The new whole level is then saved, so the panel
 * appears only when the level rises. Chapter and car unlocks follow, each saved to player prefs.
 * StartXPAnim, also reachable through the static _inst, starts the animation; GiveBonus pays the
 * bonus and closes the panel one second later.
 */
using System.Collections;
using System.Collections.Generic;
using GameFramework.GameStructure;
using GameFramework.GameStructure.Worlds.ObjectModel;
using Prime31;
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;

public class InterimScreenXPManager : MonoBehaviour {

	/// <summary>
	/// Holds the first instance to start; later instances leave it unchanged. StartXPAnim reaches
	/// the animation through it.
	/// </summary>
	public static InterimScreenXPManager _inst;
	public GameObject XPPanel;
	[Space (10)]
	public Slider XPFillSlider;
	public Text XPLevelText;
	public Text BonusCoinsText;
	public GameObject okButton;
	public GameObject XPBarGlow;
	float xpLevel;
	int xpLevelUP;
	float xpLevelInc;
	GameObject interimCar;
	[Space (10)]
	public int duration = 3;

	// Use this for initialization
	void Start () {
		if (_inst == null) {
			_inst = this;
		}
		XPFillSlider.value = RALVENIXGameConstants.previousXPFloat;
		xpLevelInc = RALVENIXGameConstants.previousXPFloat;
		xpLevel = RALVENIXGameConstants.totalStarCount * RALVENIXGameConstants.XPMultiplier; // calculate the increment value based on stars earned
		// The total is the whole part plus one, so 3.46 XP gives 4; the unlock checks compare
		// against it.
		RALVENIXGameConstants.totalXPCount = (int) xpLevel +1; // Total XP count
		// Invariant two-decimal text splits the level: 3.456 becomes "3.46", giving xpLevelUP 3.
		string xpLevelText = xpLevel.ToString ("0.00", CultureInfo.InvariantCulture);
		string[] xpLevelParts = xpLevelText.Split('.');
		xpLevelUP = int.Parse (xpLevelParts[0]);
		float sliderIncValue = float.Parse ("." + xpLevelParts[1], CultureInfo.InvariantCulture);
		// The bonus text and the panel appear here only when the whole level exceeds the one saved
		// by an earlier run, or 0 if there is none. For example, a saved 2 with xpLevelUP 3 shows
		// them, but a saved 3 does not.
		BonusCoinsText.gameObject.SetActive (xpLevelUP > P31Prefs.getInt("currentXPValue", 0));
		if (xpLevelUP > P31Prefs.getInt("currentXPValue", 0)) {
			RALVENIXAdHelper.ToggleBanner (false);
			XPPanel.SetActive (true);
			StartXPAnim ();
			RALVENIXGameConstants.isIntroXPAnimPlayed = true;
			// StartXPAnim must come first. StartCoroutine runs XPProgress up to its first yield at
			// once, so previousXPFloat and previousXP already hold its updated values when this
			// block reads them.
			float previousXPFloat = RALVENIXGameConstants.previousXPFloat;
			float totaltarget = previousXPFloat + (xpLevel - RALVENIXGameConstants.previousXP);
			RALVENIXGameConstants.previousXPFloat = totaltarget;
			if (RALVENIXGameConstants.previousXPFloat >= 1) { // if slider value is greater than 1, set it to fraction
				RALVENIXGameConstants.previousXPFloat--;
			}
			RALVENIXGameConstants.previousXP = xpLevel;
			// The first VehicleControl object found in the scene is deactivated.
			if (GameObject.FindObjectOfType <VehicleControl> () != null) {
				interimCar = GameObject.FindObjectOfType <VehicleControl> ().gameObject;
				interimCar.SetActive (false);
			}
			// The bonus is truncated to whole tens, so a product of 257 gives 250.
			RALVENIXGameConstants.XPLevelBonus = (int)(RALVENIXGameConstants.totallevelCoinsEarnedMultiplied * RALVENIXGameConstants.XPBonusMultiplier / 10) * 10; // calculate and show XP bonus
			BonusCoinsText.text = RALVENIXGameConstants.XPLevelBonus.ToString();
		} else {
			// Clearing the flag lets CalculateXP play the animation in the GameOver scene.
			RALVENIXGameConstants.isIntroXPAnimPlayed = false;
		}
		// The level is saved on every run, so the next run shows the panel only after another
		// whole-level rise.
		P31Prefs.setInt ("currentXPValue", xpLevelUP);
		RALVENIXGameConstants.previousXPInterimInt = xpLevelUP;
		// Levels display one-based, so xpLevelUP 0 shows as 1.
		XPLevelText.text = (1 + xpLevelUP).ToString();
		CheckForChapterUnlock (); //Check if chapter should be unlocked
		CheckForCarUnlock (); //Check if any car should be unlocked
	}

	/// <summary>
	/// Sets the intro flag and starts XPProgress with the XP gained since previousXP; the flag is
	/// cleared when the animation ends.
	/// </summary>
	public void StartXPAnim () {
		RALVENIXGameConstants.isIntroXPAnimPlayed = true;
		StartCoroutine ("XPProgress", (xpLevel - RALVENIXGameConstants.previousXP));
	}

	/// <summary>
	/// This is the same wrap-around animation as in CalculateXP. Starting from 0.8 with a gain of
	/// 0.5, totaltarget is 1.3 and 0.3 is saved. Once the lerp passes 0.99, the bar restarts from 0
	/// toward 0.3 and the level label is refreshed.
	/// </summary>
	IEnumerator XPProgress (float target)
	{
		RALVENIXAdHelper.ToggleBanner (false);
		Debug.Log ("XP target " + target);
		Debug.Log ("XP previousXPFloat " + RALVENIXGameConstants.previousXPFloat);
		XPBarGlow.SetActive (true);
		float start = RALVENIXGameConstants.previousXPFloat;
		float totaltarget = start + target;
		RALVENIXGameConstants.previousXPFloat = totaltarget;
		if (RALVENIXGameConstants.previousXPFloat > 1) { // if slider value is greater than 1, set it to fraction
			RALVENIXGameConstants.previousXPFloat--;
		}
		// Later gains are measured from this level.
		RALVENIXGameConstants.previousXP = xpLevel;
		float timer = 0;
		// The last frame uses a progress below 1, so the bar stops just short of its target.
		while(timer < duration) {
			var progress =  timer / duration;
			xpLevelInc = Mathf.Lerp(start, totaltarget, progress);
			if (xpLevelInc > 0.99f) {
				start = 0; // when slider value reaches max, reset the slider to 0
				totaltarget--;
				XPLevelText.text = (1 + xpLevelUP).ToString();
			}
			XPFillSlider.value = xpLevelInc;
			yield return null;
			timer += Time.deltaTime;
		}
		Debug.Log ("XP previousXPFloat " + RALVENIXGameConstants.previousXPFloat);
		Debug.Log ("XP totaltarget " + totaltarget);
		XPBarGlow.SetActive (false);
		// The OK button is shown once the animation finishes, and the intro flag is cleared after
		// it.
		okButton.SetActive (true);
		RALVENIXAdHelper.ToggleBanner (false);
		RALVENIXGameConstants.isIntroXPAnimPlayed = false;
	}

	/// <summary>
	/// Unlocks every locked world whose XPValueToUnlock is at most totalXPCount, casting each to
	/// DA2Chapter. Unlike CalculateXP, it also logs world 1 and adds a chapter_unlock event with
	/// the source interim_screen. Keys and names use the GameMode whose value is world.Number minus
	/// 1.
	/// </summary>
	void CheckForChapterUnlock () {
		foreach (World world in GameManager.Instance.Worlds.Items) {
			if (((DA2Chapter)world).XPValueToUnlock <= RALVENIXGameConstants.totalXPCount && !world.IsUnlocked) {
				world.IsUnlocked = true;
				world.UpdatePlayerPrefs ();
				P31Prefs.setBool (RALVENIXGameConstants.KEY_ISCHAPTERUNLOCKED + ((GameMode)(world.Number-1)).ToString(), true);
				PlayerPrefs.Save ();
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
				RALVENIXFirebaseHelper.LogFireBaseEvent ("chapter_unlock", "chapter_name", RALVENIXGameConstants.gameModePlayed.ToString ().ToLower (), false);
				if (RALVENIXGameConstants.gameModePlayed == GameMode.Academy) {
					RALVENIXFirebaseHelper.LogFireBaseEvent ("chapter_unlock", "chapter_played", RALVENIXGameConstants.difficultyPlayed.ToString ().ToLower (), false);
				} else if (RALVENIXGameConstants.gameModePlayed == GameMode.Extreme) {
					RALVENIXFirebaseHelper.LogFireBaseEvent ("chapter_unlock", "chapter_played", "extreme", false);
				} else {
					RALVENIXFirebaseHelper.LogFireBaseEvent ("chapter_unlock", "chapter_played", "day", false);
				}
				RALVENIXFirebaseHelper.LogFireBaseEvent ("chapter_unlock", "current_level_played", RALVENIXGameConstants.LastPlayedLevelNo, false);
				RALVENIXFirebaseHelper.LogFireBaseEvent ("chapter_unlock", "source", "interim_screen", false);
				RALVENIXFirebaseHelper.LogFireBaseEvent ("chapter_unlock", "chapter_unlocked", ((GameMode)(world.Number-1)).ToString().ToLower(), false);
				RALVENIXFirebaseHelper.LogFireBaseEvent ("chapter_unlock", "action", "xp", true);
			}
		}
	}

	/// <summary>
	/// Pays XPLevelBonus into the coin balance and into CoinsEarned, logs the payment, and closes
	/// the panel one second later.
	/// </summary>
	public void GiveBonus () {
		// Paid once: a press while the panel waits to close does nothing.
		if (IsInvoking ("CloseXpPanel")) {
			return;
		}
		// Removes the particle effect spawned by the ParticleSpawner, if there is one.
		if (FindObjectOfType<ParticleSpawner> ().spawnedParticle) {
			Destroy (FindObjectOfType<ParticleSpawner> ().spawnedParticle);
		}
		ScoreManager.UpdateCoinBalance (RALVENIXGameConstants.XPLevelBonus);
		RALVENIXGameConstants.CoinsEarned += RALVENIXGameConstants.XPLevelBonus;
		RALVENIXFirebaseHelper.LogFireBaseEvent ("xp_levelup_screen", "chapter_name", RALVENIXGameConstants.gameModePlayed.ToString ().ToLower (), false);
		if (RALVENIXGameConstants.gameModePlayed == GameMode.Academy) {
			RALVENIXFirebaseHelper.LogFireBaseEvent ("xp_levelup_screen", "chapter_played", RALVENIXGameConstants.difficultyPlayed.ToString ().ToLower (), false);
		} else if (RALVENIXGameConstants.gameModePlayed == GameMode.Extreme) {
			RALVENIXFirebaseHelper.LogFireBaseEvent ("xp_levelup_screen", "chapter_played", "extreme", false);
		} else {
			RALVENIXFirebaseHelper.LogFireBaseEvent ("xp_levelup_screen", "chapter_played", "day", false);
		}
		RALVENIXFirebaseHelper.LogFireBaseEvent ("xp_levelup_screen", "current_level_played", RALVENIXGameConstants.LastPlayedLevelNo, false);
		RALVENIXFirebaseHelper.LogFireBaseEvent ("xp_levelup_screen", "coins_collected", RALVENIXGameConstants.XPLevelBonus.ToString (), true);
		// While this call is pending, IsInvoking returns true, and that is what the guard at the
		// top checks.
		Invoke ("CloseXpPanel", 1f);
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
						Debug.Log(CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName + " Car XP " + CarDynamicData.carDynamicData.SortedDynamicCars[i]._XPValue + ": Total XP " + RALVENIXGameConstants.totalXPCount);
						// The car is copied, changed and stored back at index i; for a struct
						// element, editing the copy alone would leave the list unchanged.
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

	/// <summary>
	/// Hides the XP panel and turns the banner back on after Start and XPProgress turned it off.
	/// </summary>
	public void CloseXpPanel () {
		XPPanel.SetActive (false);
		RALVENIXAdHelper.ToggleBanner (true);
	}
}
