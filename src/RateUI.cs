/*
 * Opens the app's store page in the browser when tapped.
 */
using UnityEngine;

public class RateUI : MonoBehaviour {

    public void RateUITap() {
        Application.OpenURL ("https://play.google.com/store/apps/details?id=com.landavio.archervsarchers&hl=en");
    }

}
