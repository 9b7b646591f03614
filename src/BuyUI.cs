/*
 * Shows one arrow in the shop and handles taps on it. Ownership is kept in PlayerPrefs under
 * "arrowBuy" plus the arrow index. A tap buys an unowned arrow when StarsBank holds enough stars,
 * selects an owned one and reloads scene 0, or else calls StarsBank.Wrong.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BuyUI : MonoBehaviour {

	public MainCamera MainCamera;
	public ArrowList ArrowList;
	public int price;
	public int arrowNumb;
	public BuyUICreator BuyUICreator;
	public GameObject arrowNew;
	public Text priceText;
	public AudioSource buyAS;
	public AudioSource wrongAS;

	public StarsBank StarsBank;
	// Use this for initialization
	void Awake () {
		// Arrow 0 is always marked owned, so the starting arrow never shows a price.
		PlayerPrefs.SetInt ("arrowBuy" + 0, 1);

		// This is read in Awake, which runs inside BuyUICreator's Instantiate call, so each copy
		// gets the loop index current when it is created; for example, index 3 costs 75 stars.
		arrowNumb = BuyUICreator.i;
		price = 25 * BuyUICreator.i;
		if (arrowNew) {
			Destroy (arrowNew);
		}
		arrowNew = Instantiate (ArrowList.arrow [arrowNumb], new Vector2 (0, 0), Quaternion.identity) as GameObject;
		arrowNew.transform.SetParent (gameObject.transform);
		arrowNew.transform.localScale = new Vector3 (5, 5, 1);
		arrowNew.transform.localPosition = new Vector3 (8, 0, 0);

		priceText.text = "" + price;

		if (PlayerPrefs.GetInt ("arrowBuy" + arrowNumb) == 1 || arrowNumb == 0) {
			Buy1 ();
		} else if (PlayerPrefs.GetInt ("arrowBuy" + arrowNumb) == 0) {
			Buy0 ();
		}
	}
	void Start () {
		priceText.color = MainCamera.newColor;
	}
	void Buy0 () {
		arrowNew.SetActive (false);
		priceText.enabled = true;
	}
	void Buy1 () {
		arrowNew.SetActive (true);
		priceText.enabled = false;
	}
	void RunSceneTable () {
		SceneManager.LoadScene (0);		
	}
	public void BuyUITap () {
		if (StarsBank.starsBank >= price && PlayerPrefs.GetInt ("arrowBuy" + arrowNumb) == 0) {
			Buy1 ();
			PlayerPrefs.SetInt ("arrowBuy" + arrowNumb, 1);
			MainCamera.ColorChange ();
			priceText.color = MainCamera.newColor;
			StarsBank.StarsBankMinus (price);

		} else if (PlayerPrefs.GetInt ("arrowBuy" + arrowNumb) == 1) {
			PlayerPrefs.SetInt ("arrowNumb", arrowNumb);
			Invoke ("RunSceneTable", 0.2f);

		} else {
			StarsBank.Wrong ();			
		}
	}
}
