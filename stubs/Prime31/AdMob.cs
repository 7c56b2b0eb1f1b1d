// A plain stand-in for the Prime31 AdMob plug-in, an ad service that is not rebuilt here: no
// network and no ads. It says through Debug.Log what it was asked, and a request loads at once
// unless it is given no unit id.
using System;
using UnityEngine;

namespace Prime31 {

	public enum AdMobBanner {
		SmartBanner
	}

	public enum AdMobLocation {
		BottomCenter
	}

	public static class AdMob {

		public static event Action receivedAdEvent;
		public static event Action<string> failedToReceiveAdEvent;
		public static event Action interstitialReceivedAdEvent;
		public static event Action<string> interstitialFailedToReceiveAdEvent;

		static bool interstitialReady;

		public static void createBanner (string iosUnitId, string androidUnitId, AdMobBanner bannerType, AdMobLocation location) {
			Debug.Log ("AdMob: banner " + bannerType + " shown at " + location + " (iOS unit " + iosUnitId + ", Android unit " + androidUnitId + ")");
			Load (iosUnitId + androidUnitId, receivedAdEvent, failedToReceiveAdEvent);
		}

		public static void destroyBanner () {
			Debug.Log ("AdMob: banner removed");
		}

		public static void requestInterstital (string androidUnitId, string iosUnitId) {
			Debug.Log ("AdMob: interstitial requested (Android unit " + androidUnitId + ", iOS unit " + iosUnitId + ")");
			interstitialReady = Load (androidUnitId + iosUnitId, interstitialReceivedAdEvent, interstitialFailedToReceiveAdEvent);
		}

		public static bool isInterstitalReady () {
			return interstitialReady;
		}

		public static void displayInterstital () {
			Debug.Log ("AdMob: interstitial displayed");
			interstitialReady = false;
		}

		static bool Load (string unitIds, Action received, Action<string> failed) {
			if (string.IsNullOrEmpty (unitIds)) {
				failed?.Invoke ("no unit id");
				return false;
			}
			received?.Invoke ();
			return true;
		}
	}
}
