/*
 * Frees the arrow tail once its fixed joint is gone and removes it after it falls below y -500.
 */
using UnityEngine;

public class ArrowTail : MonoBehaviour {

    public FixedJoint2D arrowTailFixJo;
    public Rigidbody2D arrowTailRigi;
    public Transform arrowTran;
    public Transform arrowTailTran;
    public GameObject arrowObj;

    bool lockRemove; 

	void Start () {
	
	}
	
	void Update () {

        

        if(!lockRemove && !arrowTailFixJo && arrowTailTran.IsChildOf(arrowTran)){

            // lockRemove makes the unparenting happen only once, and interpolation smooths the
            // freed tail's motion.
            lockRemove = true;
            arrowTailRigi.interpolation = RigidbodyInterpolation2D.Interpolate;
            arrowObj.transform.FindChild("ArrowTail").gameObject.transform.parent = null;
        }

        if(arrowTailTran.position.y < -500f)
            Destroy(this.gameObject);
	}
}
