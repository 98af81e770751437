// Stands in for the Noah ad/offer-wall SDK on a device without it: every call is logged, Connect
// answers CONNFAILED to the handlers (NoahHandlerInterface components), and no offer wall is there.
using UnityEngine;

namespace NoahUnity
{
	public class Noah
	{
		public enum ResultState { NOAHSUCCESS, CONNFAILED, NOAHFAILED, NOAHMAINTENANCE, NOAHNODATA, NOAHNOPOINT, NOAHPOINTLACK, STILLVALID, TIMEOUT }
		public enum BannerSize { Size_320x50 }
		public enum BannerEffect { Transition }
		public enum Orientation { Portrait }

		static Noah instance;

		public static Noah Instance {
			get {
				if (instance == null) instance = new Noah();
				return instance;
			}
		}

		public static ResultState ConvertResultState(int result)
		{
			return (ResultState)result;
		}

		void Log(string message)
		{
			Debug.Log("Noah (not on this device): " + message);
		}

		public void Connect(string consumerKey, string secretKey, string actionId)
		{
			Log("Connect " + consumerKey + " " + actionId);
			string arg = "{\"result\":" + (int)ResultState.CONNFAILED + "}";
			foreach (Object found in Object.FindObjectsOfType(typeof(MonoBehaviour))) {
				NoahHandlerInterface handler = found as NoahHandlerInterface;
				if (handler != null) handler.OnConnect(arg);
			}
		}

		public void SetDebugMode(bool debug) { Log("SetDebugMode " + debug); }
		public void Suspend() { Log("Suspend"); }
		public void Resume() { Log("Resume"); }
		public void Close() { Log("Close"); }
		public void CloseBanner() { Log("CloseBanner"); }
		public void SetGUID(string guid) { Log("SetGUID " + guid); }
		public bool GetOfferFlag() { return false; }
		public void SetBannerEffect(BannerEffect effect) { Log("SetBannerEffect " + effect); }
		public void ShowBannerView(BannerSize size, float x, float y) { Log("ShowBannerView " + size + " at " + x + "," + y); }
		public void Offer(string guid, Orientation orientation) { Log("Offer " + guid + " " + orientation); }

		public Vector2 GetBannerSize(BannerSize size)
		{
			return new Vector2(320f, 50f);
		}
	}
}
