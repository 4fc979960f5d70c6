// Stand-in for the Google Analytics plug-in (no analytics service here): logging a screen prints its name.
using System;
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour {
	public static GoogleAnalytics instance;

	void Awake () {
		instance = this;
	}

	public void LogScreen (string title) => Console.WriteLine ("analytics: " + title);
}
