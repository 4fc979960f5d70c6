// The host's part: builds level 0, the scene the scripts expect; art is left blank, prefabs wait inactive.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Level {
	/// <summary>
	/// Replaces the whole level list, so Application.LoadLevel(0) runs Build.
	/// </summary>
	public static void Register () => Application.levels = new List<System.Action> { Build };

	/// <summary>
	/// Sets the position before the parent, so every position passed here is a world place, not an
	/// offset; a null parent leaves a root object.
	/// </summary>
	static GameObject Make (string name, GameObject parent = null, Vector3 position = default, bool active = true) {
		var go = new GameObject (name);
		go.transform.position = position;
		go.transform.parent = parent?.transform;
		go.SetActive (active);
		return go;
	}

	static GameObject Box (string name, GameObject parent, Vector3 position, Vector3 size, string tag = "Untagged", bool trigger = false) {
		var go = Make (name, parent, position);
		go.tag = tag;
		var box = go.AddComponent<BoxCollider> ();
		(box.size, box.isTrigger) = (size, trigger);
		return go;
	}

	static Text Label (string name, string text, GameObject parent = null, bool active = true) {
		var label = Make (name, parent, Vector3.zero, active).AddComponent<Text> ();
		label.text = text;
		return label;
	}

	// A gift or drop; its first child shows after pickup or before delivery.
	static void Swapper (string name, GameObject parent, Vector3 position, Vector3 size) {
		// The tag is the lower-cased name, gift or drop, as Program's map draws them.
		var go = Box (name, parent, position, size, name.ToLower (), true);
		go.SetActive (name == "Drop");
		// The condition reads (i == 0) == isDrop: Drop keeps only child 0 active; for Gift, i = 0
		// gives true == false, so only children 1 and 2 are active.
		for (int i = 0; i < 3; i++)
			Make (name + i, go, position, i == 0 == (name == "Drop"));
	}

	static GameObject Chunk (string name, GameObject parent) {
		var chunk = Make (name, parent);
		Box ("Ground", chunk, new Vector3 (-5, 0, 0), new Vector3 (15, 7, 35));
		return chunk;
	}

	static GameObject Piece (GameObject parent) {
		// Items sit at y 4.25, so in a copy laid at y -4.25 they end at y 0, the runner's height,
		// above the piece's top at -0.75.
		Vector3 top = new Vector3 (0, 4.25f, 0), one = new Vector3 (1, 1, 1);
		var piece = Box ("Piece", parent, Vector3.zero, new Vector3 (5, 7, 5));
		// Creation order fixes the child indexes read with GetChild: Gift 0, DiamondHolder 1, the
		// crowds 2 and 3; under DiamondHolder, Diamond 0 and Effect 1.
		var items = Make ("Items", piece, top);
		Swapper ("Gift", items, top, one);
		var holder = Make ("DiamondHolder", items, top);
		Box ("Diamond", holder, top, one, "diamond", true);
		Make ("Effect", holder, top, false);
		for (int i = 0; i < 2; i++)
			Box ("Crowd", items, top, one, "crowd").SetActive (false);
		return piece;
	}

	static void Build () {
		// Prefabs is inactive, so its templates are skipped by frames, lookups and physics;
		// Instantiate copies have no parent and come out active.
		var prefabs = Make ("Prefabs", active: false);
		var piece = Piece (prefabs);
		var bigChunk = Chunk ("BigChunk", prefabs);
		Box ("Wall", bigChunk, new Vector3 (0, 4.25f, 0), new Vector3 (5, 3, 1), "wall");
		var dropChunk = Chunk ("DropChunk", prefabs);
		Swapper ("Drop", dropChunk, new Vector3 (-5, 4.25f, 0), new Vector3 (15, 2, 1));

		var sounds = Make ("Sounds");
		// Indexes: 0 GameOver, 1 GameOverMusic, 2 BgMusic, 3 NewBest, 4 Music, 5 Coin, 6 Gift, 7
		// Cheer; allAudios takes the first seven, leaving out Cheer.
		var audios = new[] { "GameOver", "GameOverMusic", "BgMusic", "NewBest", "Music", "Coin", "Gift", "Cheer" }
			.Select (n => Make (n, sounds).AddComponent<AudioSource> ()).ToArray ();
		audios[2].isPlaying = true;
		var gm = Make ("GameManager").AddComponent<GameManager> ();
		gm.allAudios = audios.Take (7).ToArray ();
		(gm.GameOverSound, gm.gameOverMusic, gm.bgMusic, gm.newBestSound) = (audios[0], audios[1], audios[2], audios[3]);
		var panel = gm.gameOverPanel = Make ("GameOverPanel", active: false);
		gm.rateUsPanel = Label ("RateUsPanel", "Rate us?", active: false).gameObject;
		gm.scoreTxt = Label ("Score", "0", active: false);
		(gm.currDiamondTxt, gm.currGiftTxt) = (Label ("Diamonds", "0"), Label ("Gifts", "0"));
		gm.GameOverScoreTxt = Label ("GameOverScore", "0", panel);
		(gm.bestScoreTxt, gm.newBestTxt) = (Label ("Best", string.Empty, panel, false), Label ("NewBest", "New best!", panel, false));
		(gm.finalDiamondTxt, gm.finalGiftTxt) = (Label ("FinalDiamonds", "0", panel), Label ("FinalGifts", "0", panel));
		gm.tapInfo = Label ("TapInfo", "Tap to start").gameObject;
		gm.soundBtn = Make ("SoundButton");
		gm.soundBtn.AddComponent<Image> ();

		var ui = Make ("UI").AddComponent<UIFncs> ();
		(ui.SoundOnOffBtn, ui.soundsObj) = (gm.soundBtn.AddComponent<Button> (), sounds);
		(ui.musicOn, ui.musicOff) = (new Sprite { name = "SoundOn" }, new Sprite { name = "SoundOff" });
		ui.moreGamesLink = "https://example.com/more";
		ui.rateUSLink = "https://example.com/rate";
		ui.newGameString = "https://example.com/new";
		Make ("GoogleAnalytics").AddComponent<GoogleAnalytics> ();

		// Lane spans x -12.5 to -7.5 and z -37.5 to -2.5, its top at -0.75, under the runner's
		// start at (-10, 0, -20).
		Box ("Lane", null, new Vector3 (-10, -4.25f, -20), new Vector3 (5, 7, 35));
		var runner = Make ("Runner", position: new Vector3 (-10, 0, -20));
		runner.AddComponent<Rigidbody> ();
		runner.AddComponent<SphereCollider> ();
		// Model is child 0 and Beacon child 1 of the runner; Beacon's (15, 0, 5) is a world place.
		var model = Make ("Model", runner, runner.transform.position);
		var beacon = Make ("Beacon", runner, new Vector3 (15, 0, 5)).transform;
		var zz = runner.AddComponent<ZigZagMovement> ();
		(zz.bigWallMat, zz.smallWallMat) = (new Material (), new Material ());
		(zz.santaAnim, zz.unityChanAnim) = (model.AddComponent<Animator> (), model.AddComponent<Animator> ());
		(zz.music, zz.crowdCheer) = (audios[4], audios[7]);
		(zz.primitiveCube, zz.bigChunk, zz.DropChunk) = (piece, bigChunk, dropChunk);
		// The first piece, 5 deep at z -40, spans z -42.5 to -37.5 and so adjoins the Lane's far
		// end.
		zz.lastCube = (GameObject)Object.Instantiate (piece, new Vector3 (-10, -4.25f, -40), Quaternion.identity);

		Make ("Main Camera", position: new Vector3 (-10, 20, -20)).AddComponent<camFollow> ().target = runner.transform;
		var destroyer = Box ("Destroyer", null, beacon.position, new Vector3 (20, 20, 20), "Untagged", true);
		// Physics.Step tests only pairs led by a collider with a Rigidbody, so this lets the
		// destroyer meet colliders without one, such as the Lane.
		destroyer.AddComponent<Rigidbody> ();
		destroyer.AddComponent<destroyerScript> ().beacon = beacon;
	}
}
