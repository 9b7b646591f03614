/*
 * Keeps one ad object alive across scene loads and shows an interstitial whenever ManagerGameStart
 * is called. InterstitialShow shows the ad if it has loaded. Otherwise it calls
 * InterstitialRequest, which replaces the ad object and starts a load, so a call made with nothing
 * loaded only begins loading.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdMob : MonoBehaviour {

    public InterstitialAd interstitial;
    public int i = 0;

    public static AdMob instance = null;
    void Awake()
    {
        // A second copy reaching Awake destroys itself, so the first instance, kept by
        // DontDestroyOnLoad, stays the only one.
        if (instance != null) // 중복 생성 방지
        {
            Destroy(gameObject);
            Debug.Log("One adMob Destroyed");
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start () {

        interstitial = new InterstitialAd("YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID");

    }	

    public void ManagerGameStart (){

        i++;

        // After the increment i is at least 1, so every call reaches InterstitialShow.
        if(i >= 1){

            InterstitialShow();
        }

    }

    public void InterstitialShow () {

        if (interstitial.IsLoaded()) {
            interstitial.Show();
            i = 0;
        }
        else{

            InterstitialRequest();
        }

    }

    public void InterstitialRequest () {

        if(!interstitial.IsLoaded()){

            string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";

            // The unloaded ad is destroyed before its replacement is made, so only one ad object
            // stays referenced.
            interstitial.Destroy();
            interstitial = new InterstitialAd(adUnitId);

            AdRequest request = new AdRequest.Builder().Build();
            interstitial.LoadAd(request);

        }
    }
}
