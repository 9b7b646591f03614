/*
 * Fills the shop with copies of the first buy button, laid out three per row and 40 units apart,
 * starting from the template's position.
 */
using UnityEngine;

public class BuyUICreator : MonoBehaviour {

	public Transform contentTran;
	public GameObject buyUIZero;
	public RectTransform instantiatePlaceRect;
	public RectTransform buyUIZeroRect;
	public int i;
	public int howManyButtons;

	void Start () {
		instantiatePlaceRect.anchoredPosition3D = buyUIZeroRect.anchoredPosition3D;
		// The loop starts at 1 because the template is index 0 and howManyButtons counts it; i=1
		// and i=2 step right, and i=3 returns to the template's x one row down.
		for (i = 1; i < howManyButtons; i++) {	
			if (i%3 == 0) {
				instantiatePlaceRect.anchoredPosition3D = new Vector3 (buyUIZeroRect.anchoredPosition3D.x, instantiatePlaceRect.anchoredPosition3D.y-40, 0);
			} else {
				instantiatePlaceRect.anchoredPosition3D = new Vector3 (instantiatePlaceRect.anchoredPosition3D.x+40, instantiatePlaceRect.anchoredPosition3D.y, 0);
			}

			GameObject buyUINew = Instantiate (buyUIZero, instantiatePlaceRect.anchoredPosition3D, Quaternion.identity) as GameObject;
			buyUINew.transform.SetParent (contentTran);
			buyUINew.transform.localScale = buyUIZero.transform.localScale;
			buyUINew.GetComponent<RectTransform> ().anchoredPosition3D = instantiatePlaceRect.anchoredPosition3D;
		}
	}
}
