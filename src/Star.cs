using UnityEngine;

/// <summary>
/// A star trigger: an arrowhead flying through collects it for the round.
/// </summary>
public class Star : MonoBehaviour {

	void OnTriggerEnter2D (Collider2D coll) {
		if (coll.gameObject.name == "ArrowHead") {
			GameObject.Find ("total").GetComponent<Manager> ().StarCollect (1);
			Destroy (gameObject);
		}
	}
}
