/*
 * Gives each test a fresh start: Start writes the given prefs lines to a temporary file, points
 * the PLAYERPREFS variable at it, resets the static engine, clears the ad and service singletons
 * and counters, and then builds a host that writes to output. Run passes script lines to that host
 * one at a time. The helpers read the scene through static state, so tests must not run in
 * parallel, as the assembly attribute ensures. Dispose deletes the prefs file after each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;

[assembly: Xunit.CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, on a fresh engine and a saved-prefs file of its own, and
/// plays host events.
/// </summary>
public abstract class Play : IDisposable {

	/// <summary>
	/// One temporary file per test instance, removed in Dispose.
	/// </summary>
	readonly string prefs = Path.GetTempFileName ();
	protected readonly StringWriter output = new StringWriter ();
	protected Host host;

	/// <summary>
	/// The file and variable are set before the engine is reset and the host is built, so prefs are
	/// in place when the game starts.
	/// </summary>
	protected void Start (params string[] savedPrefs) {
		File.WriteAllLines (prefs, savedPrefs);
		Environment.SetEnvironmentVariable ("PLAYERPREFS", prefs);
		Engine.Reset ();
		AdMob.instance = null;
		GPG.instance = null;
		Social.Active = null;
		InterstitialAd.shown = InterstitialAd.requested = 0;
		host = new Host (output);
	}

	protected void Run (params string[] lines) {
		foreach (string line in lines) {
			host.Run (line);
		}
	}

	/// <summary>
	/// Throws when nothing is found at the path, since the result of Find is used without a check.
	/// </summary>
	protected static T Get<T> (string path) where T : class {
		return GameObject.Find (path).GetComponent<T> ();
	}

	protected static List<T> All<T> () where T : class {
		// Returns one entry per scene object that has the component, in scene order.
		return Engine.sceneObjects.Select (o => o.GetComponent<T> ()).Where (c => c != null).ToList ();
	}

	protected static List<Arrow> Flying () {
		// Only released arrows count, so the arrow waiting on the bow is left out.
		return All<Arrow> ().Where (a => a.release).ToList ();
	}

	protected static int Saved (string key) {
		return PlayerPrefs.GetInt (key);
	}

	public void Dispose () {
		File.Delete (prefs);
	}
}
