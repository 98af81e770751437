/*
 * Rewarded-video ad on its own object. The ad service is not on this device, so no ad can be
 * shown: Show logs that and reports onError (the result callback is not called).
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdvertisementHandler : MonoBehaviour
{
		public event Action<string> onError;

		public static AdvertisementHandler NewInstance ()
		{
				return new GameObject ("AdvertisementHandler").AddComponent<AdvertisementHandler> ();
		}

		public void Show (Action<ShowResult> onResult)
		{
				Debug.Log ("AdvertisementHandler: no ad service on this device, no ad to show");
				if (onError != null) {
						onError ("動画を再生できないのにゃ");
				}
		}
}
