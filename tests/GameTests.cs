/*
 * Drives level 0 without a window, with one fresh Round per xUnit test: the constructor points
 * PlayerPrefs at a new temporary file, zeroes the played-times count, seeds the random numbers
 * with 1, captures console output and loads the level. Tests then press keys, run Engine.Frame,
 * and check component state, saved values and the sound, ad, analytics and open lines counted in
 * the capture. Input, Time, the engine's object lists and the settings path are static, so the
 * assembly turns off parallel runs. A level reload destroys the old objects, so Attach must run
 * again before gm, zz or runner are read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Loads level 0 as the start program does, from a fresh saved-settings file, and drives it.
public abstract class Round {
	protected StringWriter output = new StringWriter ();
	protected GameManager gm;
	protected ZigZagMovement zz;
	protected Transform runner;

	protected Round () {
		PlayerPrefs.path = Path.GetTempFileName ();
		// The count is static and would otherwise carry over from earlier tests.
		UIFncs.TotalPlayedTimes = 0;
		UnityEngine.Random.InitState (1);
		Console.SetOut (output);
		Level.Register ();
		Application.LoadLevel (0);
		Attach ();
	}

	protected void Attach () {
		gm = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		zz = GameObject.Find ("Runner").GetComponent<ZigZagMovement> ();
		runner = zz.transform;
	}

	/// <summary>
	/// Each press needs a frame of its own, because the engine clears pressed keys at the end of
	/// every frame; Tap(2, 1) runs three frames.
	/// </summary>
	protected void Tap (int times = 1, int frames = 0) {
		for (int i = 0; i < times; i++) {
			Input.Press (KeyCode.Mouse0);
			Engine.Frame ();
		}
		Frames (frames);
	}

	protected void Frames (int count) {
		for (int i = 0; i < count; i++)
			Engine.Frame ();
	}

	protected UIFncs ui => GameObject.Find ("UI").GetComponent<UIFncs> ();
	protected Vector3 velocity => zz.GetComponent<Rigidbody> ().velocity;

	/// <summary>
	/// Reads activeSelf, so a child counts as shown even while a parent is inactive.
	/// </summary>
	protected bool Shown (Transform t, int child) => t.GetChild (child).gameObject.activeSelf;
	protected int Count (string line) => output.ToString ().Split ('\n').Count (l => l.TrimEnd () == line);

	// The items of the piece at (-10, -40), with one of them shown from here on.
	protected Transform Items (int show) {
		// The first piece laid by Build, matched by exact coordinates; its child 0 is Items.
		var items = Object.FindObjectsOfType<BoxCollider> ().First (c => c.name == "Piece" && c.transform.position is { x: -10, z: -40 }).transform.GetChild (0);
		items.GetChild (show).gameObject.SetActive (true);
		return items;
	}

	protected void Lay (GameObject chunk, float z) => Object.Instantiate (chunk, new Vector3 (-10, -4.25f, z), Quaternion.identity);
}

public class RunTests : Round {
	[Fact]
	public void FirstTapStartsTheRunAlongMinusZ () {
		Tap (1, 1);
		Assert.False (gm.tapInfo.activeSelf || gm.soundBtn.activeSelf);
		Assert.True (gm.scoreTxt.gameObject.activeSelf);
		Assert.Equal (new Vector3 (0, 0, -15), velocity);
	}

	[Fact]
	public void EachTapScoresAndTurnsTheRunnerAndItsModel () {
		Tap (2, 1);
		Assert.Equal ("2", gm.scoreTxt.text);
		Assert.Equal (new Vector3 (-15, 0, 0), velocity);
		// -0.7071 is sin(-45°), the y part of a -90° turn about the up axis; a y of 1 is a half
		// turn.
		Assert.Equal (-0.7071f, runner.GetChild (0).rotation.y, 3);
		Tap (1, 1);
		Assert.Equal (1f, runner.GetChild (0).rotation.y, 3);
	}

	[Fact]
	public void TenthPointChangesColoursSpeedAndMusicFifthCuesTheAnimator () {
		Tap (9, 10);
		Tap (1, 1);
		Assert.Equal ((Color)new Color32 (255, 195, 0, 1), zz.bigWallMat.color);
		Assert.Equal ((Color)new Color32 (0, 255, 255, 1), zz.smallWallMat.color);
		Assert.Equal (new Vector3 (-17, 0, 0), velocity);
		Assert.Equal (1, Count ("sound: Music 1"));
		Assert.True (zz.unityChanAnim.GetBool ("Next"));
		Frames (5);
		Assert.False (zz.unityChanAnim.GetBool ("Next"));
	}

	[Fact]
	public void TrackIsLaidFiveApartUntilTwentyFiveAhead () {
		Tap (1, 40);
		var pieces = Object.FindObjectsOfType<BoxCollider> ().Where (c => c.name == "Piece").Select (c => c.transform.position).ToList ();
		foreach (var p in pieces.Where (p => p.z != -40))
			Assert.Contains (pieces, q => q - p is { x: 5, z: 0 } or { x: 0, z: 5 });
		Assert.InRange (Vector3.Distance (runner.position, zz.lastCube.transform.position), 25, 30);
	}

	// Stands the runner over the last piece, so that the next one is laid.
	Transform LayNext () {
		runner.position = zz.lastCube.transform.position + new Vector3 (0, 10, 0);
		Frames (1);
		return zz.lastCube.transform;
	}

	[Fact]
	public void PiecesShowGiftsAndCrowdsAtTheCodesOddsAndTwentiethPointsLayChunksByTurns () {
		var items = Enumerable.Range (0, 600).Select (i => LayNext ().GetChild (0)).ToList ();
		// Of 600 pieces, 70 to 130 is about one in six with a gift, and 250 to 350 about one in
		// two with a crowd.
		Assert.InRange (items.Count (t => Shown (t, 0)), 70, 130);
		Assert.InRange (items.Count (t => Shown (t, 2) || Shown (t, 3)), 250, 350);
		gm.score = 20;
		Assert.Equal (new[] { "BigChunk", "Piece", "DropChunk", "Piece", "BigChunk" }, Enumerable.Range (0, 5).Select (i => LayNext ().name));
	}

	[Fact]
	public void CameraEasesAfterTheRunnerAtItsOwnHeight () {
		var camera = GameObject.Find ("Main Camera").transform;
		Tap (1, 20);
		Assert.Equal (new Vector3 (-10, 20, 0), camera.position with { z = 0 });
		// After 21 frames at 0.3 units each, the runner is near z -26.3; the camera has moved
		// toward it but stays at least 0.5 behind.
		Assert.InRange (camera.position.z, runner.position.z + 0.5f, -20.5f);
	}

	[Fact]
	public void DestroyerFollowsItsBeaconAndClearsWhatEntersIt () {
		// Moving the runner by (-15, 0, -5) takes Beacon from (15, 0, 5) to the origin; the
		// 20-unit Destroyer following it then spans -10 to 10 and overlaps the Lane at x -10 to
		// -7.5, z -10 to -2.5.
		runner.position = new Vector3 (-25, 0, -25);
		Frames (2);
		Assert.InRange (Vector3.Distance (runner.GetChild (1).position, GameObject.Find ("Destroyer").transform.position), 0, 0.5f);
		Assert.Null (GameObject.Find ("Lane"));
	}

	[Fact]
	public void RunnerLogsItsSceneToAnalytics () {
		Frames (1);
		Assert.Equal (1, Count ("analytics: Mannequin Scene"));
	}
}

public class PickupTests : Round {
	[Fact]
	public void DiamondPlaysTheCoinShowsItsEffectAndCounts () {
		// 71 frames at 0.3 units each carry the runner about 21 units from z -20, past the diamond
		// at z -40.
		Tap (1, 70);
		var holder = Items (1).GetChild (1);
		Assert.Equal (1, Count ("sound: Coin 1"));
		Assert.True (!Shown (holder, 0) && Shown (holder, 1));
		Assert.Equal ("11", gm.currDiamondTxt.text + gm.finalDiamondTxt.text);
	}

	[Fact]
	public void DropDeliversGiftOpensAndThePitchClimbsUntilASecondAfterTheLast () {
		Frames (1);
		var gift = Items (0).GetChild (0);
		// The copy's Drop lands at (-15, 0, -30), its 15-wide box covering x -22.5 to -7.5 across
		// the runner's line at x -10, so it is met after about 10 units, before the gift piece at
		// z -40.
		Lay (zz.DropChunk, -30);
		var drop = Object.FindObjectsOfType<Collider> ().First (c => c.tag == "drop").transform;
		Tap (1, 40);
		Assert.Equal (1, Count ("sound: Gift 1"));
		Assert.True (!Shown (drop, 0) && Shown (drop, 1) && Shown (drop, 2));
		Assert.Equal ("11", gm.currGiftTxt.text + gm.finalGiftTxt.text);
		Frames (30);
		Assert.Equal (1, Count ("sound: Gift 1.1"));
		Assert.True (Shown (gift, 0) && !Shown (gift, 1) && !Shown (gift, 2));
		Frames (20);
		Assert.Equal (1.2f, gm.giftPitch, 3);
		Frames (40);
		Assert.Equal (1f, gm.giftPitch);
	}

	[Fact]
	public void CrowdCheers () {
		Frames (1);
		Items (2);
		Tap (1, 70);
		Assert.Equal (1, Count ("sound: Cheer 1"));
	}
}

public class RoundEndTests : Round {
	[Fact]
	public void OffTheTrackEndsTheRoundOnceWithANewBest () {
		// The second tap turns the runner toward -x at 0.3 units a frame, so it leaves the Lane's
		// x -12.5 to -7.5 after about 9 of the 20 frames, with no solid track below.
		Tap (2, 20);
		Assert.Equal ((1, 1), (Count ("sound: GameOverMusic 1"), Count ("sound: NewBest 1")));
		Assert.False (gm.bgMusic.isPlaying || gm.scoreTxt.gameObject.activeSelf);
		Assert.Equal ("2", gm.GameOverScoreTxt.text);
		Assert.True (gm.newBestTxt.gameObject.activeSelf);
		Assert.Equal (2, PlayerPrefs.GetInt (UIFncs.HighestScoreKEY, 0));
	}

	[Fact]
	public void WallEndsTheRoundOnceShowingTheUnbeatenBestAndAddingFindsToTheTotals () {
		PlayerPrefs.SetInt (UIFncs.HighestScoreKEY, 5);
		PlayerPrefs.SetInt (GameManager.totalDiamondKEY, 3);
		PlayerPrefs.SetInt (GameManager.totalGiftsDeliveredKEY, 4);
		Application.LoadLevel (0);
		Attach ();
		Lay (zz.DropChunk, -30);
		Lay (zz.bigChunk, -50);
		Tap (1, 120);
		// This chunk's wall lands on the runner's spot at y 0, a fresh contact coming after the
		// round has already ended at the first wall.
		Lay (zz.bigChunk, runner.position.z);
		Frames (1);
		Assert.True (zz.santaAnim.GetBool ("hit"));
		Assert.Equal (1, Count ("sound: GameOverMusic 1"));
		Assert.True (gm.bestScoreTxt.gameObject.activeSelf && !gm.newBestTxt.gameObject.activeSelf);
		Assert.Equal ("Best : 5", gm.bestScoreTxt.text);
		Assert.Equal (5, PlayerPrefs.GetInt (UIFncs.HighestScoreKEY, 0));
		Assert.Equal ((4, 5), (PlayerPrefs.GetInt (GameManager.totalDiamondKEY, 0), PlayerPrefs.GetInt (GameManager.totalGiftsDeliveredKEY, 0)));
	}

	[Fact]
	public void RateUsOnEveryFifthCountAndAdsOnEvenCounts () {
		var seen = new List<string> ();
		// Restart raises TotalPlayedTimes, so the six rounds run at counts 0 to 5: rate us at 0
		// and 5, an ad at 0, 2 and 4.
		for (int round = 0; round < 6; round++) {
			int ads = Count ("ad: interstitial shown");
			Tap (2, 20);
			seen.Add ((gm.rateUsPanel.activeSelf ? "rate" : gm.gameOverPanel.activeSelf ? "over" : "none") + (Count ("ad: interstitial shown") - ads));
			ui.restart ();
			Attach ();
		}
		Assert.Equal (new[] { "rate1", "over0", "over1", "over0", "over1", "rate0" }, seen);
	}

	[Fact]
	public void RestartCountsAndReloadsAndReturnReloadsLevelZero () {
		Tap (2, 20);
		ui.restart ();
		Attach ();
		Assert.Equal (1, UIFncs.TotalPlayedTimes);
		Assert.False (gm.gameOver || gm.rateUsPanel.activeSelf);
		// Return reloads level 0 within one frame, and the count stays 1, since only restart
		// raises it.
		Tap ();
		Input.Press (KeyCode.Return);
		Frames (1);
		Attach ();
		Assert.Equal ("0", gm.scoreTxt.text);
		Assert.Equal (1, UIFncs.TotalPlayedTimes);
	}
}

public class MenuTests : Round {
	string icon => ui.SoundOnOffBtn.GetComponent<UnityEngine.UI.Image> ().sprite.name;

	[Fact]
	public void SoundIsOnWhenNothingIsSavedAndTheToggleIsKept () {
		Assert.Equal ("SoundOn", icon);
		ui.toggleSound ();
		Application.LoadLevel (0);
		Attach ();
		Assert.Equal ("SoundOff", icon);
		Tap (2, 20);
		Assert.DoesNotContain ("sound:", output.ToString ());
		ui.toggleSound ();
		Assert.Equal ("SoundOn", icon);
		Assert.NotNull (GameObject.Find ("Sounds"));
		Assert.Equal (1, PlayerPrefs.GetInt (UIFncs.musicToggleKEY, 0));
	}

	[Fact]
	public void LinksLogTheirScreenAndOpen () {
		ui.MoreGames ();
		ui.NewGame ();
		ui.RateUs ();
		// The last WriteLine ends with a newline, which leaves an empty final piece after the
		// split.
		Assert.Equal (new[] { "analytics: More Games!", "open: " + ui.moreGamesLink, "analytics: New Game Link Clicked!",
			"open: " + ui.newGameString, "analytics: Rate Us!", "open: " + ui.rateUSLink, "" }, output.ToString ().Split ('\n'));
	}
}
