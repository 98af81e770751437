/*
 * Cafe skill menu for one cat. Instantinate stores the user cat and master cat data, then fires
 * startCallBackFunc. Start parents the menu under "Panel", runs two chained tutorials and fills
 * the labels from _userCatData. openOrderPopup checks the level limits before opening a
 * cafeOrderController popup, tracked in _cafeOrderPopupObj until that popup's end callback clears
 * it. startCafeLevelUp and endCafeLevelUp hide the menu and fire the static effect hooks;
 * closePopup closes any open order popup before destroying the menu.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 猫カフェメニュー
/// </summary>
public class cafeMenuController : SingletonSceneLocalObject<cafeMenuController> {

	public GameObject confirmPopupPrefab;
	public GameObject cafeOrderPrefab;
	public GameObject cafeListPrefab;
	public UILabel m_HappyLevel;
	public UILabel m_DamageTotalValue;
	public UILabel m_CountTotalValue;
	public UILabel m_DefenceTotalValue;

	public UILabel m_DamageValue;		//＋数値
	public UILabel m_CountPlusValue;
	public UILabel m_DefenceValue;
	public UILabel m_DamageLevel;		//lvの＋1
	public UILabel m_CountPlusLevel;
	public UILabel m_DefenceLevel;
	public GameObject tutorialPrefab;
	public List<GameObject> m_KakuseiLevelCounter = new List<GameObject>();
	public List<GameObject> m_DamageLevelCounter = new List<GameObject>();
	public List<GameObject> m_CountPlusLevelCounter = new List<GameObject>();
	public List<GameObject> m_DefenseLevelCounter = new List<GameObject>();
	

	// 静的メンバー *****************************
	public static System.Action startCallBackFunc = null;
	public static System.Action endCallBackFunc = null;
	public static System.Action startEffectFunc = null;
	public static System.Action endEffectFunc = null;

	/// <summary>
	/// カフェスキル強化用のキャットデータ
	/// </summary>
	private DeckEditDB.USER_CAT _userCatData;
	/// <summary>
	/// Only passed through to the order popup.
	/// </summary>
	private DeckEditDB.DATA_CAT _catData;

	/// <summary>
	/// 猫カフェ変化表示用ポップアップ
	/// </summary>
	private GameObject _cafeOrderPopupObj;


	//************************************

	/// <summary>
	/// 猫カフェメニュー生成
	/// </summary>
	/// <param name="prefab">Prefab.</param>
	/// <param name="userCatData">User cat data.</param>
	/// <param name="dataCat">Data cat.</param>
	public static void Instantinate( GameObject prefab, DeckEditDB.USER_CAT userCatData, DeckEditDB.DATA_CAT dataCat ){
		// The data is set before Start, so localRefresh sees it; if the prefab lacks the
		// component, _userCatData stays unset.
		GameObject obj = Instantiate( prefab ) as GameObject;
		if (obj != null) {
			cafeMenuController self = obj.GetComponent<cafeMenuController>();
			if (self != null) {
				self._userCatData = userCatData;
				self._catData = dataCat;
			}
		}

		if (startCallBackFunc != null) {
			startCallBackFunc();
		}
	}

	private void Awake() {
		InstanceCheckOnAwake();
	}
	private void Start() {
		init();
	}
	private void Update() {
	}

	public void init(){
		transform.parent = GameObject.Find("Panel").transform;
		transform.localScale = Vector3.one;

		if (Tutorial.getEnable(TutorialState.NEKO_CAFE_1)) {
			Tutorial.Instantiate(tutorialPrefab, TutorialState.NEKO_CAFE_1, 
				() => {
					// NEKO_CAFE_2 opens only when NEKO_CAFE_1 closes, and both flags are written
					// only in the second tutorial's callback.
					if (Tutorial.getEnable(TutorialState.NEKO_CAFE_2)) {
						Tutorial.Instantiate(tutorialPrefab, TutorialState.NEKO_CAFE_2,
							() => {
								PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.NEKO_CAFE_1), 1);
								PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.NEKO_CAFE_2), 1);
								PlayerPrefs.Save();
							}, TutorialCtrlState.TUTORIAL_SHOT_NO_OTHER, null);
					}
				}, TutorialCtrlState.TUTORIAL_SHOT_NO_OTHER, null);
		}

		//表示設定
		localRefresh();
	}

	private void localRefresh(){
		DispHappyLevel();
		DispKakuseiLevel();
		// Example: cat_damage_plus 5 and cat_combo_damage 20 show "(+5%)" and "20%". The defense
		// row uses a minus sign, so 3 and 10 show "(-3%)" and "-10%".
		DispParam(m_DamageLevelCounter ,m_DamageLevel ,m_DamageValue ,m_DamageTotalValue ,_userCatData.combo_damage_lv ,"(+" + _userCatData.cat_damage_plus.ToString() + "%)" ,_userCatData.cat_combo_damage.ToString() + "%");
		DispParam(m_CountPlusLevelCounter ,m_CountPlusLevel ,m_CountPlusValue ,m_CountTotalValue ,_userCatData.combo_max_lv ,"(+" + _userCatData.cat_combo_plus.ToString() + ")" ,_userCatData.cat_combo_max.ToString());
		DispParam (m_DefenseLevelCounter, m_DefenceLevel, m_DefenceValue, m_DefenceTotalValue, _userCatData.def_lv, "(-" + _userCatData.cat_defense_plus.ToString() + "%)", "-" + _userCatData.cat_def.ToString() + "%");
	}


	public void DispHappyLevel(){
		if (m_HappyLevel != null) {
			m_HappyLevel.text = _userCatData.cat_grow_lv.ToString() + "/" + _userCatData.cat_grow_max_lv.ToString();
		}
	}

	/// <summary>
	/// 覚醒レベル表示
	/// </summary>
	public void DispKakuseiLevel(){
		// Counters are 1-based; example: cat_awake_lv 2 with five icons leaves the first two
		// active.
		int wk_num = 1;
		foreach (GameObject go in m_KakuseiLevelCounter) {
			go.SetActive(wk_num <= _userCatData.cat_awake_lv);
			wk_num++;
		}
	}

	public void DispParam(List<GameObject> goList ,UILabel levelLabel ,UILabel plusLabel ,UILabel totalLabel ,int level ,string plusValue ,string totalValue ){
		int wk_num = 1;
		foreach (GameObject go in goList) {
			go.SetActive(wk_num <= level);
			wk_num++;
		}

		//Labelを次のLvに変更したいから1増やす
		if (levelLabel != null) {
			// Example: with dbGrowthLevelMax 5, level 4 shows "5" and level 5 shows "-".
			int wk = level + 1;
			if (wk > LoadDataBase<UserCatDeckData>.Instance.dbGrowthLevelMax) {
				levelLabel.text = "-";
			}else{
				levelLabel.text = wk.ToString();
			}
		}

		if (plusLabel != null) {
			plusLabel.text = plusValue;
		}

		if (totalLabel != null) {
			totalLabel.text = totalValue;
		}
	}

	/// <summary>
	/// 削除
	/// </summary>
	public void closePopup(){
		// The order popup is closed first so it does not outlive the menu.
		if (_cafeOrderPopupObj != null) {
			cafeOrderController orderController = _cafeOrderPopupObj.GetComponent<cafeOrderController>();
			if (orderController != null) {
				orderController.closePopup();
			}
		}
		Destroy( gameObject );
		// Destroy takes effect at the end of the frame, so the object still exists while this
		// callback runs.
		if (endCallBackFunc != null) {
			endCallBackFunc();
		}
	}

	/// <summary>
	/// 猫喫茶スキル上げ用のポップアップを表示
	/// </summary>
	/// <param name="orderType">Order type.</param>
	public void openOrderPopup(ButtonCafeMenuOrder.CatCafeOrderType orderType){

		int nowLevel = 5;
		// Only the three order types are accepted; any other shows a not-on-menu dialog and stops.
		switch (orderType) {
		case ButtonCafeMenuOrder.CatCafeOrderType.DamageUp:
			nowLevel = _userCatData.combo_damage_lv;
			break;
		case ButtonCafeMenuOrder.CatCafeOrderType.CountPlus:
			nowLevel = _userCatData.combo_max_lv;
			break;
		case ButtonCafeMenuOrder.CatCafeOrderType.DefenseUp:
			nowLevel = _userCatData.def_lv;
			break;
		default:
			DialogPopup.popup(confirmPopupPrefab ,"メニューに無いにゃ。" ,"猫喫茶");
			return;
		}

		//レベルが最大かチェック
		if (nowLevel >= LoadDataBase<UserCatDeckData>.Instance.dbGrowthLevelMax) {
			DialogPopup.popup(confirmPopupPrefab ,"これ以上成長できないにゃ。" ,"猫喫茶");
			return;
		}

		if (_userCatData.cat_grow_lv >= _userCatData.cat_grow_max_lv) {

			//覚醒レベルの最大かチェック
			if (_userCatData.cat_awake_lv >= LoadDataBase<UserCatDeckData>.Instance.dbKakuseiLevelMax) {
				//情報を表示
				DialogPopup.popup(confirmPopupPrefab ,"しあわせレベルがいっぱいにゃ。\nこれ以上成長できないにゃ。" ,"猫喫茶");
				return;
			}

			//ねこ鍋画面へ
    	    DialogPopup.popup(confirmPopupPrefab ,"しあわせレベルがいっぱいにゃ。\n覚醒して最大値を上げるにゃ？" ,"猫喫茶",
				toNekonabeScene,null, DialogPopup.Type.IIE_HAI);
			// When the happiness level is full but awakening can still rise, the yes/no dialog
			// offers toNekonabeScene instead of an order.
			return;
		}

		// Set before creation so the new popup clears _cafeOrderPopupObj when it closes.
		cafeOrderController.endCallBackFunc = closeItemList_CallBack;
		_cafeOrderPopupObj = cafeOrderController.Instantinate(cafeOrderPrefab ,_userCatData ,_catData ,orderType);
	}

	/// <summary>
	/// OrderPopupの終わりのコールバック
	/// </summary>
	public void closeItemList_CallBack(){
		_cafeOrderPopupObj = null;
	}

	public void openItemList(){
		cafeListController.Instantinate( cafeListPrefab );
	}

	public void toNekonabeScene(){
		// Stores the cat in shared data for the nekonabe scene, then moves scene only after
		// deckEditInit calls back.
		LoadDataBase<CatCafeResourceData>.Instance.nekonabeUserCat = _userCatData;
		LoadDataBase<UserCatDeckData>.Instance.deckEditInit(() => {
			SceneBase.moveScene("nekonabe");
		});
	}

	public void startCafeLevelUp(){
		// Hides the menu and order popup rather than destroying them, so the effect can play;
		// endCafeLevelUp later closes them.
		gameObject.SetActive(false);
		if (_cafeOrderPopupObj != null) {
			_cafeOrderPopupObj.SetActive(false);
		}
		if (startEffectFunc != null) {
			startEffectFunc();
		}
	}

	
	/// <summary>
	/// エフェクト終わり
	/// </summary>
	public void endCafeLevelUp(){
		// 終了
		closePopup();
		//エフェクト終わりのコールバック
		if (endEffectFunc != null) {
			// Runs after closePopup, so endCallBackFunc fires before endEffectFunc.
			endEffectFunc();
		}
	}
	
}
