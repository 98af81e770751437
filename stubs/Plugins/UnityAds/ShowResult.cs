// Stand-in for Unity Ads' ShowResult (how an ad show ended).
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
}
