/*
 * Fires a delayed rocket kick once an Arrow is released. About 0.4 seconds later it plays two
 * particle effects and pushes the arrow body and the head body, each away from its own blast
 * point. The push fades linearly with distance. One random value between -0.25 and 0.25 shifts the
 * two blast points vertically in opposite directions, so each launch differs slightly.
 */
using UnityEngine;

public class ArrowHeadRocket : MonoBehaviour {

    public Transform blastArrowPointTran;
    public Transform blastArrowHeadPointTran;
    public Arrow Arrow;
    public Rigidbody2D arrowBody;
    public Rigidbody2D arrowHeadBody;
    public ParticleSystem rocketPar0;
    public ParticleSystem rocketPar1;

    /// <summary>
    /// Set on the first launch, so RocketLaunch only runs its body once.
    /// </summary>
    private bool rocketLaunch;

    private Vector3 expPosition;
    private Vector3 expPosition1;

    public float expForce;
    public float expRadius;
    public float expForceArrowHead;
    public float expRadiusArrowHead;

    public void RocketLaunch()
    {
        if (!rocketLaunch)
        {
            rocketLaunch = true;

            print("RocketLaunch");
            float randomRand = Random.Range(-0.25f, 0.25f);

            #region Effect
            rocketPar0.Play();
            rocketPar1.Play();
            #endregion

            #region Arrow
            expPosition = new Vector3(blastArrowPointTran.position.x, blastArrowPointTran.position.y - randomRand, blastArrowPointTran.position.z);
            Vector3 dir = arrowBody.transform.position - expPosition;

            float wearoff = 1 - (dir.magnitude / expRadius);
            if (wearoff <= 0)
                wearoff = 0;

            // Use standard code to add force to rigidbody component
            arrowBody.AddForce(dir.normalized * expForce * wearoff);
            #endregion

            #region ArrowHead
            expPosition1 = new Vector3(blastArrowHeadPointTran.position.x, blastArrowHeadPointTran.position.y + randomRand, blastArrowHeadPointTran.position.z);
            Vector3 dir0 = arrowHeadBody.transform.position - expPosition1;

            float wearoff0 = 1 - (dir0.magnitude / expRadiusArrowHead);
            if (wearoff0 <= 0)
                wearoff0 = 0;

            // Use standard code to add force to rigidbody component
            arrowHeadBody.AddForce(dir0.normalized * expForceArrowHead * wearoff0);
            #endregion
        }
    }

    void Update()
    {
        // This runs every frame until the launch happens, so several delayed calls can be queued;
        // the rocketLaunch check makes all but the first do nothing.
        if(Arrow.release && !rocketLaunch)
        Invoke("RocketLaunch", 0.4f);
    }
}
