/*
 * Handles arrow hits the same way as the limb version, but for body parts with optional hinge and
 * fixed joints. Damage is scaled by connBodyFac rather than a bonus, and both kinds of joint lose
 * break force. Update reddens the sprite, then fades it back toward a tint set by the owner's
 * remaining HP.
 */
using UnityEngine;

public class HitPlace : MonoBehaviour {
	Stats Stats;

	SpriteRenderer thisSP;
	Rigidbody2D thisRigi;

	Transform bloodParTran;
	ParticleSystem bloodPar;

	HingeJoint2D thisHinJo;
	FixedJoint2D thisFixJo;

	HitPlaceAS HitPlaceAS;

	bool redUp;
	bool colorComeback;

	Color32 colorStart;

	float HPStart;
	float redStart;
	float connBodyFac;
	float damageDeal;

	void Awake () {
		thisSP = GetComponent <SpriteRenderer> ();
		thisRigi = GetComponent <Rigidbody2D> ();
		// The parent must carry Stats. The blood particle system and the hit sound player are
		// single scene objects, found by name and shared by every hit place.
		Stats = transform.parent.GetComponent<Stats> ();
		HitPlaceAS = GameObject.Find ("hitPlaceAS").GetComponent<HitPlaceAS> ();

		bloodParTran = GameObject.Find("bloodPar").GetComponent<Transform> ();
		bloodPar = GameObject.Find("bloodPar").GetComponent<ParticleSystem> ();

		if (GetComponent <HingeJoint2D> ()) {
			thisHinJo = GetComponent <HingeJoint2D> ();
		}
		if (GetComponent <FixedJoint2D> ()) {
			thisFixJo = GetComponent <FixedJoint2D> ();
		}

	}
	
	void Start () {
		colorStart = thisSP.color;
		HPStart = Stats.HP;
	}

	void OnCollisionEnter2D (Collision2D coll) {
		if (coll.gameObject.name == "ArrowHead") {
			if (coll.rigidbody.velocity.magnitude > 1.5f) {
				// An arrow head whose HingeJoint2D has no connected body deals full damage;
				// otherwise it deals a fifth.
				if (coll.gameObject.GetComponent <HingeJoint2D>() && coll.gameObject.GetComponent <HingeJoint2D>().connectedBody == false) {
					connBodyFac = 1;
				} else {
					connBodyFac = 0.2f;
				}
				CancelInvoke ("ColorComeback");
				CancelInvoke ("ColorComebackStop");

				redUp = true;

				// Example: damage 10, speed 3 and factor 0.2 give 2, so ColorComeback runs after
				// 0.4 s; the result is capped at the arrow's own damage.
				damageDeal = coll.gameObject.GetComponent <ArrowHead>().damage * coll.rigidbody.velocity.magnitude / 3 * connBodyFac;
				damageDeal = Mathf.Clamp (damageDeal, 0, coll.gameObject.GetComponent <ArrowHead>().damage);
				Invoke ("ColorComeback", damageDeal / 5);
				Invoke ("ColorComebackStop", damageDeal / 3);

				if (gameObject.transform.parent.name == "player" || gameObject.transform.parent.name == "bot") {

					Stats.HP -= damageDeal;

					if (thisHinJo && thisHinJo.breakForce != Mathf.Infinity) {
						thisHinJo.breakForce -= damageDeal * 10;
					}
					if (thisFixJo && thisFixJo.breakForce != Mathf.Infinity) {
						thisFixJo.breakForce -= damageDeal * 20;
					}
				}
				if (coll.gameObject.GetComponent <HingeJoint2D>()) {
					HitPlaceAS.PlayRandomClip ();
				}

				// The one shared emitter is moved to each contact point and bursts three particles
				// per point of damage.
				foreach (ContactPoint2D contact in coll.contacts) {
					bloodParTran.position = contact.point;
					bloodPar.startSpeed = Mathf.RoundToInt(-damageDeal);
					bloodPar.Emit (Mathf.RoundToInt (damageDeal * 3));
					bloodPar.Play ();
				}

			}
		}
	}

	void ColorComeback () {
		redUp = false;
		colorComeback = true;
	}

	void ColorComebackStop () {
	}
	void Update () {
		// colorStart is a Color32, so red and alpha are divided by 255; at half HP, green and blue
		// become 0.5.
		colorStart = new Color (colorStart.r / 255f, Stats.HP / HPStart, Stats.HP / HPStart, colorStart.a / 255f);
		if (redUp) {
			thisSP.color -= new Color (0f, 1f, 1f, -1f) * Time.deltaTime;
		} else if (colorComeback && !Stats.dead) {
			thisSP.color = Color.Lerp (thisSP.color, colorStart, 3 * Time.deltaTime);
		}
	}
}
