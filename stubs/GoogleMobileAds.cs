// Stand-in for the Google Mobile Ads (AdMob) SDK: a banner shows when loaded; an interstitial shows once per load and is closed at once.
using System;

namespace GoogleMobileAds.Api
{
	/// <summary>
	/// Only logs and shows no ads. AdPosition holds only Bottom, unlike the SDK's several
	/// positions, and Show raises OnAdClosed at once instead of waiting for the user.
	/// </summary>
	public enum AdPosition { Bottom }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class BannerView
	{
		private string m_adUnitId;
		private AdPosition m_position;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			m_adUnitId = adUnitId;
			m_position = position;
		}

		public void LoadAd(AdRequest request)
		{
			UnityEngine.Debug.Log("[AdMob] banner " + m_adUnitId + " loaded and shown at the " + m_position);
		}

		public void Hide()
		{
			UnityEngine.Debug.Log("[AdMob] banner hidden");
		}

		public void Destroy()
		{
			UnityEngine.Debug.Log("[AdMob] banner destroyed");
		}
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdClosed;
		private string m_adUnitId;
		private bool m_loaded;

		public InterstitialAd(string adUnitId)
		{
			m_adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			m_loaded = true;
			UnityEngine.Debug.Log("[AdMob] interstitial " + m_adUnitId + " loaded");
		}

		public bool IsLoaded()
		{
			return m_loaded;
		}

		public void Show()
		{
			if (!m_loaded) return;
			m_loaded = false;
			UnityEngine.Debug.Log("[AdMob] interstitial shown full screen, then closed");
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}
	}
}
