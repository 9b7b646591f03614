/*
 * Turns fast arrow-head hits on a limb into damage, joint wear, sound, blood and a red flash.
 * OnCollisionEnter2D works out the damage and schedules ColorComeback. Update drains green and
 * blue while redUp is set, then eases the sprite toward a start colour whose green and blue follow
 * the owner's share of remaining HP.
 */
using UnityEngine;

public class HandLeft0HitPlace : MonoBehaviour {
	public float damageBonus;
	Stats Stats;
	
	SpriteRenderer thisSP;
	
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
	float damageDeal;
	
	void Awake () {
		thisSP = GetComponent <SpriteRenderer> ();
		Stats = transform.parent.GetComponent<Stats> ();
		HitPlaceAS = GameObject.Find ("hitPlaceAS").GetComponent<HitPlaceAS> ();
		
		bloodParTran = GameObject.Find("bloodPar").GetComponent<Transform> ();
		bloodPar = GameObject.Find("bloodPar").GetComponent<ParticleSystem> ();
		
		thisHinJo = GetComponent <HingeJoint2D> ();
	}
	
	void Start () {
		colorStart = thisSP.color;
		HPStart = Stats.HP;
	}
	
	void OnCollisionEnter2D (Collision2D coll) {
		if (coll.gameObject.name == "ArrowHead") {
			if (coll.rigidbody.velocity.magnitude > 1.5f) {
				// Clearing the pending timers lets a new hit restart the red phase, so it does not
				// end at an earlier hit's time.
				CancelInvoke ("ColorComeback");
				CancelInvoke ("ColorComebackStop");
				
				redUp = true;
				
				// Damage grows with impact speed and is capped at damage times damageBonus: damage
				// 10, speed 6 and bonus 1 give 20, which is clamped to 10, so ColorComeback runs
				// after 2 s.
				damageDeal = coll.gameObject.GetComponent <ArrowHead>().damage * coll.rigidbody.velocity.magnitude / 3 * damageBonus;
				damageDeal = Mathf.Clamp (damageDeal, 0, coll.gameObject.GetComponent <ArrowHead>().damage * damageBonus);
				Invoke ("ColorComeback", damageDeal / 5);
				Invoke ("ColorComebackStop", damageDeal / 3);
				
				if (gameObject.transform.parent.name == "player" || gameObject.transform.parent.name == "bot") {
					
					Stats.HP -= damageDeal;
					
					// A hinge with an infinite break force never weakens; any other hinge loses
					// ten force units per point of damage.
					if (thisHinJo && thisHinJo.breakForce != Mathf.Infinity) {
						thisHinJo.breakForce -= damageDeal * 10;
					}
				}
				if (coll.gameObject.GetComponent <HingeJoint2D>() && coll.gameObject.GetComponent <HingeJoint2D>().connectedBody == false) {
					if (coll.rigidbody.velocity.magnitude > 1.25f) {
					HitPlaceAS.PlayRandomClip ();
					}
				}

				foreach (ContactPoint2D contact in coll.contacts) {
					bloodParTran.position = contact.point;
					bloodPar.startSpeed = Mathf.RoundToInt(-damageDeal);
					bloodPar.Emit (Mathf.RoundToInt (damageDeal * 4));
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
		colorStart = new Color (colorStart.r / 255f, Stats.HP / HPStart, Stats.HP / HPStart, colorStart.a / 255f);
		if (redUp) {
			thisSP.color -= new Color (0f, 1f, 1f, -1f) * Time.deltaTime;
		} else if (colorComeback && !Stats.dead) {
			thisSP.color = Color.Lerp (thisSP.color, colorStart, 3 * Time.deltaTime);
		}
	}
}
