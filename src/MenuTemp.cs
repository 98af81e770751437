/*
 * Draws two immediate-mode selection grids on every GUI pass, two buttons per row. The first has
 * three buttons that all show the texture loaded in Start, and the second has three text captions.
 */
using UnityEngine;

///<summary>
///単発メニュー表示用
///</summary>
public class MenuTemp : MonoBehaviour {

	//テクスチャ
	Texture2D texture;

	/// <summary>
	/// The selected indices live in fields so they survive between OnGUI calls. The image grid
	/// starts on its first button and the text grid on its second.
	/// </summary>
	int imageIndex;
	int textIndex = 1;

	/*-------------------------------------------------------------------------------
		Start
	-------------------------------------------------------------------------------*/
	void Start () {
		//テクスチャの取得
		texture = Resources.Load ("sprites/cat/escape/cat_escape_00001") as Texture2D;
	}
	
	/*-------------------------------------------------------------------------------
		OnGUI
	-------------------------------------------------------------------------------*/
	void OnGUI () {

		// SelectionGrid returns the index clicked this pass, or the index passed in when nothing
		// was clicked, so writing it back keeps the selection.
		imageIndex = GUILayout.SelectionGrid (imageIndex,
		                                      //表示するボタンのCaption
		                                      new Texture2D[] {
			texture,texture,texture
		},
		2);

		textIndex = GUILayout.SelectionGrid (textIndex,
		                                     //表示するボタンのCaption
		                                     new string[] {
			"111",
			"222",
			"333"
		},
		2);


	}
}
