// Stands in for the PartyTrack install/payment tracking SDK: logs what it is told, sends nothing.
using UnityEngine;

public static class Partytrack
{
	public static void start(int appId, string appKey)
	{
		Debug.Log("Partytrack (not on this device): start app " + appId);
	}

	public static void sendPayment(string product, int num, string currency, int price)
	{
		Debug.Log("Partytrack (not on this device): payment " + product + " x" + num + " " + price + " " + currency);
	}
}
