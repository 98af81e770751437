/*
 * Builds a preview cat for accessory editing under this object's "edit/character" child, and
 * redraws its accessories while one accessory is being edited. initZone must run first: it caches
 * the cat and the "edit/character/scale/item" icon object, and the other methods skip their work
 * for whichever of the two is missing. setEditAccessory resets the cat to the accessories in
 * AccessoryData's dbAttachAccessory and turns off the slot being edited. It then shows that
 * accessory as a separate icon, whose position getIconPosition reads back.
 */
using UnityEngine;

//-----------------------------------------------
// NOTE : アクセサリ編集　アクセサリを編集するキャラを管理するクラス
//-----------------------------------------------
public class AccessoryEditCharacter : MonoBehaviour {
	public	GameObject	catSimplePrefab;

	private	GameObject	_itemObject;

	private	CatSimple	_catSimple;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void initZone()
	{
		if (catSimplePrefab != null)
		{
			Transform tr = gameObject.transform.Find("edit");
			if (tr != null)
			{
				Transform tr2 = tr.transform.Find("character");
				if (tr2 != null)
				{
					Transform tr3 = tr2.transform.Find("scale");
					if (tr3 != null)
					{
						_itemObject = tr3.transform.Find("item").gameObject;
					}
					// The cat is built from the catId and color held in the AccessoryData
					// instance, then placed under "character" at local origin with unit scale.
					GameObject cat_obj = CatSimple.Instantiate(catSimplePrefab, new Vector3(0,0,0), LoadDataBase<AccessoryData>.Instance.catId, LoadDataBase<AccessoryData>.Instance.color);
					cat_obj.transform.parent        = tr2.transform;
					cat_obj.transform.localPosition = new Vector3(0,0,0);
					cat_obj.transform.localScale    = new Vector3(1,1,1);

					_catSimple = cat_obj.GetComponent<CatSimple>();

					// Starts from the cat wearing the dbAttachAccessory set, with the icon hidden.
					clearEditAccessory();
				}
			}
		}
	}

	public void	clearEditAccessory()
	{
		if (_catSimple!=null)
		{
			_catSimple.deleteAllAccessory();
			_catSimple.setAccessory(LoadDataBase<AccessoryData>.Instance.dbAttachAccessory);
		}
		if (_itemObject!=null)
		{
			_itemObject.SetActive(false);
		}
	}

	public void onAllAccessory()
	{
		if (_catSimple!=null)
		{
			_catSimple.onAccessoryAll();
		}
	}

	public void resetDisp(int iconUserAccId, int slotUserAccId)
	{
		if (_catSimple!=null)
		{
			_catSimple.deleteAllAccessory();
			_catSimple.setAccessory(LoadDataBase<AccessoryData>.Instance.dbAttachAccessory);
		}
		// The slot being edited and any icon-only item are both turned off on the cat, so the
		// accessory is drawn only by the separate icon.
		if (_catSimple!=null)
		{
			// 編集用のスロットを消去する
			_catSimple.offAccessory(slotUserAccId);
			// アイコンのみのアイテムがあれば消しとく
			_catSimple.offAccessory(iconUserAccId);
		}
	}

	//--------------------------
	// NOTE : アイコンを編集用の設定にする
	//--------------------------
	public void setEditAccessory(DB_USER_ACCESSORY userAcc, int slotUserAccId)
	{
		resetDisp(userAcc.user_accessory_id, slotUserAccId);

		if (_itemObject!=null)
		{
			_itemObject.SetActive(true);
			// Stored positions are in hundredths of a unit: pos_x 150 and pos_y -50 place the icon
			// at (1.5, -0.5), with z 0.
			_itemObject.transform.localPosition = new Vector3(userAcc.pos_x / 100f, userAcc.pos_y / 100f);
			Transform iconTrans = _itemObject.transform.Find("icon");
			if (iconTrans!=null)
			{
				SpriteRenderer itemSp = iconTrans.gameObject.GetComponent<SpriteRenderer>();
				if (itemSp!=null)
				{
					// The sprite is set in a callback, so it appears whenever
					// Util.getAccessorySprite delivers it.
					Util.getAccessorySprite(userAcc.accessory_id, (obj) =>
					{
						itemSp.sprite = obj;
					},"m");
				}
			}
		}
	}

	public Vector3 getIconPosition()
	{
		if (_itemObject != null) {
			Vector3 sv = _itemObject.transform.localPosition;
			return new Vector3 (sv.x, sv.y);
		}
		// Without an icon object the origin is returned; z is 0 in either case.
		return new Vector3 ();
	}
}
