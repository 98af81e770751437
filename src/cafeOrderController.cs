/*
 * Runs the cat cafe order popup, which spends materials to raise one stat of one user cat.
 * Instantinate fills in the cat, its data and the order type before Start runs. init then loads
 * that cat's material list and lays out the item icons and the before and after values. The OK
 * button calls exeGrowth, which checks the materials and sends the level-up request. The reply
 * plays an effect wrapped in the menu controller's start and end calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cafeOrderController : SingletonSceneLocalObject<cafeOrderController> {

	public GameObject confirmPopupPrefab;
	public GameObject m_EffectObj;

	public GameObject itemPrefab;
	public GameObject m_ItemParent;

	public UILabel 	m_ParamBefore;
	public UILabel 	m_ParamAfter;
	public UILabel 	m_ParamName;

	public static System.Action endCallBackFunc;

	private DeckEditDB.USER_CAT _userCatData;
	private DeckEditDB.DATA_CAT _catData;
	private ButtonCafeMenuOrder.CatCafeOrderType _orderType;


	public static System.Action startCallBackFunc = null;

	/// <summary>
	/// The fields are set right after Instantiate, before the new object's Start, so init sees
	/// them. startCallBackFunc runs even if the prefab has no controller.
	/// </summary>
	public static GameObject Instantinate(GameObject prefab, DeckEditDB.USER_CAT userCatData, DeckEditDB.DATA_CAT dataCat, ButtonCafeMenuOrder.CatCafeOrderType orderType)
	{
		GameObject obj = Instantiate(prefab) as GameObject;
		if (obj != null)
		{
			//初期化処理
			cafeOrderController script = obj.GetComponent<cafeOrderController>();
			if (script != null)
			{
				script._userCatData = userCatData;
				script._catData = dataCat;
				script._orderType = orderType;
			}

		}
		if (startCallBackFunc != null)
		{
			startCallBackFunc();
		}
		return obj;
	}

	//初期化
	void Awake()
	{
		InstanceCheckOnAwake();
	}

	void Start()
	{
		init();
	}

	void Update()
	{
	}

	// 初期化
	public void init()
	{
		// The labels are cleared first, so they stay blank until the resources arrive. They also
		// stay blank for an order type that DispTargetParam doesn't handle.
		transform.parent = GameObject.Find("Panel").transform;
		transform.localScale = Vector3.one;

		clearTargetPram();

		// リソース初期化
		LoadDataBase<CatCafeResourceData>.Instance.cafeResourceInit(_userCatData.user_cat_id,
				() => { 
					SetFuits(); 
					localRefresh();
				}
		);
	}

	// 再描画
	private void localRefresh()
	{
		DispTargetParam();
	}

	public void DispTargetParam()
	{
		// Damage and defense are shown as percentages, with defense getting a minus sign. Defense
		// 5 going to 8 reads -5% and -8%.
		switch (_orderType) {
			case ButtonCafeMenuOrder.CatCafeOrderType.DamageUp:
				m_ParamName.text = "追撃ダメージ量";
				m_ParamBefore.text =  "+" + _userCatData.cat_damage_plus + "%";
				m_ParamAfter.text = "+" + LoadDataBase<CatCafeResourceData>.Instance.nextDamagePlus + "%";
			break;
			case ButtonCafeMenuOrder.CatCafeOrderType.CountPlus:
				m_ParamName.text = "追撃数プラス";
				m_ParamBefore.text = "+" + _userCatData.cat_combo_plus;
				m_ParamAfter.text = "+" + LoadDataBase<CatCafeResourceData>.Instance.nextComboPlus;
			break;
			case ButtonCafeMenuOrder.CatCafeOrderType.DefenseUp:
				m_ParamName.text = "ダメージ軽減";
				m_ParamBefore.text =  "-" + _userCatData.cat_defense_plus + "%";
				m_ParamAfter.text =  "-" + LoadDataBase<CatCafeResourceData>.Instance.nextDefensePlus + "%";
				break;
		}
	}

	public void clearTargetPram()
	{
		m_ParamName.text = string.Empty;
		m_ParamBefore.text = string.Empty;
		m_ParamAfter.text = string.Empty;
	}

	public void SetFuits()
	{
		//右寄せで作る
		float posX_Add = 260;
		float posX_Span = 40;
		float allWidth = 0;

		List<DeckEditDB.CAFE_RESOURCE> itemList = getResourceList();

		int i = 0;
		foreach (DeckEditDB.CAFE_RESOURCE item in itemList)
		{
			GameObject obj = cafeItemData.Instantinate(itemPrefab,
					item.item_id,item.needNum ,item.myNum
					);
			if (obj != null){
					obj.transform.parent = m_ItemParent.transform;
					obj.transform.localPosition = new Vector3((posX_Add + posX_Span) * i, 0);
					obj.transform.localScale = itemPrefab.transform.localScale;
					allWidth += posX_Add + posX_Span;
					i++;
			}

		}

		//アイテムが端っこに寄り过ぎないように調節
		allWidth -= (posX_Span + posX_Add);
		Vector3 pos = m_ItemParent.transform.localPosition;;
		pos.x -= allWidth / 2;
		m_ItemParent.transform.localPosition = pos;

	}

	//親呼び出し
	public void closePopup() 
	{
		Destroy(gameObject);
		// Destroy takes effect at the end of the frame, so the callback still runs while the
		// object exists.
		if (endCallBackFunc != null)
		{
			endCallBackFunc();
		}

	}

	public void exeGrowth()
	{
		List<DeckEditDB.CAFE_RESOURCE> itemList = getResourceList();
		//個数が足りていなければＮＧ
		foreach (DeckEditDB.CAFE_RESOURCE item in itemList)
		{
			// A single material short of its need stops the request. An empty list goes straight
			// to the level up.
			if (item.needNum > item.myNum)
			{
				DialogPopup.popup(confirmPopupPrefab, "材料が足りないにゃ!", "猫喫茶", 
						null,null,DialogPopup.Type.OK);
				return;
			}
		}
		cafeLevelUp();

	}

	public List<DeckEditDB.CAFE_RESOURCE> getResourceList()
	{
		switch (_orderType) {
			case ButtonCafeMenuOrder.CatCafeOrderType.DamageUp:
				return LoadDataBase<CatCafeResourceData>.Instance.cafeResourceList_Damage;
			case ButtonCafeMenuOrder.CatCafeOrderType.CountPlus:
				return LoadDataBase<CatCafeResourceData>.Instance.cafeResourceList_Combo;
			case ButtonCafeMenuOrder.CatCafeOrderType.DefenseUp:
				return LoadDataBase<CatCafeResourceData>.Instance.cafeResourceList_Defense;
			default:
				break;
		}
		// An unknown order type yields an empty list, which exeGrowth treats as needing nothing.
		return new  List<DeckEditDB.CAFE_RESOURCE>();
	}


	public void cafeLevelUp()
	{
		NowLoading.setVisible (true);
		Hashtable param = new Hashtable ();
		param.Add("uniqueID", SceneBase.UUID);
		param.Add("userCatID", _userCatData.user_cat_id);
		// The server receives the order type as its enum number.
		param.Add("powerUpID", (int)_orderType);
		SceneBase.dbAccesser.loadStart("executeCafeLevelUp", "DeckEdit", param, gotoCafeLevelUp, true);
	}

	public void gotoCafeLevelUp(DBResult res)
	{
		var resNest = res.getNestResult("result");
		NowLoading.setVisible (false);


		// The menu controller is told the level up started before the effect plays, and is told it
		// ended from the effect's closing callback.
		SingletonSceneLocalObject<cafeMenuController>.Instance.startCafeLevelUp();


		HappyUpEffect.Instantiate(m_EffectObj,
				_userCatData.cat_id,
				(int)_orderType,
				_userCatData.cat_chara_id,
				_catData.evo_step_num,
				(CatColorConst)_catData.cat_color,
				() =>
		{
			SingletonSceneLocalObject<cafeMenuController>.Instance.endCafeLevelUp();
		});
	}
}
