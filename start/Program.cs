// The host's part: loads level 0, runs frames on typed commands and prints the screen, its map the renderer's stand-in.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static System.Console;
using Object = UnityEngine.Object;

public static class Program {
	/// <summary>
	/// Tag and mark pairs; their order sets priority when tags share a cell, so a wall beats a
	/// crowd and a diamond comes last.
	/// </summary>
	static readonly string[] marks = { "wall", "#", "crowd", "&", "gift", "+", "drop", "^", "diamond", "*" };

	/// <summary>
	/// Looked up on each use, since a level reload replaces the UI object.
	/// </summary>
	static UIFncs ui => GameObject.Find ("UI").GetComponent<UIFncs> ();

	public static void Main () {
		Level.Register ();
		Application.LoadLevel (0);
		Screen ();
		for (string line; (line = ReadLine ()) != null;)
			Command (line.Trim ().Split (' '));
	}

	static void Command (string[] words) {
		int frames = 0;
		switch (words[0]) {
		// Pressed keys are cleared at the end of each frame, so a press takes effect in exactly
		// one frame.
		case "tap": Input.Press (KeyCode.Mouse0); frames = 1; break;
		case "enter": Input.Press (KeyCode.Return); frames = 1; break;
		// With a missing or non-numeric count the guard fails and the line falls to default; a
		// count of zero or less runs no frames.
		case "wait" when words.Length == 2 && int.TryParse (words[1], out frames): break;
		case "restart": ui.restart (); break;
		case "sound": ui.toggleSound (); break;
		case "more": ui.MoreGames (); break;
		case "new": ui.NewGame (); break;
		case "rate": ui.RateUs (); break;
		default: WriteLine ("unknown command: " + string.Join (" ", words)); return;
		}
		for (; frames > 0; frames--)
			Engine.Frame ();
		Screen ();
	}

	static void Screen () {
		foreach (var text in Object.FindObjectsOfType<Text> ())
			WriteLine (text.name + ": " + text.text);
		var shown = new[] { "GameOverPanel", "RateUsPanel", "SoundButton" }.Where (n => GameObject.Find (n));
		WriteLine ("shown: " + string.Join (" ", shown) + "; sound icon: " + ui.SoundOnOffBtn.GetComponent<Image> ().sprite.name);
		var runner = GameObject.Find ("Runner");
		var zz = runner.GetComponent<ZigZagMovement> ();
		var at = runner.transform.position;
		WriteLine ($"walls: {zz.bigWallMat.color} {zz.smallWallMat.color}; runner at {at}, velocity {runner.GetComponent<Rigidbody> ().velocity}");
		var colliders = Object.FindObjectsOfType<Collider> ().Where (c => c.enabled).ToArray ();
		// 16 rows by 28 columns of 2.5-unit cells, with the runner at row 0, column 0; rows step
		// toward -z and columns toward -x, so row 4 lies 10 units ahead along -z.
		for (int row = -4; row < 12; row++)
			WriteLine (string.Concat (Enumerable.Range (-4, 28).Select (col =>
				row == 0 && col == 0 ? '@' : Mark (colliders, at.x - col * 2.5f, at.z - row * 2.5f))));
	}

	// What a 2.5-unit map cell shows from above: the first tag in marks centred in it, else any track under its centre.
	static char Mark (Collider[] colliders, float x, float z) {
		for (int i = 0; i < marks.Length; i += 2)
			if (colliders.Any (c => c.tag == marks[i] && Math.Abs (c.transform.position.x - x) < 1.25f && Math.Abs (c.transform.position.z - z) < 1.25f))
				return marks[i + 1][0];
		// The ray falls from y 10; triggers and disabled colliders are not hit, so a cell with
		// nothing solid below stays blank.
		return Physics.Raycast (new Vector3 (x, 10, z), -Vector3.up) ? '.' : ' ';
	}
}
