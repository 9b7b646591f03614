/*
 * Loads the star count saved under the PlayerPrefs key "starsBank" on Awake and shows it as "Stars
 * N". StarsBankMinus subtracts from it, saves it and refreshes the text, and Wrong plays the
 * refusal sound.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The saved stars in the shop scene.
/// </summary>
public class StarsBank : MonoBehaviour {

	public int starsBank;
	public Text starsText;
	public AudioSource wrongAS;

	void Awake () {
		starsBank = PlayerPrefs.GetInt ("starsBank");
		starsText.text = "Stars " + starsBank;
	}

	public void StarsBankMinus (int howMany) {
		starsBank -= howMany;
		PlayerPrefs.SetInt ("starsBank", starsBank);
		starsText.text = "Stars " + starsBank;
	}

	public void Wrong () {
		wrongAS.Play ();
	}
}
