/*
 * Sticks the arrowhead into the first body with a rigidbody it hits, other than arrow parts, by
 * attaching a hinge joint whose break force weakens over time so the arrow eventually drops.
 */
using UnityEngine;

public class ArrowHead : MonoBehaviour {

    public int damage;

    public GameObject arrowObj;
    public HingeJoint2D arrowHeadHinJo;
    public FixedJoint2D arrowHeadFixJo;
    public Rigidbody2D arrowRigi;
    public Rigidbody2D arrowHeadRigi;
    public Transform arrowTran;
    public Transform arrowHeadTran;

    bool lockColl;
    bool lockRemove;
    float arrowHeadMagni;

    void Start () {
        
    }
    
    void OnCollisionEnter2D (Collision2D coll) {

        if(!lockColl && coll.gameObject.GetComponent<Rigidbody2D>() && coll.gameObject.name != "ArrowHead" && coll.gameObject.name != "ArrowTail" && arrowHeadHinJo){

            lockColl = true;
            
            // The break force comes from impact speed times 50, clamped to 250–300. For example, a
            // speed of 4 gives 200, raised to 250, and a speed of 8 gives 400, capped at 300.
            arrowHeadMagni = arrowHeadRigi.velocity.magnitude*50f;

            arrowHeadMagni = Mathf.Clamp(arrowHeadMagni, 250f, 300f);
            arrowHeadHinJo.breakForce = arrowHeadMagni;
            arrowHeadHinJo.connectedBody = coll.gameObject.GetComponent<Rigidbody2D>();

            arrowHeadHinJo.enabled = true;
            arrowHeadHinJo.autoConfigureConnectedAnchor = false;

        }

        // A later hit from another arrowhead halves a finite fixed-joint break force.
        if(lockColl && coll.gameObject.name == "ArrowHead" && arrowHeadFixJo && arrowHeadFixJo.breakForce != Mathf.Infinity){

            arrowHeadFixJo.breakForce = arrowHeadFixJo.breakForce/2;
        }
        
    }

    void Update () {

        if(lockColl && arrowHeadHinJo){
            // Each frame the force eases toward 5. At 60 fps, t is about 0.004, so it closes about
            // 0.4% of the gap per frame.
            arrowHeadMagni = Mathf.Lerp(arrowHeadMagni, 5, Time.deltaTime*0.25f);
            arrowHeadHinJo.breakForce = arrowHeadMagni;
        }

        // Once the fixed joint is gone, this runs one time and unparents arrowObj's first child.
        if(!lockRemove && !arrowHeadFixJo && arrowHeadTran.IsChildOf(arrowTran)){

            lockRemove = true;
            arrowHeadRigi.interpolation = RigidbodyInterpolation2D.Interpolate;
            arrowObj.transform.GetChild(0).gameObject.transform.parent = null;
        }
        if(arrowHeadTran.position.y < -500f)
            Destroy(this.gameObject);
    }

}
