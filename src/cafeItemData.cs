/*
 * Shows one cafe ingredient row. The static Instantinate stores the fruit number, needed count and
 * owned count on a new instance. Start then renders the icon, fetched asynchronously through
 * Util.getRewardSprite with type 6, and both counts.
 */
using UnityEngine;

/// <summary>
/// 猫喫茶素材のデータクラス
/// </summary>
public class cafeItemData : MonoBehaviour {

	// リソース追加用 
	public UILabel m_NeedNumLabel;
	public UILabel m_MyNumLabel;
	public UI2DSprite m_Icon;
	private int _fruitNo;
	private int _needNum;
	private int _myNum;

	/********************************
	 * リソース追加用メソッド群
	 ********************************/
	public static GameObject Instantinate(GameObject prefab, int fruitNo ,int needNum ,int myNum){
		GameObject itemObj = Instantiate( prefab ) as GameObject;
		if (itemObj != null) {
			cafeItemData itemData = itemObj.GetComponent<cafeItemData>();
			if (itemData != null) {
				itemData._fruitNo = fruitNo;
				itemData._needNum = needNum;
				itemData._myNum = myNum;
			}
		}
		return itemObj;
	}

	private void Start(){
		init();
	}
	
	private void Update(){
	}

	public void init(){
		localRefresh();
	}

	private void localRefresh(){
		DispFruit();
		DispParam();
	}

	public void DispParam(){
		// Example: needNum 3 and myNum 10 show "×3" and "×10".
		m_NeedNumLabel.text = "×" + _needNum.ToString();
		m_MyNumLabel.text = "×" + _myNum.ToString();
	}

	public void DispFruit(){
		if (m_Icon != null) {
			Util.getRewardSprite((sp) => {
				m_Icon.sprite2D = sp;
			}, 6, _fruitNo, "m");
		}		
	}

}
