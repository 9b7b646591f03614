/*
 * Each frame, turns this rigidbody to match handLeft0Tran's z rotation.
 */
using UnityEngine;

public class HandLeft1 : MonoBehaviour {

	public Transform handLeft0Tran;

	public Rigidbody2D handLeft1Rigi;
	
	void Update () {
		handLeft1Rigi.MoveRotation (handLeft0Tran.rotation.eulerAngles.z);
	}
}
