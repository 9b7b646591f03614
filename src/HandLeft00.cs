/*
 * Each frame, turns this rigidbody to match the bow shaft's z rotation.
 */
using UnityEngine;

public class HandLeft00 : MonoBehaviour {

	public Transform BowShaftTran;

	public Rigidbody2D handLeft00Rigi;
	
	void Update () {
		handLeft00Rigi.MoveRotation (BowShaftTran.rotation.eulerAngles.z);
	}
}
