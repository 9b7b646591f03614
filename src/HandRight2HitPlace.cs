/*
 * Reacts to fast arrow-head collisions on this part. It computes damage from arrow speed, reduces
 * the parent's shared HP, wears down the hinge joint and gives sound and blood feedback. A red
 * tint grows until an Invoke-scheduled ColorComeback starts a fade back to an HP-dependent base
 * colour.
 */
using UnityEngine;

public class HandRight2HitPlace : MonoBehaviour {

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
	float HPStart, redStart;
	float damageDeal;

	/// <summary>
	/// Awake finds the sound source and blood emitter by scene object name, so every hit place
	/// moves the same particle system to its own contact points.
	/// </summary>
	void Awake () {
		thisSP = GetComponent<SpriteRenderer>();
		Stats = transform.parent.GetComponent<Stats>();
		HitPlaceAS = GameObject.Find("hitPlaceAS").GetComponent<HitPlaceAS>();
		bloodParTran = GameObject.Find("bloodPar").GetComponent<Transform>();
		bloodPar = GameObject.Find("bloodPar").GetComponent<ParticleSystem>();
		thisHinJo = GetComponent<HingeJoint2D>();
	}

	void Start () {
		colorStart = thisSP.color;
		HPStart = Stats.HP;
	}

    void OnCollisionEnter2D (Collision2D coll) {
		if (coll.gameObject.name == "ArrowHead") {
			if (coll.rigidbody.velocity.magnitude > 1.5f) {
				CancelInvoke("ColorComeback");
				CancelInvoke("ColorComebackStop");
				redUp = true;
				damageDeal = coll.gameObject.GetComponent<ArrowHead>().damage * coll.rigidbody.velocity.magnitude / 3f * damageBonus;
				damageDeal = Mathf.Clamp(damageDeal, 0f, coll.gameObject.GetComponent<ArrowHead>().damage * damageBonus);
				Invoke("ColorComeback", damageDeal / 5f);
				Invoke("ColorComebackStop", damageDeal / 3f);
				if (gameObject.transform.parent.name == "player" || gameObject.transform.parent.name == "bot") {	
					Stats.HP -= damageDeal;	
					if (thisHinJo && thisHinJo.breakForce != Mathf.Infinity) {
						thisHinJo.breakForce -= damageDeal * 10f;
					}
				}
				if (coll.gameObject.GetComponent<HingeJoint2D>() && !coll.gameObject.GetComponent<HingeJoint2D>().connectedBody) {	
					if( coll.rigidbody.velocity.magnitude > 1.25f ) {
						HitPlaceAS.PlayRandomClip();
					}
				}
				// The shared emitter is moved to each contact point before it emits there.
				foreach (ContactPoint2D contact in coll.contacts) {
					bloodParTran.position = contact.point;
					bloodPar.startSpeed = Mathf.RoundToInt(-damageDeal);
					bloodPar.Emit( Mathf.RoundToInt( damageDeal * 4f ) );
					bloodPar.Play();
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
		// Assigning back to the Color32 field clamps each channel to 0..1 and rescales it to
		// 0..255, which is why the next frame divides r and a by 255 again.
		colorStart = new Color(colorStart.r / 255f, Stats.HP / HPStart, Stats.HP / HPStart, colorStart.a / 255f);
		if (redUp) {
			thisSP.color -= new Color(0,1,1,-1) * Time.deltaTime;
		}
		else if (colorComeback && !Stats.dead) {
			thisSP.color = Color.Lerp(thisSP.color, colorStart, 3f * Time.deltaTime);
		}
	}
}
