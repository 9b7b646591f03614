// Stand-in for the AdMob ad service (not the real plugin): every load succeeds at once, and shown ads are counted.
namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        public static int requested;
        public static int shown;

        bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public bool IsLoaded() => loaded;

        public void LoadAd(AdRequest request)
        {
            requested++;
            loaded = true;
        }

        public void Destroy() => loaded = false;

        public void Show()
        {
            if (!loaded) return;
            shown++;
            loaded = false;
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class CustomNativeTemplateAd
    {
    }
}
