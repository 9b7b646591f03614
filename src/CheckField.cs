/*
 * Pauses the arrow's scheduled call while any collider other than "star" is inside this trigger,
 * and restarts it on exit.
 */
using UnityEngine;

public class CheckField : MonoBehaviour {

	public Arrow Arrow;

	void OnTriggerEnter2D (Collider2D coll) {
		if (coll.gameObject.name != "star") {
			Arrow.CancelArrowInvoke ();
		}
	}
	void OnTriggerExit2D (Collider2D coll) {
		if (coll.gameObject.name != "star") {
			Arrow.StartArrowInvoke ();
		}
	}
}
