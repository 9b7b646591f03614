/*
 * Handles arrow-head hits on one body part: damage scales with impact speed, and only for a player
 * or bot parent it comes off the parent's Stats and weakens this part's hinge joint, while a
 * shared sound and blood emitter give feedback. Update tints the sprite red until a timed
 * ColorComeback lerps it toward an HP-based base color.
 */
using UnityEngine;
using UnityEngine.UI;

public class Torso2HitPlace : MonoBehaviour {

    public float damageBonus;

    Stats Stats;
    SpriteRenderer thisSP;
    Transform bloodParTran;
    ParticleSystem bloodPar;
    HingeJoint2D thisHinJo;
    FixedJoint2D thisFixJo;
    HitPlaceAS HitPlaceAS;

    bool redUp, colorComeback;
    Color32 colorStart;

    void Awake() {
        thisSP = GetComponent<SpriteRenderer> ();
        Stats = transform.parent.GetComponent<Stats> ();
        HitPlaceAS = GameObject.Find ("hitPlaceAS").GetComponent<HitPlaceAS> ();
        bloodParTran = GameObject.Find ("bloodPar").GetComponent<Transform> ();
        bloodPar = GameObject.Find ("bloodPar").GetComponent<ParticleSystem> ();
        thisHinJo = GetComponent<HingeJoint2D> ();
    }

    float HPStart, redStart;
    void Start() {
        colorStart = thisSP.color;
        HPStart = Stats.HP;
    }

    float damageDeal;
    void OnCollisionEnter2D(Collision2D coll) {
        if (coll.gameObject.name == "ArrowHead") {
            if (coll.rigidbody.velocity.magnitude > 1.5f) {
                // Cancelling pending callbacks restarts the timing, so an earlier hit's timer
                // cannot end this hit's red phase early.
                CancelInvoke ("ColorComeback");
                CancelInvoke ("ColorComebackStop");

                redUp = true;
                // At speed 3 the damage reaches its cap; damage 10, bonus 2 and speed 1.8 give
                // 10*1.8/3*2 = 12, under the cap of 20.
                damageDeal = coll.gameObject.GetComponent<ArrowHead> ().damage * coll.rigidbody.velocity.magnitude / 3 * damageBonus;
                damageDeal = Mathf.Clamp (damageDeal, 0, coll.gameObject.GetComponent<ArrowHead> ().damage * damageBonus);

                // Bigger hits stay red longer: 12 damage waits 2.4 seconds before the color starts
                // returning.
                Invoke ("ColorComeback", damageDeal / 5);
                Invoke ("ColorComebackStop", damageDeal / 3);

                //　プレイヤーだったらプレイヤーのStatsにダメージ
                if (gameObject.transform.parent.name == "player" || gameObject.transform.parent.name == "bot") {
                    Stats.HP -= damageDeal;
                    //　ジョイント破壊
                    if (thisHinJo && thisHinJo.breakForce != Mathf.Infinity) {
                        // Each damage point cuts the break force by 10, so 12 damage removes 120.
                        thisHinJo.breakForce -= damageDeal * 10;
                    }
                }
                if (coll.gameObject.GetComponent<HingeJoint2D> () && !coll.gameObject.GetComponent<HingeJoint2D> ().connectedBody) {
                    if (coll.rigidbody.velocity.magnitude > 1.25f) {
                        HitPlaceAS.PlayRandomClip ();
                    }
                }

                foreach (ContactPoint2D Contact in coll.contacts) {
                    bloodParTran.position = Contact.point;
                    bloodPar.startSpeed = Mathf.RoundToInt (-damageDeal);
                    // Four particles per damage point at every contact, so 12 damage emits 48 at
                    // each.
                    bloodPar.Emit (Mathf.RoundToInt (damageDeal * 4));
                    bloodPar.Play ();
                }
            }
        }
    }

    void ColorComeback() {
        redUp = false;
        colorComeback = true;
    }
    void ColorComebackStop() {
    }

    void Update() {
        // Green and blue track the HP fraction, so at half HP they drop to about half and the
        // resting color reads redder.
        colorStart = new Color (colorStart.r / 255f, Stats.HP / HPStart, Stats.HP / HPStart, colorStart.a / 255f);

        if (redUp) {
            thisSP.color -= new Color (0, 1, 1, -1) * Time.deltaTime;
        } else {
            if (colorComeback) {
                if (!Stats.dead) {
                    thisSP.color = Color.Lerp (thisSP.color, colorStart, 3 * Time.deltaTime);
                }
            }
        }
    }

}
