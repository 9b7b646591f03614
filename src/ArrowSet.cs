using UnityEngine;

public class ArrowSet : MonoBehaviour {

    public GameObject[] arrow;

    public int arrowNumb;

    void Awake () {

        ArrowNew();
    }

    /// <summary>
    /// Nocks a new arrow of the chosen kind on this bow.
    /// </summary>
    public void ArrowNew () {

        arrowNumb = PlayerPrefs.GetInt("arrowNumb");
    
        // The saved index must lie within the arrow array. It is 0 when nothing has been saved.
        GameObject bullet = Instantiate(arrow[arrowNumb], new Vector2(0, 0), Quaternion.identity) as GameObject;
        bullet.name = "Arrow"; 
        bullet.transform.SetParent(transform, false);
        
    }
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
