// Stands in for the UniWebView plug-in's web view component. There is no web view on this device:
// it logs the page it is asked to show. Messages from a page ("scheme://path?args" links) would
// come from the native side through ReceivedMessage.
using System;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public string url;
	// Where it shows, in screen pixels.
	public Rect frame;

	public event Action<UniWebViewMessage> OnReceivedMessage;

	public void Load()
	{
		Debug.Log("UniWebView (no web view on this device): " + url + " in " + frame);
	}

	void ReceivedMessage(string rawMessage)
	{
		if (OnReceivedMessage != null) OnReceivedMessage(new UniWebViewMessage(rawMessage));
	}
}
