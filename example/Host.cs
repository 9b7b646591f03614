using System;
using System.Globalization;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the host's part: one event a line (wait, tap, touch, drag, release, key, hit, buy, load,
/// show), with frames of 1/60 s between them.
/// </summary>
public class Host {

	const float frame = 1f / 60;
	readonly TextWriter output;

	public Host (TextWriter output) {
		this.output = output;
		Scenes.Register ();
		Engine.LoadScene ("0");
		Engine.Frame (frame);
	}

	public bool quit => Application.quitRequested;

	public void Run (string line) {
		string[] words = line.Split (new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith ("#")) {
			return;
		}
		switch (words[0]) {
		case "wait":
			// Seconds become whole frames by rounding: "wait 0.5" gives 0.5 / (1/60) = 30 frames.
			// A time of 0 or less runs no frame, and the loop stops early once the game has asked
			// to quit.
			for (int i = (int)Math.Round (Number (words[1]) / frame); i > 0 && !quit; i--) {
				Engine.Frame (frame);
			}
			break;
		case "tap":
			// The second word is the object path given to GameObject.Find, and the third is the
			// method name passed to SendMessage.
			Find (words[1]).SendMessage (words[2]);
			Engine.Frame (frame);
			break;
		case "touch":
		case "drag":
		case "release":
			// touch, drag and release become Began, Moved and Ended. The two numbers are the touch
			// position, which BowScript measures in pixels against dragMax.
			TouchPhase phase = words[0] == "touch" ? TouchPhase.Began : words[0] == "drag" ? TouchPhase.Moved : TouchPhase.Ended;
			Input.SetTouch (phase, new Vector2 (Number (words[1]), Number (words[2])));
			Engine.Frame (frame);
			break;
		case "key":
			// Enum.Parse is case-sensitive, so the key name must match a KeyCode member exactly.
			Input.PressKey ((KeyCode)Enum.Parse (typeof (KeyCode), words[1]));
			Engine.Frame (frame);
			break;
		case "hit":
			Hit (words[1]);
			Engine.Frame (frame);
			break;
		case "buy":
			// Takes the first BuyUI whose arrowNumb equals the number, as if its button had been
			// tapped.
			Engine.sceneObjects.Select (o => o.GetComponent<BuyUI> ()).First (b => b != null && b.arrowNumb == int.Parse (words[1])).BuyUITap ();
			Engine.Frame (frame);
			break;
		case "load":
			// Unlike the constructor, this loads through SceneManager.
			SceneManager.LoadScene (words[1]);
			Engine.Frame (frame);
			break;
		case "show":
			Show ();
			break;
		default:
			throw new ArgumentException ("unknown event: " + line);
		}
	}

	static float Number (string word) {
		// The invariant culture makes "0.5" parse the same way under any system locale.
		return float.Parse (word, CultureInfo.InvariantCulture);
	}

	static GameObject Find (string path) {
		GameObject go = GameObject.Find (path);
		if (go == null) {
			throw new ArgumentException ("no object " + path);
		}
		return go;
	}

	/// <summary>
	/// The newest flying arrow's head touches the object: a collision, or the trigger of a star.
	/// </summary>
	void Hit (string path) {
		// Takes the last Arrow in Engine.sceneObjects that has been released and still has a head.
		Arrow arrow = Engine.sceneObjects.Select (o => o.GetComponent<Arrow> ()).LastOrDefault (a => a != null && a.release && a.arrowHead);
		if (arrow == null) {
			output.WriteLine ("no arrow in flight");
			return;
		}
		GameObject target = Find (path);
		// The target's position serves as the contact point between the arrowhead's collider and
		// the target's.
		Physics2D.Contact (arrow.arrowHead.GetComponent<Collider2D> (), target.GetComponent<Collider2D> (), target.transform.position);
	}

	void Show () {
		output.WriteLine ("scene " + Engine.scene + (Time.timeScale == 0 ? " (paused)" : ""));
		foreach (GameObject go in Engine.sceneObjects) {
			Text text = go.GetComponent<Text> ();
			if (text != null && text.enabled && go.activeInHierarchy && text.text != null) {
				output.WriteLine ("  text " + go.name + ": " + text.text);
			}
			Stats stats = go.GetComponent<Stats> ();
			if (stats != null) {
				// HP uses the format "0.#", so 100 prints as "100" and 87.5 prints as "87.5".
				output.WriteLine ("  " + go.name + " at " + (Vector2)go.transform.position + ": HP " + stats.HP.ToString ("0.#", CultureInfo.InvariantCulture) + (stats.dead ? ", dead" : ""));
			}
			BuyUI buyUI = go.GetComponent<BuyUI> ();
			if (buyUI != null) {
				// A button counts as owned once its arrowNew object is active; otherwise its price
				// is shown.
				output.WriteLine ("  button " + buyUI.arrowNumb + " at " + (Vector2)go.transform.localPosition + ": " + (buyUI.arrowNew.activeSelf ? "owned" : "price " + buyUI.price));
			}
			if (go.GetComponent<BlockBot> () != null) {
				output.WriteLine ("  block at " + (Vector2)go.transform.position + " speed " + go.GetComponent<Rigidbody2D> ().velocity);
			}
			Arrow arrow = go.GetComponent<Arrow> ();
			if (arrow != null && arrow.release) {
				output.WriteLine ("  arrow " + go.name + " at " + (Vector2)go.transform.position + " speed " + go.GetComponent<Rigidbody2D> ().velocity);
			}
		}
		// The null-conditional covers the shop scene, which has no "total" object.
		Manager manager = GameObject.Find ("total")?.GetComponent<Manager> ();
		if (manager != null) {
			output.WriteLine ("  round: score " + manager.score + ", stars " + manager.starsGet + ", best " + manager.scoreBest + ", bank " + manager.starsBank);
		}
		foreach (string label in GUI.labels) {
			output.WriteLine ("  label: " + label);
		}
		output.WriteLine ("  prefs: " + string.Join (", ", PlayerPrefs.all.OrderBy (p => p.Key).Select (p => p.Key + "=" + p.Value)));
		output.WriteLine ("  ads: " + InterstitialAd.shown + " shown, " + InterstitialAd.requested + " requested");
		if (Social.Active is PlayGamesPlatform games) {
			output.WriteLine ("  play games: signed in " + games.localUser.authenticated
				+ "; scores " + string.Join (", ", games.scores.Select (p => p.Key + "=" + p.Value))
				+ "; achievements " + string.Join (", ", games.progress.Keys)
				+ "; shown " + string.Join (", ", games.shown));
		}
		if (Application.openedURL != null) {
			output.WriteLine ("  opened " + Application.openedURL);
		}
		int sounds = Engine.sceneObjects.Select (o => o.GetComponent<AudioSource> ()).Where (a => a != null).Sum (a => a.plays);
		ParticleSystem blood = GameObject.Find ("bloodPar")?.GetComponent<ParticleSystem> ();
		// Blood is left out of this count and reported separately by its emitted particles.
		int effects = Engine.sceneObjects.SelectMany (o => o.GetComponents<ParticleSystem> ()).Where (p => p != blood).Sum (p => p.plays);
		output.WriteLine ("  sounds played " + sounds + ", blood particles " + (blood != null ? blood.emitted : 0) + ", effects played " + effects);
	}
}
