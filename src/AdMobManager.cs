using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// AdMob ads on the main camera: a bottom banner on request and an interstitial kept loaded.
/// </summary>
public class AdMobManager : MonoBehaviour {

	public static string BANNER_ID = "YOUR_ADMOB_BANNER_ID";
	public static string INTERSTITIAL_ID = "YOUR_ADMOB_INTERSTITIAL_ID";

	public InterstitialAd interstitial;
	public BannerView m_bannerView;

	void Start () {
		RequestInterstitial();
	}

	public void RequestBanner() {
		if(m_bannerView != null) {
			m_bannerView.Destroy();
		}
		m_bannerView = new BannerView(BANNER_ID, AdSize.Banner, AdPosition.Bottom);
		m_bannerView.LoadAd(new AdRequest.Builder().Build());
	}

	private void RequestInterstitial() {
		interstitial = new InterstitialAd(INTERSTITIAL_ID);
		interstitial.OnAdClosed += HandleOnAdClosed;
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}

	private void HandleOnAdClosed(object sender, System.EventArgs args) {
		RequestInterstitial();
	}
}
