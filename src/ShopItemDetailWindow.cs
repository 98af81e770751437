/*
 * Shows a detail popup for one shop record: Awake moves the window under the object named Panel,
 * keeping its local position and scale, and SetDetailInfo fills the name, comment and sprite.
 * Destroying the window calls onDestroy.
 */
using UnityEngine;

public class ShopItemDetailWindow : MonoBehaviour
{
	/// <summary>
	/// The shared no-op default lets OnDestroy invoke onDestroy when no caller has assigned one.
	/// </summary>
	private static System.Action nullAction = () => {
		// nop
	};
	public System.Action onDestroy = nullAction;

	public GameObject 	itemObject;
	public UILabel		itemNameLabel;
	public UILabel		detailLabel;
	void Awake()
	{
		Vector3    selfPosition		= gameObject.transform.localPosition;
		Vector3    selfScale		= gameObject.transform.localScale;
		gameObject.transform.parent = GameObject.Find("Panel").transform;
		gameObject.transform.localPosition	= selfPosition;
		gameObject.transform.localScale		= selfScale;
	}
	void OnDestroy()
	{
		onDestroy();
	}

	public void SetDetailInfo(ShopDB.DATA_SHOP itemData)
	{
		itemObject.SetActive(true);
		char[] separator = new char[]{'×', '+'};
		// The name is cut at the first '×' or '+', so "A×10" and "A+B" both show "A"; a name with
		// neither character is shown whole.
		itemNameLabel.text 	= itemData.item_name.Split(separator)[0];
		detailLabel.text 	= itemData.item_comment;
		
		SetSprite(itemObject, itemData.item_type, itemData.item_id);
	}
	
	private void SetSprite(GameObject item, int itemType, int itemId)
	{
		UI2DSprite itemSprite = item.GetComponent<UI2DSprite>();

		// UIAtlasの参照ではなく、スプライト直接参照するように変更されました
		Util.getRewardSprite((sp) => {
			itemSprite.sprite2D = sp;
		}, itemType, itemId, "m");
	}
}
