using UnityEngine;
using System;

/// <summary>
/// Window showing a web page in the middle of the screen; destroyed by Close.
/// </summary>
public class UniWebViewerWindow : MonoBehaviour
{
	public event Action<UniWebViewMessage> OnReceivedMessage;
	public event Action OnUniWebViewerWindowDestroy;

	private UniWebViewer viewer;

	// widthRate, heightRate: the page's size as parts of the screen's.
	public void Load(string url, float widthRate, float heightRate) {
		if (viewer == null) {
			viewer = gameObject.AddComponent<UniWebViewer>();
			viewer.OnReceivedMessage += (message) => {
				if (OnReceivedMessage != null) OnReceivedMessage(message);
			};
		}
		Vector2 size = new Vector2(Screen.width * widthRate, Screen.height * heightRate);
		viewer.Load(url, new Vector2((Screen.width - size.x) / 2, (Screen.height - size.y) / 2), size);
	}

	public void Close() {
		Destroy(gameObject);
	}

	void OnDestroy() {
		if (OnUniWebViewerWindowDestroy != null) OnUniWebViewerWindowDestroy();
	}
}
