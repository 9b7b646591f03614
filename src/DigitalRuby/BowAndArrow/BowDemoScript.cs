using UnityEngine;

namespace DigitalRuby.BowAndArrow
{

    public class BowDemoScript : MonoBehaviour
    {
        public GameObject Ground;

        /// <summary>
        /// Anything that collides with this object is destroyed, so it removes whatever reaches it.
        /// </summary>
        void OnCollisionEnter2D(Collision2D coll)
        {
            Destroy(coll.gameObject);
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // pan the ground's x and keep it aligned with the bottom of the screen
            Ground.transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, -1.0f, 0.0f));
        }
    }

}
