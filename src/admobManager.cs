/*
 * Requests a standard-size banner ad at the bottom of the screen on start, using the unit id from
 * androidID and a default ad request.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class admobManager : MonoBehaviour {
	[SerializeField] private string androidID;
	[SerializeField] private string iosID;
	
	// Use this for initialization
	void Start () {
		RequestBanner();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private void RequestBanner()
	{
		string adUnitId = string.Empty;

		adUnitId = androidID;

		BannerView bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
	}
}
