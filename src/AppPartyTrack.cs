/*
 * Starts Party Track install tracking and forwards purchase reports to it; both calls are gated by
 * isEnableiOSVersion, which returns true, so they always go through.
 */
using UnityEngine;

public class AppPartyTrack {
	private const int PARTY_TRACK_APP_ID = 0;
	
	private const string PARTY_TRACK_APP_KEY = "YOUR_PARTY_TRACK_APP_KEY";
	
	public static bool isEnableiOSVersion(){
		return true;
	}
		
	public static void Start(){		
		bool enable = AppPartyTrack.isEnableiOSVersion();
		
		if(enable){
			Partytrack.start(PARTY_TRACK_APP_ID, PARTY_TRACK_APP_KEY);
		}
	}
		
	public static void SendPayment(string itemProductID, int itemNum, string itemPriceCurrency, int itemPrice){		
		bool enable = AppPartyTrack.isEnableiOSVersion();

		if(enable){						
			// Arguments are passed through unchanged, with the price as a whole number.
			Partytrack.sendPayment(itemProductID, itemNum, itemPriceCurrency, itemPrice);
		}
	}
}
