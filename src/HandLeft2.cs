/*
 * Copies handLeft1Tran's z rotation each frame and calls Stats.Dead whenever that transform is
 * below y -30.
 */
using UnityEngine;

public class HandLeft2 : MonoBehaviour {

	public Transform handLeft1Tran;
	
	public Rigidbody2D handLeft2Rigi;

	public Stats Stats;

	void Start () {
	}



	void Update () {
		handLeft2Rigi.MoveRotation (handLeft1Tran.rotation.eulerAngles.z);
		if (handLeft1Tran.position.y < -30) {
			Stats.Dead ();
		}
	}
}
