/*
 * Each frame, turns this rigidbody to match handLeft00Tran's z rotation.
 */
using UnityEngine;

public class HandLeft0 : MonoBehaviour {

	public Transform handLeft00Tran;
	public Rigidbody2D handLeft0Rigi;

	void Update () {
		handLeft0Rigi.MoveRotation (handLeft00Tran.rotation.eulerAngles.z);
	}
}
