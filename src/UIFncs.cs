/*
 * Holds the static play count and best-score key that GameManager reads, and restores the saved
 * sound setting on Awake. It also handles button actions: restart, sound toggling, and opening
 * external links after logging them to analytics. Sound is stored as 1 or 0 under musicToggleKEY,
 * defaults to on, and is applied by activating or deactivating soundsObj.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFncs : MonoBehaviour {

	public static int TotalPlayedTimes;

	public static string musicToggleKEY = "MusicOn/Off";

	public Sprite musicOn, musicOff;
	public Button SoundOnOffBtn;
	public GameObject soundsObj;

	public static string HighestScoreKEY = "HS";

	public string moreGamesLink, rateUSLink, newGameString = string.Empty;
	bool sound = true;

	void Awake () {
		// Runs on every scene load, including each restart, so an interstitial is requested each
		// time.
		AdmobAd.Instance().LoadInterstitialAd(true);

		if (PlayerPrefs.GetInt (musicToggleKEY, 1) == 0) {
			sound = false;
			soundsObj.SetActive (false);
			SoundOnOffBtn.GetComponent<Image> ().sprite = musicOff;
		} else {
			sound = true;
			soundsObj.SetActive (true);
			SoundOnOffBtn.GetComponent<Image> ().sprite = musicOn;
		}
	}

	public void restart () {
		// The count is static, so it survives the scene reload below.
		TotalPlayedTimes++;
		Application.LoadLevel (Application.loadedLevel);
	}

	public static void ShowInterstitalAds () {
		AdmobAd.Instance ().ShowInterstitialAd ();
		// Requests the next interstitial right after showing the current one.
		AdmobAd.Instance().LoadInterstitialAd (true);
	}

	public void MoreGames () {
		GoogleAnalytics.instance.LogScreen ("More Games!");
		Application.OpenURL (moreGamesLink);
	}

	public void NewGame () {
		GoogleAnalytics.instance.LogScreen ("New Game Link Clicked!");
		Application.OpenURL (newGameString);
	}

	public void RateUs () {
		GoogleAnalytics.instance.LogScreen ("Rate Us!");
		Application.OpenURL (rateUSLink);
	}

	public void toggleSound () {
		// Each call flips the state and saves it, keeping the button sprite, soundsObj and stored
		// value in step.
		if (sound) {
			
			SoundOnOffBtn.GetComponent<Image>().sprite = musicOff;
			sound = false;
			soundsObj.SetActive (false);
			PlayerPrefs.SetInt (musicToggleKEY, 0);
		} else {
			SoundOnOffBtn.GetComponent<Image>().sprite = musicOn;
			sound = true;
			soundsObj.SetActive (true);
			PlayerPrefs.SetInt (musicToggleKEY, 1);
		}
	}
}
