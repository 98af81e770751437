/*
 * Shows the area name label, and showing or hiding it also shows or hides the AreaNameBack
 * background under storyBase. Awake saves the starting local position and moves the object under
 * "Panel". Start hides it, and SetText restores the scale and saved position before writing the
 * name.
 */
using UnityEngine;

public class AreaName : MonoBehaviour {
	// 表示/非表示 取得/設定
	public bool SHOW
	{
		get
		{
			return gameObject.activeSelf;
		}
		set
		{
			gameObject.SetActive( value );
			
			// 一緒に表示非表示する背景
			GameObject backGroundImage = GameObject.Find("storyBase").gameObject.transform.FindChild("AreaNameBack").gameObject;
			backGroundImage.SetActive( value );
		}
	}
	
	Vector3 orgPos;


	void Awake() 
	{
		// This is saved before reparenting, so it holds the position relative to the original
		// parent.
		this.orgPos = transform.localPosition;

		GameObject camera = GameObject.Find( "Panel" ).gameObject;
		transform.localScale = Vector3.one;
		transform.parent = camera.transform;
	}
	// Use this for initialization
	void Start () 
	{
		SHOW = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	// テキストをセットする
	public void SetText( string text )
	{
		transform.localScale = Vector3.one;
		transform.position = orgPos;
		UILabel label = gameObject.transform.FindChild( "LabelAreaName" ).gameObject.GetComponent<UILabel>();
		label.text = text;
	}


}
