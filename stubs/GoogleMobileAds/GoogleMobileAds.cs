// Stand-in for the Google Mobile Ads SDK (an ad service, not rebuilt): the banner calls print that
// an ad would be shown here; nothing is fetched.
namespace GoogleMobileAds.Api
{
    public enum AdSize { Banner }
    public enum AdPosition { Bottom }
    public class AdRequest
    {
        public class Builder { public AdRequest Build() { return new AdRequest(); } }
    }
    public class BannerView
    {
        public BannerView(string adUnitId, AdSize size, AdPosition position) { }
        public void LoadAd(AdRequest request) { System.Console.WriteLine("AdMob: a banner would be shown here"); }
    }
}
