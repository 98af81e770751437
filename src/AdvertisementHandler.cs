/*
 * Rewarded-video ad on its own object, through Unity Ads: Show plays the ad and hands on how it
 * ended; with no ad ready it reports onError (the result callback is not called).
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
				if (!Advertisement.IsReady ()) {
						if (onError != null) {
								onError ("動画を再生できないのにゃ");
						}
						return;
				}
				Advertisement.Show (null, new ShowOptions { resultCallback = onResult });
		}
}
