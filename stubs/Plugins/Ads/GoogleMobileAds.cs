// Stand-in for the Google Mobile Ads SDK (not the real library): no ad is ever filled. LoadAd fails through
// AdFailedToLoad on the next frame, IsLoaded stays false, Show shows nothing, and the in-app purchase objects
// answer unpaid.
using System;
using UnityEngine;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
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

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class IsValidPurchaseEventArgs : EventArgs
	{
		public string ProductId { get; set; }
		public bool IsValid { get; set; }
	}

	public class InAppPurchaseEventArgs : EventArgs
	{
		public InAppPurchase InAppPurchase { get; set; }
	}

	public class InAppPurchaseResultEventArgs : EventArgs
	{
		public InAppPurchaseResult InAppPurchaseResult { get; set; }
	}

	public class InterstitialAd
	{
		// Only AdFailedToLoad is ever raised: nothing loads, so nothing opens, closes or sells.
		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;
		public event EventHandler<EventArgs> IsValidPurchase;
		public event EventHandler<EventArgs> InAppPurchaseFinished;
		public event EventHandler<EventArgs> InAppPurchaseRequested;

		readonly string adUnitId;
		string publicKey;
		bool destroyed;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			EngineLoop.Post(() => {
				if (!destroyed && AdFailedToLoad != null) AdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
			});
		}

		/// <summary>Sets up in-app purchase through the ad; true when a public key is given. No ad ever
		/// offers a purchase.</summary>
		public bool CreatePurchase(string publicKey)
		{
			this.publicKey = publicKey;
			return !string.IsNullOrEmpty(publicKey);
		}

		public bool IsLoaded()
		{
			return false;
		}

		public void Show()
		{
			Debug.Log("InterstitialAd: nothing to show (no ad filled) for " + adUnitId);
		}

		public void Destroy()
		{
			destroyed = true;
		}
	}
}

namespace GoogleMobileAds.Common
{
	/// <summary>A purchase an ad asked for; none is ever made here.</summary>
	public class InAppPurchase
	{
		const int ResolutionSuccess = 0;

		string productId = string.Empty;
		int resolution = -1;

		public string GetProductId() { return productId; }
		public int GetResolutionSuccess() { return ResolutionSuccess; }
		public void RecordPlayBillingResolution(int billingResponseCode) { resolution = billingResponseCode; }
	}

	/// <summary>The result of a purchase through an ad: always unpaid (no product, a non-zero response code).</summary>
	public class InAppPurchaseResult
	{
		string productId = string.Empty;
		int responseCode = 1;
		string purchaseData = string.Empty;
		bool finished;

		public string GetProductId() { return productId; }
		public int GetResponseCode() { return responseCode; }
		public string GetInAppPurchaseData() { return purchaseData; }
		public void FinishPurchase() { finished = true; }
	}
}
