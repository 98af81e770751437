// Stands in for the Fello push SDK's component: keeps the local notifications it is asked to
// schedule (by label) and logs them; nothing is shown on this device.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FelloPush : MonoBehaviour
{
	public readonly Dictionary<string, DateTime> scheduled = new Dictionary<string, DateTime>();

	public void ScheduleLocalNotification(string text, DateTime dateTime, string label)
	{
		Debug.Log("FelloPush (not on this device): schedule " + label + " at " + dateTime + ": " + text);
		scheduled[label] = dateTime;
	}

	public void CancelLocalNotification(string label)
	{
		Debug.Log("FelloPush (not on this device): cancel " + label);
		scheduled.Remove(label);
	}
}
