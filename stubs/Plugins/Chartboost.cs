// Stand-in for the Chartboost Unity SDK (ChartboostSDK.Chartboost, CBLocation): no ad is fetched or
// shown. Caching and showing a rewarded video raise the events the SDK would; the events are plain
// delegates, so a test can raise any of them as the device would.
using System;
using System.Collections.Generic;

namespace ChartboostSDK {
	public class CBLocation {
		string name;
		CBLocation(string name) { this.name = name; }
		public static readonly CBLocation IAPStore = new CBLocation("IAPStore");
		public override string ToString() { return name; }
	}

	public static class Chartboost {
		public static Action<CBLocation, CBImpressionError> didFailToLoadInterstitial, didFailToLoadMoreApps, didFailToRecordClick, didFailToLoadRewardedVideo, didFailToLoadInPlay;
		public static Action<CBLocation> didDismissInterstitial, didCloseInterstitial, didClickInterstitial, didCacheInterstitial, didDisplayInterstitial,
			didDismissMoreApps, didCloseMoreApps, didClickMoreApps, didCacheMoreApps, didDisplayMoreApps,
			didDismissRewardedVideo, didCloseRewardedVideo, didClickRewardedVideo, didCacheRewardedVideo, didDisplayRewardedVideo, didCacheInPlay;
		public static Func<CBLocation, bool> shouldDisplayInterstitial, shouldDisplayMoreApps, shouldDisplayRewardedVideo;
		public static Action<CBLocation, int> didCompleteRewardedVideo;
		public static Action didPauseClickForConfirmation;
		static HashSet<CBLocation> cached = new HashSet<CBLocation>();

		public static void cacheRewardedVideo(CBLocation location) {
			cached.Add(location);
			didCacheRewardedVideo?.Invoke(location);
		}

		public static void showRewardedVideo(CBLocation location) {
			if(!cached.Contains(location)) {
				didFailToLoadRewardedVideo?.Invoke(location, CBImpressionError.NoAdFound);
				return;
			}
			if(shouldDisplayRewardedVideo != null && !shouldDisplayRewardedVideo(location)) return;
			cached.Remove(location);
			didDisplayRewardedVideo?.Invoke(location);
			didCompleteRewardedVideo?.Invoke(location, 0);
			didCloseRewardedVideo?.Invoke(location);
			didDismissRewardedVideo?.Invoke(location);
		}
	}
}
