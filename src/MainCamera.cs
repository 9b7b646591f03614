/*
 * Picks a random dark, blue-leaning background color and eases the camera background toward it for
 * one second after each ColorChange call.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour {

    public Camera camera;

    bool colorChange;
    public Color32 newColor;

    void Start () {
        ColorChange ();
    }

    public void ColorChange() {
        // Red and green are drawn below the blue value, which keeps the tint blue-leaning.
        newColor.b = (byte)Random.Range (0, 29);
        newColor.r = (byte)Random.Range (0, newColor.b);
        newColor.g = (byte)Random.Range (0, newColor.b);
        newColor.a = 255;

        colorChange = true;
        CancelInvoke ("ColorChangeStop");
        Invoke ("ColorChangeStop", 1f);
    }
    void ColorChangeStop() {
        colorChange = false;
    }
	
    void Update () {
        if (colorChange) {
            camera.backgroundColor = Color32.Lerp (camera.backgroundColor, newColor, Time.deltaTime * 5);
        }
    }

}
