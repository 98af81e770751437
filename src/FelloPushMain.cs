/*
 * Keeps one persistent GameObject named Fello that carries this wrapper and a FelloPush component,
 * and forwards local notification scheduling and cancelling to that component. Instance() builds
 * the object when no object with that name exists, otherwise reuses it, marks it to survive scene
 * loads and caches it in a static field; Awake runs the same lookup.
 */
using UnityEngine;
using System;

public class FelloPushMain : MonoBehaviour 
{
	public FelloPush felloPush;

	static FelloPushMain felloPushMain = null;

	void Awake()
	{
		Instance();
	}
	
	public static FelloPushMain Instance()
	{
		if(GameObject.Find("Fello") == null)
		{	
			GameObject felloPushModule = new GameObject("Fello");
			
			felloPushMain = felloPushModule.AddComponent<FelloPushMain>();
			felloPushMain.felloPush = felloPushModule.AddComponent<FelloPush>();
			
			DontDestroyOnLoad(felloPushMain.gameObject);
		}
		else
		{
			felloPushMain = GameObject.Find("Fello").GetComponent<FelloPushMain>();
			felloPushMain.felloPush = felloPushMain.GetComponent<FelloPush>();
			DontDestroyOnLoad(felloPushMain.gameObject);
		}
		
		return felloPushMain;
		
	}

	public void ScheduleLocalNotification(string text, DateTime dateTime, string label)
	{
		felloPush.ScheduleLocalNotification(text, dateTime, label);
	}
	public void CancelLocalNotification(string label)
	{
		felloPush.CancelLocalNotification(label);
	}
}
