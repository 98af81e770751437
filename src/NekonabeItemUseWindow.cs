/*
 * Shows the confirmation step for combining two cats: the gold-bell cost set by the first cat's
 * rarity, the bells before and after, and both cats' HP, attack, level, face and element.
 * Instantiate fills the fields and calls initWindow before Start runs, so initWindow may use only
 * the data set there; Start then reparents the window and fills the stat panel. OK either opens a
 * shortage popup or posts the combine request. Its callback destroys the window, passes the result
 * to the caller and spawns the effect prefab, whose finish calls the end callback.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class NekonabeItemUseWindow : MonoBehaviour {

	public UILabel labelNeedBell;
	public UILabel labelBeforeBell;
	public UILabel labelAfterBell;

	public GameObject dialog;

	public GameObject effectPrefab;	// エフェクト.
	public DeckEditButton closeButton;
	public DeckEditButton okButton;	// OKボタン.

	private int needBellGold = 100;	// 金の鈴(必要数)
	VoidCallback closeCallback;
	DBResultCallack executeCallback;
	VoidCallback effectEndCallback;

	private DeckEditDB.USER_CAT userCat1;
	private DeckEditDB.USER_CAT userCat2;

    private DeckEditDB.USER_INFO dbUserInfo;

	/// <summary>
	/// Set once OK passes the bell check and the request is posted; after that, selectOk returns at
	/// once, so repeated taps send one request.
	/// </summary>
	bool pushedOK;
	//=========================================================================================
	/**
	 * Instance.
	 */
	public static GameObject Instantiate(GameObject prefab, DeckEditDB.USER_CAT catData1, DeckEditDB.USER_CAT catData2, VoidCallback close_, DBResultCallack effect_start_, VoidCallback effect_end_)
	{
		GameObject go = Instantiate(prefab) as GameObject;
		if (go != null)
		{
			NekonabeItemUseWindow dialog = go.transform.gameObject.GetComponent<NekonabeItemUseWindow> ();
			if ( dialog != null )
			{
				dialog.pushedOK = false;
                // The bell counts shown and checked come from this USER_INFO, built when the
                // window is created.
                dialog.dbUserInfo = new DeckEditDB.USER_INFO(LoadDataBase<UserCatDeckData>.Instance.dbUserInfo);
				dialog.userCat1 = catData1;
				dialog.userCat2 = catData2;
				dialog.closeCallback = close_;
				dialog.executeCallback = effect_start_;
				dialog.effectEndCallback = effect_end_;

				// 必要な金の鈴を算出する.
				dialog.needBellGold = dialog.GetNeedBellGold (catData1.cat_rarity);

				// initWindow needs needBellGold, which is set just above, and the label and button
				// fields from the prefab.
				dialog.initWindow ();
			}
		}
		return go;
	}

	//---------------------------------------------------------------
	void Awake()
	{
	}

	//---------------------------------------------------------------

	void Start() {

		// キャラクターウィンドウの設定を保存
		Vector3 lastActiveWindowScale = transform.localScale;
		Vector3 lastActiveWindowPos = transform.localPosition;

		// 親をPanelに変更
		GameObject CanvasPanelObject = GameObject.Find ("Panel").gameObject;
		// Assigning parent keeps the world transform, which changes the local values; the saved
		// local position and scale are written back below so the window keeps its prefab layout
		// under Panel.
		transform.parent = CanvasPanelObject.transform;

		// 大きさと位置を戻す
		transform.localPosition = lastActiveWindowPos;
		transform.localScale = lastActiveWindowScale;

		setupResultWindow ();
		// setResultWindow writes to the labels that setupResultWindow finds, so this order is
		// required.
		setResultWindow ();
	}


	
	private UILabel hpLabel_1;
	private UILabel hpLabel_2;
	private UILabel atkLabel_1;
	private UILabel atkLabel_2;
	
	public UILabel m_CatLevel_1;
	public UILabel m_CatLevel_2;
	
	public UI2DSprite m_CatImage_1;
	public UI2DSprite m_CatImage_2;
	
	public GameObject m_CatObj_1;
	public GameObject m_CatObj_2;
	
	//---------------------------------------------------------------
	// リザルトウィンドウをセットアップ.
	public void setupResultWindow() {
		Transform windowTransform = transform.FindChild ("window");
		
		Transform resultWindow = windowTransform.FindChild ("resultWindow");
		hpLabel_1  = resultWindow.FindChild ("hp_before").GetComponent<UILabel> ();
		hpLabel_2  = resultWindow.FindChild ("hp_after").GetComponent<UILabel> ();
		atkLabel_1 = resultWindow.FindChild ("atk_before").GetComponent<UILabel> ();
		atkLabel_2 = resultWindow.FindChild ("atk_after").GetComponent<UILabel> ();
	}
	
	// リザルトウィンドウのパラメーターをセット.
	public void setResultWindow() {
		// The before column shows userCat2's values and the after column shows userCat1's.
		hpLabel_1.text  = userCat2.cat_max_hp_camera_plus.ToString ();
		hpLabel_2.text  = userCat1.cat_max_hp_camera_plus.ToString ();
		atkLabel_1.text = userCat2.cat_atk_camera_plus.ToString ();
		atkLabel_2.text = userCat1.cat_atk_camera_plus.ToString ();
		
		if( m_CatLevel_1 != null ) {		
			m_CatLevel_1.text = userCat1.cat_lv.ToString();
		}
		
		// 吸収するねこのお顔を表示.
		if( m_CatImage_1 != null ) {		
			Util.getFaceSprite( userCat1.cat_id, (sp)=>{ 
				m_CatImage_1.sprite2D = sp;
			}, "m");
		}
		
		if(m_CatLevel_2 != null) {
			m_CatLevel_2.text = userCat2.cat_lv.ToString ();
		}
		// 吸収されるねこのお顔を表示.
		if (m_CatImage_2 != null) {
			Util.getFaceSprite( userCat2.cat_id, (sp) => {
				m_CatImage_2.sprite2D = sp; 
			}, "m");
		}

		// Maps child frame names to elements; DispExclusiveElement turns on only the frame that
		// matches each cat's element.
		Dictionary<string, ElementConst> elem_table = new Dictionary<string, ElementConst> ();
		elem_table.Add ("frameFire", ElementConst.ELEMENT_TYPE_FIRE);
		elem_table.Add ("frameWater",ElementConst.ELEMENT_TYPE_WATER);
		elem_table.Add ("frameWind", ElementConst.ELEMENT_TYPE_WIND);
		elem_table.Add ("frameShine",ElementConst.ELEMENT_TYPE_SHINE);
		elem_table.Add ("frameDark", ElementConst.ELEMENT_TYPE_DARK);
		
		DispExclusiveElement (m_CatObj_1, elem_table, (ElementConst)userCat1.element);
		DispExclusiveElement (m_CatObj_2, elem_table, (ElementConst)userCat2.element);
	}
	
	// ほしいenumのオンオフ切り替え.
	private void DispExclusiveElement (GameObject obj, Dictionary<string, ElementConst> dict, ElementConst sel)
	{
		// Child names missing under obj are skipped; if sel matches no entry, every frame found is
		// hidden.
		foreach (KeyValuePair<string, ElementConst> pair in dict) {
			Transform t = obj.transform.FindChild (pair.Key);
			if (t != null) {
				bool flag = pair.Value == sel;
				t.gameObject.SetActive (flag);
			}
		}
	}

	// 必要な金の鈴を取得します
	public int GetNeedBellGold(int rarity_no)
	{
		// Switches on userCat1's rarity, which Instantiate sets before calling this. N, R and SR
		// read their costs from loaded data, while UR and any other value fall through to 100.
		switch ((RarityConst)userCat1.cat_rarity)
		{
		case RarityConst.RARITY_N:
			return LoadDataBase<UserCatDeckData>.Instance.dbNekonabeCost_N;
			
		case RarityConst.RARITY_R:
			return LoadDataBase<UserCatDeckData>.Instance.dbNekonabeCost_R;
			
		case RarityConst.RARITY_SR:
			return LoadDataBase<UserCatDeckData>.Instance.dbNekonabeCost_SR;
			
		case RarityConst.RARITY_UR:
			break;
			
		}
		return 100;
	}
	//---------------------------------------------------------------
	
	/**
	 * Window 初期化.
	 */
	public void initWindow()
	{
		Debug.Log ("------------ initWindow() ");

		//使用する金の鈴の残数.
		labelNeedBell.text = needBellGold.ToString();
		labelBeforeBell.text = dbUserInfo.bell_gold.ToString();
		
		// 使用後の金の鈴.
		labelAfterBell.text = (dbUserInfo.bell_gold - needBellGold).ToString();
		
		// The buttons' CB_ACTION hooks send taps to close and selectOk.
		closeButton.CB_ACTION = close;
		okButton.CB_ACTION = selectOk;
	}
	//---------------------------------------------------------------
	
	public void close(GameObject obj)
	{
		Destroy (this.gameObject);
		// Destroy takes effect at the end of the frame, so the callback runs while this object
		// still exists.
		closeCallback ();
	}
	public void effect_start(GameObject obj, DBResult res)
	{
		Destroy (this.gameObject);
		executeCallback (res);
	}

	public delegate void DBResultCallack(DBResult res);


	/**
	 * OKボタンをタップ.
	 */
	public void selectOk(GameObject obj)
	{
		Debug.Log ("------------ selectOk() ");
		if ( pushedOK )	return;
		
		//金の鈴の数チェック.
		if( needBellGold > dbUserInfo.bell_gold ) {
			// 足りない場合は.
			
			// お知らせ
			DialogPopup.popup(
				dialog,
				"金の鈴が足りないにゃ！\nおしごとで集めるにゃ？",
				"ねこ鍋",
				()=> {	// Yes!.
					// お仕事の画面に遷移.
					Destroy(this.gameObject);
					// The Yes path destroys the window and calls missionInit.
					LoadDataBase<MissionData>.Instance.missionInit();	// ゲーム状態遷移.
				},
				()=> {	// No.
					// The No path goes through close, so closeCallback still fires.
					close( this.gameObject );
				},
				DialogPopup.Type.IIE_HAI);
			
		} else {
			// 決定.
			
			if( effectPrefab != null ) {
				// When effectPrefab is unset, the tap does nothing and pushedOK stays false.
				pushedOK = true;
				postNekonabe();
			}
		}
	}

	/**
	 * API投げる.
	 */
	public void postNekonabe()
	{
		print ("postNekonabe() : ");

		// The loading indicator stays visible until postNekonabe_CallBack hides it.
		NowLoading.setVisible (true, false);

		// パラメータ.
		Hashtable parameters = new Hashtable ();
		parameters.Add ("uniqueID", SceneBase.UUID);
		parameters.Add ("userCatID_1", userCat1.user_cat_id);
		// The request carries SceneBase.UUID and both cats' user_cat_id values; the reply comes
		// back in postNekonabe_CallBack.
		parameters.Add ("userCatID_2", userCat2.user_cat_id);
		
		// API.
		
		SceneBase.dbAccesser.loadStart ("exeNekonabe", "DeckEdit", parameters, postNekonabe_CallBack, false, false);
	}

	/**
	 * ねこ鍋の完了コールバック.
	 */
	public void postNekonabe_CallBack(DBResult res)
	{
		Debug.Log ("----------- postNekonabe_CallBack() ");
		var success = true;
		DBResult catResult = res.getNestResult ("result");

		// The combined cat comes from the DATA_CAT entry in the nested "result".
		var newCat = new DeckEditDB.DATA_CAT (catResult["DATA_CAT"]);

		// エフェクト開始.

		effect_start (this.gameObject, res);	// こっちはこっちでやりたい処理が有る為.

		// effect_start has already scheduled this window's destruction and passed res on; the rest
		// of this method still runs because destruction is deferred.
		NowLoading.setVisible (false, false);
		if ( success )
		{
			// The effect is built from the new cat's id, character id, color and evolution step;
			// when it finishes, it calls effectEndCallback.
			NekonabeEffect.Instantiate (effectPrefab, newCat.cat_id, newCat.cat_chara_id, (CatColorConst)newCat.cat_color, newCat.evo_step_num, () => {
				Debug.Log ("NekonabeEffect:finish");
				effectEndCallback ();
			});
		}
	}
}
