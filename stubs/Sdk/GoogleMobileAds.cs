// Stand-in for the Google Mobile Ads Unity plugin (legacy GoogleMobileAds.Api, plugin 5.x and older):
// no ad is ever available. A load fails in a later Update, as the plugin reports load results
// through a main-thread event executor.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		public static void Initialize(string appId) { }
		public static void SetiOSAppPauseOnBackground(bool pause) { }
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class Reward : EventArgs { }

	public class InterstitialAd
	{
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request)
		{
			AdEventExecutor.Post(() => { if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs()); });
		}

		public bool IsLoaded() { return false; }
		public void Show() { }
		public void Destroy() { }
	}

	public class RewardBasedVideoAd
	{
		private static readonly RewardBasedVideoAd _instance = new RewardBasedVideoAd();
		public static RewardBasedVideoAd Instance { get { return _instance; } }

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<Reward> OnAdRewarded;

		private RewardBasedVideoAd() { }

		public void LoadAd(AdRequest request, string adUnitId)
		{
			AdEventExecutor.Post(() => { if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs()); });
		}

		public bool IsLoaded() { return false; }
		public void Show() { }
	}

	// Runs the posted ad events in its Update, after the call that posted them has returned.
	internal class AdEventExecutor : MonoBehaviour
	{
		private static AdEventExecutor _executor;
		private List<Action> _pending = new List<Action>();

		public static void Post(Action action)
		{
			if (_executor == null)
			{
				GameObject go = new GameObject("GoogleMobileAdsEventExecutor");
				DontDestroyOnLoad(go);
				_executor = go.AddComponent<AdEventExecutor>();
			}
			_executor._pending.Add(action);
		}

		void Update()
		{
			if (_pending.Count == 0) return;
			List<Action> run = _pending;
			_pending = new List<Action>();
			foreach (Action action in run) action();
		}
	}
}
