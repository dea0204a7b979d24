/*
 * Downloads the promotion images listed in a remote JSON document and caches them on disk, saving
 * each promo's image, click and campaign strings to PlayerPrefs. One persistent instance
 * subscribes to scene loads and restarts the download on each load until a promo has been cached
 * or found unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.IO;
using System;

public class RALVENIXYoYocaching : MonoBehaviour
{
	public static RALVENIXYoYocaching yoyo;
	private RawImage yoyoImage;
	public static bool yoyoLoaded;
	public static string yoyoClickURL;
	/// <summary>
	/// Cleared before each add, so it holds only the image just written.
	/// </summary>
	private Dictionary<int,byte[]> savedYoYos = new Dictionary<int,byte[]> ();

	void Awake(){
		if(yoyo == null){
			DontDestroyOnLoad(this.gameObject);
			yoyo = this;
			// Only the kept instance subscribes, so a destroyed duplicate never receives scene
			// loads.
			SceneManager.sceneLoaded+=OnSceneLoaded;
		}
		else if(yoyo != this){
			Destroy(this.gameObject);
		}
	}

	void Start(){
		StartCoroutine("FatchDynamicyoyo");
	}

	public bool GetLoadedSceneByName(string name){
		for(int i = 0; i<SceneManager.sceneCount;i++){
			if(SceneManager.GetSceneAt(i).name == name)
			{
				return true;	
			}
		}	
		return false;
	}

	void OnSceneLoaded(Scene scene, LoadSceneMode mode ){
		if(!yoyoLoaded){
			Debug.Log("<UPSELL CACHING> START");
			CheckForYoYo();
		}
	}

	public void CheckForYoYo(){
		StartCoroutine("FatchDynamicyoyo");
	}

	IEnumerator FatchDynamicyoyo(){
		// Waits frame by frame until Unity's cache system reports ready.
		while(!Caching.ready)
		{
			yield return null;
		}

			if (Application.internetReachability != NetworkReachability.NotReachable) {
				WWW request = new WWW(RALVENIXGameConstants.dynamicDataLink);
				yield return request;
				if (request.error == null) {
					Hashtable jsonData = (Hashtable)MiniJSON.jsonDecode (request.text);
					Hashtable result = jsonData ["result"] as Hashtable;
					if (result != null) {
						Hashtable data = result ["ingame_multi_promo"] as Hashtable;
						if (data != null) {
							// JSON keys start at "1" while storage suffixes start at 0, so key "1"
							// is saved as yoyo_image_url0 and as file yoyoImg_0.yoyo.
							for (int i = 0; i < data.Count; i++) {
								Hashtable promo = data [(i + 1).ToString ()] as Hashtable;
								// A promo whose image URL matches the stored one is skipped and
								// still counts as loaded.
								if (promo != null && PlayerPrefs.GetString ("yoyo_image_url" + i) != promo ["image_url"].ToString ()) {
									WWW www_yoyoImage = new WWW (promo ["image_url"].ToString ());
									yield return www_yoyoImage;
									// The click and campaign URLs are requested too, but only
									// their strings are stored.
									WWW www_yoyoClickurl = new WWW (promo ["click_url"].ToString ());
									yield return www_yoyoClickurl;
									WWW www_yoyoType = new WWW (promo ["campaign"].ToString ());
									yield return www_yoyoType;
									// On an image error nothing is stored, so the next scene load
									// downloads it again.
									if (string.IsNullOrEmpty (www_yoyoImage.error)) {
										yoyoLoaded = true;
										PlayerPrefs.SetInt("yoyoCount",data.Count);
										PlayerPrefs.SetString ("yoyo_image_url" + i, promo ["image_url"].ToString ());
										PlayerPrefs.SetString ("yoyo_click_url" + i, promo ["click_url"].ToString ());
										PlayerPrefs.SetString ("yoyo_type" + i, promo ["campaign"].ToString ());
										savedYoYos.Clear();
										savedYoYos.Add(i,www_yoyoImage.texture.EncodeToPNG());
										// The texture is re-encoded as PNG and saved under a .yoyo
										// name in the persistent data folder.
										File.WriteAllBytes(Application.persistentDataPath +  "/yoyoImg_" + i + ".yoyo", savedYoYos[i]);
									} else {
										yield return null;
									}
									www_yoyoImage.Dispose ();
									www_yoyoClickurl.Dispose ();
									www_yoyoType.Dispose ();
								}else{
									yoyoLoaded = true;
								}
							}
						}
					}
				}
			}
	}
}
