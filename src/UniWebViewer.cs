using UnityEngine;

/// <summary>
/// Web view at a place on the screen, over the UniWebView plug-in.
/// </summary>
public class UniWebViewer : UniWebViewerBase
{
	private UniWebView webView;

	public override void Load(string url, Vector2 position, Vector2 windowSize) {
		if (webView == null) {
			webView = gameObject.AddComponent<UniWebView>();
			webView.OnReceivedMessage += (message) => receivedMessageEvent(message);
		}
		webView.frame = new Rect(position.x, position.y, windowSize.x, windowSize.y);
		webView.url = url;
		webView.Load();
	}

	public override void Close() {
		if (webView != null) {
			Destroy(webView);
			webView = null;
		}
	}
}
