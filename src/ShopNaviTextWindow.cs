/*
 * Fills the navigator name and text labels from ShopData for the current mode, after Awake has
 * moved the window under Panel.
 */
using UnityEngine;

using ShopDB;

/// <summary>
/// メッセージウインドウ部分の表示
/// </summary>
public class ShopNaviTextWindow : MonoBehaviour
{
	void Awake()
	{
		Vector3	selfScale			= gameObject.transform.localScale;
		Vector3	selfPosition		= gameObject.transform.localPosition;
		// Local scale and position are saved before reparenting and restored after, so the
		// prefab's layout holds under the new parent.
		gameObject.transform.parent	= GameObject.Find("Panel").gameObject.transform;
		gameObject.transform.localScale		= selfScale;
		gameObject.transform.localPosition	= selfPosition;
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void init()
	{
		ShopMain.Mode mode		= LoadDataBase<ShopData>.Instance.shopSceneMode;
		
		UILabel uiName			= gameObject.transform.FindChild("NaviName").gameObject.GetComponent<UILabel>();
		UILabel uiText			= gameObject.transform.FindChild("NaviText").gameObject.GetComponent<UILabel>();
		
		// A mode other than Shop or Exchange leaves both labels unchanged.
		if(mode == ShopMain.Mode.Shop)
		{
			uiName.text			= LoadDataBase<ShopData>.Instance.ShopNaviName;
			uiText.text			= LoadDataBase<ShopData>.Instance.ShopNaviText;
		}
		else if(mode == ShopMain.Mode.Exchange)
		{
			uiName.text			= LoadDataBase<ShopData>.Instance.ExchangeNaviName;
			uiText.text			= LoadDataBase<ShopData>.Instance.ExchangeNaviText;
		}
	}
}
