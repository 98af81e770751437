// Stands in for Unity Ads' Advertisement and ShowOptions. No ad network is reached: an ad is always
// ready, and a shown ad plays no video; it logs what it was asked and ends as finished at once.
using System;

namespace UnityEngine.Advertisements
{
    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady() { return true; }

        public static void Show(string zoneId, ShowOptions options)
        {
            Debug.Log("Unity Ads: asked to show an ad (zone " + (zoneId ?? "default") + "); no video here, it ends as finished");
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
        }
    }
}
