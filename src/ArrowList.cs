/*
 * Holds arrow skin sprites and prefabs and loads the saved arrow index, which is 0 if none was
 * saved.
 */
using UnityEngine;

public class ArrowList : MonoBehaviour {

    public Sprite[] skinSprite;
    public GameObject[] arrow;
    public int arrowNumb;


    void Awake () {

        arrowNumb = PlayerPrefs.GetInt("arrowNumb");
    
    }
    
    void Start () {
	
    }
    
    void Update () {
	
    }
}
