/*
 * Fits the camera viewport to a fixed aspect once at creation, shrinking one axis and centring it,
 * then removes this component while the Camera keeps its new rect.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour 
{
	
	// カメラが生成されたタイミングでアスペクト比を修正しておく
	void Awake ()
	{
		Camera camera = gameObject.GetComponent< Camera >();
		float targetAspect = 640 / 960f; 	// 640 / 960
		float windowAspect = (float)Screen.height / (float)Screen.width;
		
		if ( targetAspect > windowAspect )
		{
			// 横だと画面外に何かが映ってしまうので
			// 目標アスペクト比が大きいなら縦を基準にして、レンダリング対象を横に拡大
			float multi = windowAspect / targetAspect;
			// For example, multi 0.8 gives a viewport running from 0.1 to 0.9 of the width.
			camera.rect = new Rect( ( 1.0f - multi ) * 0.5f, 0.0f, multi, 1.0f );		
		}		
		else
		{
			// 縦だと都合が悪いので
			// 逆に縦に拡大
			float multi = targetAspect / windowAspect;
			camera.rect = new Rect( 0.0f, ( 1.0f - multi ) * 0.5f, 1.0f, multi );		
		}

		// 生成時にカメラを修正したら、このスクリプト自身は消しておく
		Destroy( this );
	}
}
