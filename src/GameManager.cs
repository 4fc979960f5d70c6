/*
 * Counts one run's score, diamonds and gifts, and updates their on-screen text as each is counted.
 * At game over it shows the end panels and compares the score to the stored best. It also adds the
 * run's diamonds and gifts to running totals kept in PlayerPrefs. The play count in UIFncs decides
 * whether the rate prompt replaces the game over panel and whether an interstitial ad is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

	[HideInInspector]
	public int score;
	[HideInInspector]
	public int highestScore;
	public static string totalDiamondKEY = "totaldiamonds";
	[HideInInspector]
	public int currDiamonds;
	[HideInInspector]
	public int totalDiamonds;

	public static string totalGiftsDeliveredKEY = "totalGiftsDelivered";
	[HideInInspector]
	public int currGiftsDelivered;
	[HideInInspector]
	public int totalGiftsDelivered;

	public bool gameOver;

	public static int timesPlayed;

	public AudioSource[] allAudios;

	public Text scoreTxt, bestScoreTxt, newBestTxt, GameOverScoreTxt, currDiamondTxt, currGiftTxt,finalDiamondTxt,
				finalGiftTxt;
	public GameObject gameOverPanel, rateUsPanel, tapInfo, soundBtn;
	public AudioSource GameOverSound, gameOverMusic, bgMusic, newBestSound;

	public float coinPitch = 1f, giftPitch = 1f;

	void Start () {
		// GAMEOVER adds to these loaded totals and saves the result, so they must be read before
		// any game over or the stored totals would be replaced by one run's counts.
		totalGiftsDelivered = PlayerPrefs.GetInt (totalGiftsDeliveredKEY, 0);
		totalDiamonds = PlayerPrefs.GetInt (totalDiamondKEY, 0);
	}

  	public void ScoreUp () {
		score++;
		scoreTxt.text = string.Empty + score;
	}

	public void DiamondUp () {
		currDiamonds++;
		currDiamondTxt.text = string.Empty + currDiamonds;
		finalDiamondTxt.text = string.Empty + currDiamonds;
	}

	public void GiftUp () {
		currGiftsDelivered++;
		currGiftTxt.text = string.Empty + currGiftsDelivered;
		finalGiftTxt.text = string.Empty + currGiftsDelivered;
	}

	public void FirstTap () {
		soundBtn.SetActive (false);
		tapInfo.SetActive (false);
		scoreTxt.gameObject.SetActive (true);
	}

	public void PlayCoin () {
		// Requires allAudios to hold at least seven entries. Pitch is set on every call, so a
		// changed coinPitch applies to the next coin sound.
		allAudios [5].pitch = coinPitch;
		allAudios [5].Play ();
	}

	public void PlayGift () {
		allAudios [6].pitch = giftPitch;
		allAudios [6].Play ();
	}

	public void GAMEOVER () {
		gameOverMusic.Play ();
		bgMusic.Stop ();

		// TotalPlayedTimes rises by one per restart, so counts 0, 5, 10 and so on show the rate
		// prompt instead of the game over panel.
		if (UIFncs.TotalPlayedTimes % 5 == 0) {
			rateUsPanel.SetActive (true);
		} else {
			gameOverPanel.SetActive (true);
		}


		GameOverSound.Play ();
		soundBtn.SetActive (true);
		GameOverScoreTxt.text = string.Empty + score;

		// The previous best is read before any write, so a new best is saved while highestScore
		// keeps the old value. A tie is not a new best.
		highestScore = PlayerPrefs.GetInt (UIFncs.HighestScoreKEY, 0);

		if (score > highestScore) {
			PlayerPrefs.SetInt (UIFncs.HighestScoreKEY, score);
			newBestTxt.gameObject.SetActive (true);
			newBestSound.Play ();
		} else {
			bestScoreTxt.gameObject.SetActive (true);
			bestScoreTxt.text = "Best : " + highestScore;
		}
		// The totals are saved on every call, so calling GAMEOVER twice in one run would add this
		// run's counts twice.
		totalDiamonds += currDiamonds;
		PlayerPrefs.SetInt (totalDiamondKEY , totalDiamonds);

		totalGiftsDelivered += currGiftsDelivered;
		PlayerPrefs.SetInt (totalGiftsDeliveredKEY , totalGiftsDelivered);
		scoreTxt.gameObject.SetActive (false);

		// Even counts show an ad, so count 0 or 10 shows both the rate prompt and an ad.
		if (UIFncs.TotalPlayedTimes % 2 == 0) {
			UIFncs.ShowInterstitalAds ();
		}
	}

}
