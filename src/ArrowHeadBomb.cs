/*
 * Turns an arrowhead into a one-shot bomb. Its first qualifying collision plays two particle
 * effects and pushes both the struck body and the head itself away from the blast point. It also
 * sets the ArrowHead damage to 1.
 */
using UnityEngine;

public class ArrowHeadBomb : MonoBehaviour {

    private Rigidbody2D collBody;
    private Rigidbody2D thisBody;

    public float expForce;
    public float expRadius;
    public float expForceArrowHead;
    public float expRadiusArrowHead;
    public Transform blastPointTran;
    public ParticleSystem boomPar0;
    public ParticleSystem boomPar1;

    private Vector3 expPosition;

    void Start()
    {
        thisBody = GetComponent<Rigidbody2D>();
        Destroy(GetComponent<HingeJoint2D>());
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Nothing sets it off if the other object has no Rigidbody2D, is named ArrowHead or
        // ArrowTail, or is on layer 13.
        if(coll.gameObject.GetComponent<Rigidbody2D>() != null && coll.gameObject.name != "ArrowHead" && coll.gameObject.name != "ArrowTail" && coll.gameObject.layer != 13)
        {
            boomPar0.Play();
            boomPar1.Play();

            collBody = coll.gameObject.GetComponent<Rigidbody2D>();
            expPosition = blastPointTran.position;
            Vector3 dir = collBody.transform.position - expPosition;

            // Falloff is linear: distance 2 with expRadius 5 gives 0.6, and at or past the radius
            // it is 0.
            float wearoff = 1 - (dir.magnitude / expRadius);
            if (wearoff <= 0)
                wearoff = 0;

            // Use standard code to add force to rigidbody component
            collBody.AddForce(dir.normalized * expForce * wearoff);

            //ArrowHead
            Vector3 dir0 = transform.position - expPosition;

            float wearoff0 = 1 - (dir0.magnitude / expRadiusArrowHead);
            if (wearoff0 <= 0)
                wearoff0 = 0;

            thisBody.AddForce(dir0.normalized * expForceArrowHead * wearoff0);

            GetComponent<ArrowHead>().damage = 1;


            // Removing this component stops any later blast.
            Destroy(this);
        }
    }
}
