/*
 * Spawns a bot and its platform at a random spot, half a second after SpawnInvoke is called.
 */
using UnityEngine;

public class BotSpawn : MonoBehaviour {

    public GameObject botPrefab;
    public GameObject blockPrefab;
    
    #region 
    Vector2 botSpawnPos;
    #endregion
    void Start () {
	
	}

    public void SpawnInvoke () {

        Invoke("Spawn", 0.5f);

    }
    void Spawn () {
        
        // x is between 4 and 23 and y is between -10 and 11.
        botSpawnPos = new Vector2(Random.Range(4f, 23f), Random.Range(-10f, 11f));

        GameObject botInstance = Instantiate(botPrefab, botSpawnPos, Quaternion.identity) as GameObject;
        // The block sits 7.1 units below the bot, so a bot at (10, 2) gets a block at (10, -5.1).
        GameObject blockInstance = Instantiate(blockPrefab, new Vector2(botSpawnPos.x, botSpawnPos.y - 7.1f), Quaternion.identity) as GameObject;

        botInstance.SetActive(true);
        blockInstance.SetActive(true);
        
        // This link lets the block see the bot's death.
        blockInstance.GetComponent<BlockBot>().Stats = botInstance.GetComponent<Stats>();
        
        botInstance.name = "bot";
        

    }

	void Update () {
	
	}
}
