/*
 * Pushes this object's Rigidbody2D away from the point where a touch begins. The static helper
 * applies a radial force that fades linearly to zero at the radius.
 */
using UnityEngine;

public class ExplosionForce2D : MonoBehaviour
{
    public float Power;
    public float Radius;

    void Start()
    {

    }

    void Update()
    {
        if(Input.touchCount > 0)
        {
            if(Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Vector3 v = Input.GetTouch(0).position;
                // Sets the depth for ScreenToWorldPoint, placing the touch point 10 units in front
                // of the main camera.
                v.z = 10.0f;
                Vector3 expPosition = Camera.main.ScreenToWorldPoint(v);
                AddExplosionForce(GetComponent<Rigidbody2D>(), Power * 100.0f, expPosition, Radius);
            }
        }
    }

    public static void AddExplosionForce(Rigidbody2D body, float expForce, Vector3 expPosition, float expRadius)
    {
        var dir = (body.transform.position - expPosition);

        float wearoff = 1 - (dir.magnitude / expRadius);
        if (wearoff <= 0)
            wearoff = 0;

        // Use standard code to add force to rigidbody component
        body.AddForce(dir.normalized * expForce * wearoff);
    }
}
