// Stand-in for the Nend ad SDK (an ad service, not rebuilt): calls print that an ad would be
// shown here; nothing is fetched.
namespace NendUnityPlugin.AD
{
    public class NendAdInterstitial
    {
        public static NendAdInterstitial Instance { get; } = new NendAdInterstitial();
        public void Load(string apiKey, string spotId) { System.Console.WriteLine("Nend: interstitial loaded (stand-in)"); }
        public void Show() { System.Console.WriteLine("Nend: an interstitial ad would be shown here"); }
    }
}
