/*
 * Keeps one hidden sprite object for each entry in statusIcon, in the same order as the
 * BattleStatusConst values. setVisible casts a status to its list index and toggles that renderer.
 * updatePosition stacks only the visible icons downward from local y 0.9 in steps of 0.25.
 * setVisible does not reposition anything, so updatePosition has to be called after visibility
 * changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatusIcon : MonoBehaviour {

	//========================
	//	UI
	//========================
	public Sprite[] statusIcon;
	
	//========================
	//	プロパティ
	//========================
	private List<GameObject> iconList;

	// Awake メソッド
	void Awake(){
		iconList = new List<GameObject>();
	}

	// Start メソッド
	void Start () {
		// ステータスの数
		for( int i = 0; i < statusIcon.Length; i++ ){
			// オブジェクトを生成
			GameObject iconObj = new GameObject();
			iconObj.transform.parent = this.transform;

			// イメージをセット
			SpriteRenderer sr = iconObj.AddComponent< SpriteRenderer > ();
			sr.sprite = statusIcon[i];

			// 見えないようにしておく
			sr.enabled = false;

			// iconListに格納
			iconList.Add(iconObj);
		}

		// 初期位置を更新
		updatePosition();
	}
	
	//====================================
	//	メソッド
	//====================================
	/// <summary>
	/// ステータスのアイコンを表示非表示にする.
	/// </summary>
	/// <param name="status">対応ステータス</param>
	/// <param name="visible">表示非表示</param>
	public void setVisible(BattleStatusConst status , bool visible){
		// The cast status is the list index, so it must be below statusIcon.Length, and Start must
		// already have filled the list.
		iconList[(int)status].GetComponent<SpriteRenderer> ().renderer.enabled = visible;
	}

	/// <summary>
	/// アイコンの位置を更新する.
	/// </summary>
	public void updatePosition(){
		// 余白
		int border = 0;
		// ステータスの数
		foreach(GameObject icon in iconList ){
			if( icon.GetComponent<SpriteRenderer> ().renderer.enabled ){
				// For example, if only the second and fourth icons are visible, they go to y 0.9
				// and 0.65. Hidden icons keep their old position.
				icon.transform.localPosition = new Vector3(0.25f,0.9f - 0.25f * border,0);
				border++;
			}
		}
	}
}
