/*
 * Loads the scene at build index 1 when RunSceneShop is called.
 */
using UnityEngine;

public class ShopUI : MonoBehaviour {
	void Start () {
		
	}

    public void RunSceneShop() {
        UnityEngine.SceneManagement.SceneManager.LoadScene (1);
    }
	
	void Update () {
	}

}
