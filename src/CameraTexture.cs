using UnityEngine;


/// <summary>
/// カメラ画像テクスチャ制御用のクラス
/// </summary>
public class CameraTexture : MonoBehaviour
{

	private WebCamTexture webcamTexture; 

	public CameraTexture ()
	{
	}
	
	/// <summary>
	/// 今端末にあるカメラを使い、写真を撮れろようにする
	/// </summary>
	public void init()
	{
		WebCamDevice[] dev = WebCamTexture.devices;
		if(dev.Length > 0){
			webcamTexture = new WebCamTexture (dev[0].name, 800, 600, 5);
			webcamTexture.Play ();	//カメラの起動
			Debug.Log("DEVLOG: webcamTexture.Play ();");

		}else{
			Debug.LogWarning("DEVLOG: WebCamTexture.devices.Length == 0");
			throw new UnityException("カメラは見つけられない。");
		}
		
		// テクチャを自分にBINDする	
        renderer.material.mainTexture = webcamTexture;
	}
	
	void OnDestroy()
	{
		if(webcamTexture){
			webcamTexture.Stop ();
        }
	}
	
	public void play()
	{
		
		renderer.material.mainTexture = webcamTexture;
		webcamTexture.Play ();
	}
	
	public void pause()
	{
		webcamTexture.Pause ();
	}
	
	/// <summary>
	/// WebCamTextureを返す
	/// WebCamTextureはカメラ画像を出すTexture
	/// </summary>
	/// <returns>
	/// The webcam texture.
	/// </returns>
	public WebCamTexture getWebcamTexture()
	{
		if(webcamTexture == null) {
			Debug.LogWarning ("DEVLOG: webcamTexture == null");
		}
		return webcamTexture;
	}
	
	/// <summary>
	/// DEBUG用。
	/// 自分にTextureをBINDする。
	/// </summary>
	/// <param name='pixels'>
	/// Pixels.
	/// </param>
	/// <param name='width'>
	/// Width.
	/// </param>
	/// <param name='height'>
	/// Height.
	/// </param>
	public void debugBindTexture(ref Color32[] pixels, int width, int height)
	{
		Texture2D temp = new Texture2D (width, height);
		temp.SetPixels32 (pixels);
		temp.Apply ();
		renderer.material.mainTexture = temp;
	}

}
