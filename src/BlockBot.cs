/*
 * A platform under a bot that falls after the bot dies and triggers a respawn after dropping off
 * the map.
 */
using UnityEngine;

public class BlockBot : MonoBehaviour {

    public Stats Stats;
    Rigidbody2D rigi;
    bool goInvoke;

    void Awake () {

        rigi = GetComponent<Rigidbody2D>();
    }
	
	void Start () {
	
	}
	

    void IsKinFalse () {

        rigi.isKinematic = false;
        
    }
	void Update () {
        
        // goInvoke lets the two-second delay before the platform becomes non-kinematic be
        // scheduled only once.
        if(Stats.dead == true && goInvoke == false){

            Invoke("IsKinFalse", 2f);
            
            goInvoke = true;
        }
        
        if(transform.position.y < -30){

            // Falling below y -30 asks BotSpawn on "total" for a new bot and platform pair.
            GameObject.Find("total").GetComponent<BotSpawn>().SpawnInvoke();
            
            Destroy(gameObject);
        }
	}
}
