/*
 * Calls Stats.Dead when the neck's fixed joint is gone or the head drops below y -25, and destroys
 * the whole body once it falls past y -300 while dead.
 */
using UnityEngine;

public class Head : MonoBehaviour {
	public GameObject parentObj;

	public AudioSource audioSource;
	public ParticleSystem headBloodPar;


	public Stats Stats;

	public Transform headTran;

	public FixedJoint2D thisFixJo;
	public HingeJoint2D torso0HinJo;

	void Start () {
	}

	// Update is called once per frame
	void Update () {
		if (!thisFixJo) {
			// The sound and looping head blood start only if the body was not already dead.
			if (!Stats.dead) {
				audioSource.Play ();
				headBloodPar.Play ();
				headBloodPar.loop = true;
			}
			Stats.Dead ();

			if (torso0HinJo) {
				// A break force of zero makes the torso hinge break as well.
				torso0HinJo.breakForce = 0;
			}
		}
		if (headTran.position.y < -25) {
			Stats.Dead ();
		}
		if (Stats.dead) {
			if (headTran.position.y < -300) {
				Destroy (parentObj);
			}
		}
	}
}
