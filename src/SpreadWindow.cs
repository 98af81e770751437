/*
 * Preview window that blocks other hits while it is open. It waits 1.5 seconds for the screenshot
 * file, then loads it into the capture sprite, and re-enables hits when destroyed.
 */
using UnityEngine;
using System.IO;

public class SpreadWindow : MonoBehaviour {
	private UI2DSprite capture;
	private Texture2D captureTex;
	private Sprite captureSprite;

	void Awake () {
		UtilSound.playVolumeSE (SEConst.SE_OPEN_WINDOW);

		capture = this.transform.FindChild ("root").FindChild ("capture").GetComponent<UI2DSprite> ();

		Util.setHitEnable (false);

		//画像が出来上がるまでに時間がかかる↓
		StartCoroutine ("waitCapture", 1.5f);
	}

	System.Collections.IEnumerator waitCapture (float time) {
		yield return new WaitForSeconds (time);
		// Any exception, such as the file not existing yet, is swallowed and the sprite is left as
		// it was.
		try {
			string persId = string.Empty;
			persId = Application.persistentDataPath + "/nekosaba.png";
			byte[] image = System.IO.File.ReadAllBytes(persId);
			Texture2D img = new Texture2D(0, 0);
			captureTex = img;
			img.LoadImage(image);

			captureSprite = Sprite.Create (img, new Rect(0.0f,0.0f, img.width, img.height), new Vector2(0,0),100);
			capture.sprite2D = captureSprite;
			float width = 300f;
			// Width is fixed at 300 and height follows the screen aspect with integer math. For
			// example, 1080x1920 gives 300*1920/1080 = 533. The rect is centered and raised by 15.
			float height = 300 * Screen.height / Screen.width;
			capture.SetRect (-width/2, -height/2 + 15, width, height);
		}
		catch {
		}
	}

	void OnDestroy () {
		Util.setHitEnable (true);
		if (captureSprite != null) Destroy (captureSprite);
		if (captureTex != null) Destroy (captureTex);
	}
}
