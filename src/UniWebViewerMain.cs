/*
 * Loads a page into the assigned viewer at full screen size, then closes the viewer when the page
 * sends a message whose path is close.
 */
using UnityEngine;

//WebviewのSampleクラス。GameObjectにアタッチして利用する。
public class UniWebViewerMain : MonoBehaviour
{
	public UniWebViewer uniWebViewer;

	public void Start()
	{
		// サンプルサイトの表示
		uniWebViewer.Load("http://uniwebview.onevcat.com/demo/index1-1.html", new Vector2(0, 0), new Vector2(Screen.width, Screen.height));
		uniWebViewer.OnReceivedMessage+= delegate(UniWebViewMessage message) {
			// サンプルサイトから呼び出されて、Sample画面を閉じる時はuniwebivewerを閉じる。
			if (string.Equals(message.path, "close")) {
				uniWebViewer.Close();
			}
		};
	}
}
