/*
 * Holds an arrow's stats and switches its body, head and tail colliders on or off. Release
 * schedules the colliders to turn on after a short delay. StartArrowInvoke and CancelArrowInvoke
 * schedule or cancel that only after release has been set.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {


    public float fireSpeed;
    public int damage;
    public float fireRate;
    public float cooldown;

    public Transform arrowTran;
    public CircleCollider2D arrowHeadColl;
    public CircleCollider2D arrowTailColl;
    public BoxCollider2D arrowColl;
    public GameObject arrowHead;

    public bool lockColl;
    public bool release;
    public bool isEnter;

    void Start () {

        // The head reads its damage from here in Start, so damage must be set before Start runs.
        arrowHead.GetComponent<ArrowHead> ().damage = this.damage;

    }

    public void ArrowCollMakeTrueInvoke () {

        // The colliders stay off for 0.11 s after release.
        Invoke ("ArrowCollTrue", 0.11f);
        release = true;

    }

    public void ArrowCollTrue () {

        if(arrowColl)
            arrowColl.enabled = true;    
        if(arrowHeadColl)
            arrowHeadColl.enabled = true;
        if(arrowTailColl)
            arrowTailColl.enabled = true;

    }	
    public void StartArrowInvoke () {

        if(release){

            Invoke("ArrowCollTrue", 0.075f);
        }
    }
    public void CancelArrowInvoke () {

        if(release){
            CancelInvoke("ArrowCollTrue");
        }
    }

    public void ArrowCollStop () {

        if(arrowColl)
            arrowColl.enabled = false;
        if(arrowHeadColl)
            arrowHeadColl.enabled = false;
        if(arrowTailColl)
            arrowTailColl.enabled = false;
        
    }
    void ArrowDestroy () {

        Destroy(gameObject);

    }



    void Update () {

        // Arrows that fall below y -400 are removed.
        if(arrowTran.position.y < -400f)
            Destroy(this.gameObject);

    }
}
