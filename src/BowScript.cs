using UnityEngine;

/// <summary>
/// Shoots the arrow nocked by ArrowSet on this bow shaft. The player aims by dragging a touch and
/// shoots on release; a bot, whose BowAim turns the shaft, shoots every fireRate seconds.
/// </summary>
public class BowScript : MonoBehaviour {

    public Stats Stats;
    // A drag this long, in pixels, shoots at full power.
    public float dragMax = 200f;

    ArrowSet ArrowSet;
    BowAim BowAim;
    Vector2 touchStart;
    float fireRate;

    void Awake () {

        ArrowSet = GetComponent<ArrowSet>();
        BowAim = GetComponent<BowAim>();
    }

    void Start () {

        if (BowAim) {
            fireRate = ArrowSet.arrow[ArrowSet.arrowNumb].GetComponent<Arrow>().fireRate;
            Invoke("BotShoot", fireRate);
        }
    }

    void BotShoot () {

        if (Stats.dead) {
            return;
        }
        Shoot(1);
        Invoke("BotShoot", fireRate);
    }

    void Update () {

        if (BowAim || Input.touchCount == 0) {
            return;
        }
        Touch touch = Input.GetTouch(0);
        if (touch.phase == TouchPhase.Began) {
            touchStart = touch.position;
        }
        // As with BowAim, the shaft points away from where the arrow goes: opposite to the pull.
        Vector2 drag = touch.position - touchStart;
        if (drag.magnitude > 0) {
            transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(drag.y, drag.x) * Mathf.Rad2Deg);
        }
        if (touch.phase == TouchPhase.Ended) {
            Shoot(Mathf.Clamp01(drag.magnitude / dragMax));
        }
    }

    /// <summary>
    /// Sends the nocked arrow off along the shaft and nocks a new one after the arrow's cooldown.
    /// </summary>
    void Shoot (float power) {

        Transform arrowTran = transform.FindChild("Arrow");
        if (Stats.dead || !arrowTran) {
            return;
        }
        Arrow Arrow = arrowTran.GetComponent<Arrow>();
        arrowTran.parent = null;

        float angle = transform.rotation.eulerAngles.z * Mathf.Deg2Rad;
        Rigidbody2D arrowRigi = arrowTran.GetComponent<Rigidbody2D>();
        arrowRigi.isKinematic = false;
        arrowRigi.velocity = -new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * Arrow.fireSpeed * power;

        Arrow.ArrowCollMakeTrueInvoke();
        Invoke("ArrowNew", Arrow.cooldown);
    }

    void ArrowNew () {

        ArrowSet.ArrowNew();
    }
}
