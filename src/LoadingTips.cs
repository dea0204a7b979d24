/*
 * Animates a loading bar. Update grows the fill by an increasing amount each frame until it passes
 * 0.7. At that point it starts the level load through LevelDataManager and then jumps the bar by
 * random amounts every 0.6 s until it reaches 1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LoadingTips : MonoBehaviour
{
	public Text loadingPercentage;
	private int loadingInt;
	public Image LoadingBarFill;
	private float loadingfloat;
	private float t;
	private bool startLoadingAnim;

	private void Start ()
	{
		Time.timeScale = 1;
		startLoadingAnim = true;
	}

	void Update () {
		if (startLoadingAnim) {
			ShowLoadingAnim();
		}
	}



	void ShowLoadingAnim()
	{
		// The per-frame increment is 0.8 × t, and t grows by 0.0006 per frame. The fill after n
		// frames is 0.00024·n(n−1), so it passes 0.7 after about 55 frames.
		LoadingBarFill.fillAmount += Mathf.Lerp(0,0.8f, t);
		loadingPercentage.text = ((int)(LoadingBarFill.fillAmount * 100)).ToString() + "%";
		t += 0.0006f;
		if (LoadingBarFill.fillAmount > 0.7f) {
			startLoadingAnim = false;
			// The first call comes at once, then one every 0.6 s.
			InvokeRepeating("StartLoading", 0, 0.6f);
		    LevelDataManager.instance.LoadLevelForLoading(RALVENIXGameConstants.LevelSceneToLoad);
		}
	}

	void StartLoading()
	{
		loadingfloat = LoadingBarFill.fillAmount;
		loadingfloat += UnityEngine.Random.Range(0f, 0.2f);
		
		// A value of 0.9 or more snaps to full and stops the repeats; for example, 0.75 + 0.18 =
		// 0.93 becomes 1.
		if (loadingfloat >= 0.9f)
		{
			loadingfloat = 1f;
			CancelInvoke("StartLoading");
		}
		LoadingBarFill.fillAmount = loadingfloat;
		loadingPercentage.text = ((int)(LoadingBarFill.fillAmount * 100)).ToString() + "%";
	}

}
