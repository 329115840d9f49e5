// Stand-in for the Google Mobile Ads native ads API (GoogleMobileAds.Api): an ad loader loads at
// once a blank native ad (no texts, no images) and registers the views it is given.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class UnifiedNativeAd
	{
		public string GetHeadlineText() { return string.Empty; }
		public string GetBodyText() { return string.Empty; }
		public string GetCallToActionText() { return string.Empty; }
		public Texture2D GetIconTexture() { return null; }
		public Texture2D GetAdChoicesLogoTexture() { return null; }
		public List<Texture2D> GetImageTextures() { return new List<Texture2D>(); }

		public bool RegisterHeadlineTextGameObject(GameObject view) { return view != null; }
		public bool RegisterBodyTextGameObject(GameObject view) { return view != null; }
		public bool RegisterCallToActionGameObject(GameObject view) { return view != null; }
		public bool RegisterIconImageGameObject(GameObject view) { return view != null; }
		public bool RegisterAdChoicesLogoGameObject(GameObject view) { return view != null; }

		/// <summary>Gives the number of views registered.</summary>
		public int RegisterImageGameObjects(List<GameObject> views)
		{
			return views.FindAll(view => view != null).Count;
		}
	}

	public class UnifiedNativeAdEventArgs : EventArgs
	{
		public UnifiedNativeAd nativeAd { get; set; }
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class AdLoader
	{
		public event EventHandler<UnifiedNativeAdEventArgs> OnUnifiedNativeAdLoaded;

		public void LoadAd(AdRequest request)
		{
			OnUnifiedNativeAdLoaded?.Invoke(this, new UnifiedNativeAdEventArgs { nativeAd = new UnifiedNativeAd() });
		}
	}
}
