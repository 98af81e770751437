/*
 * Confirmation window for awakening one cat by consuming another. Instantiate stores both cats,
 * three callbacks and the bell cost for the first cat's rarity, then fills the bell labels and
 * wires the close and OK buttons. Start reparents the window and previews the first cat's HP and
 * attack after the merge. OK checks the user's gold bells and posts the exeKakusei request; on the
 * reply it destroys the window, passes the reply to the execute callback and plays the awakening
 * effect, whose end runs the effect-end callback. Close destroys the window and runs the close
 * callback.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 覚醒確認ウィンドウ
/// </summary>
public class KakuseiItemUseWindow : MonoBehaviour 
{

	public UILabel		labelNeedBell;
	public UILabel		labelBeforeBell;
	public UILabel		labelAfterBell;

	public GameObject dialog;

	public GameObject	effectPrefab;
	public DeckEditButton	closeButton;
	public DeckEditButton	okButton;

	/// <summary>
	/// Bell cost that is shown and then checked in selectOk; Instantiate overwrites it from the
	/// rarity table.
	/// </summary>
	private int needBellGold = 100;

    VoidCallback	closeCallback;
    public delegate void DBResultCallack(DBResult res);
    DBResultCallack	executeCallback;
    VoidCallback	effectEndCallback;

	private DeckEditDB.USER_CAT		userCat1;
	private DeckEditDB.USER_CAT		userCat2;
	private DeckEditDB.USER_INFO	dbUserInfo;

	public static GameObject Instantiate(GameObject prefab, DeckEditDB.USER_CAT catData1, DeckEditDB.USER_CAT catData2, VoidCallback close_, DBResultCallack effect_start_, VoidCallback effect_end_)
	{
		// This resolves to Object.Instantiate, since this factory's own overload takes six
		// arguments.
		GameObject inst = Instantiate(prefab) as GameObject;
		if(inst != null)
		{
			KakuseiItemUseWindow component = inst.transform.gameObject.GetComponent<KakuseiItemUseWindow>();
			if(component != null)
			{
				component.pushedOK = false;
				component.dbUserInfo = new DeckEditDB.USER_INFO(LoadDataBase<UserCatDeckData>.Instance.dbUserInfo);

				component.userCat1 = catData1;
				component.userCat2 = catData2;
				
				component.closeCallback = close_;
				component.executeCallback = effect_start_;
				component.effectEndCallback = effect_end_;

				// This must come after userCat1 is assigned, because GetNeedBellGold reads the
				// rarity from that field.
				component.needBellGold = component.GetNeedBellGold(catData1.cat_rarity);

				component.initWindow();
			}
		}
		return inst;
	}

	void Awake () 
	{
	}

	void Start ()
	{	
		// 親を設定し直さないと、ウィンドウの座標がおかしくなるので注意
        Vector3 scale = this.transform.localScale;
        // Assigning transform.parent keeps the world position and scale, so the local values are
        // saved first and then restored under Panel to keep the prefab's layout.
        Vector3 pos = this.transform.localPosition;
        GameObject baseObj = GameObject.Find("Panel").gameObject;
        this.transform.parent = baseObj.transform;
        this.transform.localPosition = pos;
        this.transform.localScale = scale;

		// 結果画面設定
		setupResultWindow();
		setResultWindow();
	}

	// 結果画面の各パーツの取得
	public void setupResultWindow()
	{
		Transform baseObj = this.transform.FindChild("window");
		Transform obj = baseObj.FindChild("resultWindow");
		hpLabel_1 = obj.FindChild("hp_before").GetComponent<UILabel>();
		hpLabel_2 = obj.FindChild("hp_after").GetComponent<UILabel>();
		atkLabel_1 = obj.FindChild("atk_before").GetComponent<UILabel>();
		atkLabel_2 = obj.FindChild("atk_after").GetComponent<UILabel>();
	}

	// 結果画面の更新
	public void setResultWindow()
	{
		hpLabel_1.text = userCat1.cat_max_hp_camera_plus.ToString();
		// The gain is the second cat's plus value times the rate, rounded up by myCelling, and the
		// total is then capped. For example, 10 plus 25 at rate 0.5 gives 10 + 13 = 23.
		float newHp = userCat1.cat_max_hp_camera_plus + myCelling( (double)userCat2.cat_max_hp_camera_plus * LoadDataBase<UserCatDeckData>.Instance.dbKakuseiPlusRate_MaxHp);
		if(newHp > LoadDataBase<UserCatDeckData>.Instance.dbKakuseiHpPlusMax){
			newHp = LoadDataBase<UserCatDeckData>.Instance.dbKakuseiHpPlusMax;
		}
		hpLabel_2.text = newHp.ToString();

		atkLabel_1.text = userCat1.cat_atk_camera_plus.ToString();
		float newAtk = userCat1.cat_atk_camera_plus + myCelling( (double)userCat2.cat_atk_camera_plus * LoadDataBase<UserCatDeckData>.Instance.dbKakuseiPlusRate_Atk);
		if(newAtk > LoadDataBase<UserCatDeckData>.Instance.dbKakuseiAtkPlusMax){
			newAtk = LoadDataBase<UserCatDeckData>.Instance.dbKakuseiAtkPlusMax;
		}
		atkLabel_2.text = newAtk.ToString();

	}

	/// <summary>
	/// Rounds up, except that fractions below 0.01 are dropped. For example, 12.5 gives 13, but
	/// 12.004 gives 12 because both floors equal 12.
	/// </summary>
	public int myCelling(double data){
		double foor = System.Math.Floor(data);
		double foor2 = System.Math.Floor(data*100) /100;

		Debug.Log("foor=" + foor + "  foor2=" + foor2);
		if(foor == foor2){
			return (int)foor;
		}else{
			return (int)foor + 1;
		}
	}

	private UILabel hpLabel_1;
	private UILabel hpLabel_2;
	private UILabel atkLabel_1;
	private UILabel atkLabel_2;

	// 初期表示画面の更新
	public void initWindow()
	{
		Debug.Log("------------ initWindow() ");

		labelNeedBell.text = needBellGold.ToString();
		labelBeforeBell.text = dbUserInfo.bell_gold.ToString();
		// Shows the balance after paying. It can be negative, and selectOk then refuses to send
		// the request.
		labelAfterBell.text = (dbUserInfo.bell_gold - needBellGold).ToString();

		closeButton.CB_ACTION = close;
		okButton.CB_ACTION = selectOk;
	}

	// ウィンドウを閉じる
	public void close(GameObject obj){
		Debug.Log("------------ close() ");

		// Destroy takes effect at frame end, so the callback below still runs; it is invoked
		// without a null check, so close_ must be non-null.
		Destroy( gameObject );

		// 親指定呼び出し
		closeCallback();
	}
	
	// 演出開始
	public void effect_start(GameObject obj, DBResult res){
		Destroy( gameObject );
		// 親指定呼び出し
		executeCallback(res);
	}
	
	/// <summary>
	/// Set once a request is sent, so repeated OK taps don't post the request twice.
	/// </summary>
	private bool pushedOK = false;

	public int GetNeedBellGold(int rarity_no)
	{
		// Uses userCat1's rarity; any rarity other than N, R and SR falls back to 100.
		switch( (RarityConst)userCat1.cat_rarity ){
		case RarityConst.RARITY_N  : return LoadDataBase<UserCatDeckData>.Instance.dbKakuseiCost_N;
		case RarityConst.RARITY_R  : return LoadDataBase<UserCatDeckData>.Instance.dbKakuseiCost_R;
		case RarityConst.RARITY_SR : return LoadDataBase<UserCatDeckData>.Instance.dbKakuseiCost_SR;
		}
		return 100;
	}

	public void selectOk(GameObject obj)
	{
		Debug.Log("------------ selectOk() ");

		if(pushedOK == false){
			// 鈴が足りないか
			if(needBellGold > this.dbUserInfo.bell_gold){

				// The yes/no dialog leads either to destroying the window and calling missionInit,
				// or to a normal close through the close callback.
				DialogPopup.popup(dialog,
				                  "金の鈴が足りないにゃ！\nおしごとで集めるにゃ？",
				                  "ねこ鍋:覚醒",
				                  delegate{
					Destroy ( gameObject );
					LoadDataBase<MissionData>.Instance.missionInit();
				},
				                  delegate{
					close( this.gameObject );
				},
				                  DialogPopup.Type.IIE_HAI
				                  );
			}else if( effectPrefab != null ){
				// When effectPrefab is null, OK does nothing and pushedOK stays false.
				pushedOK = true;
				postKakusei();
			}
		}
	}

	// 覚醒要求発行
	public void postKakusei(){
		MonoBehaviour.print("postKakusei() : ");
		// The loading indicator stays visible until postKakusei_CallBack hides it.
		NowLoading.setVisible(true,false);

		Hashtable _data = new Hashtable() {
			{"uniqueID"					, SceneBase.UUID },
			{"userCatID_1"              , userCat1.user_cat_id },
			{"userCatID_2"              , userCat2.user_cat_id },
		};
		
		// The reply arrives in postKakusei_CallBack.
		SceneBase.dbAccesser.loadStart("exeKakusei", "DeckEdit", _data, postKakusei_CallBack, false, false);
	}
	
	// 覚醒要求結果
	public void postKakusei_CallBack( DBResult res){
		Debug.Log("----------- postKakusei_CallBack() ");

		bool success = true;
		
		DBResult rs = res.getNestResult("result");
		// The resulting cat in result.DATA_CAT supplies the parameters for the effect.
		DeckEditDB.DATA_CAT cat = new DeckEditDB.DATA_CAT(rs["DATA_CAT"]);		

		// 覚醒演出開始
		effect_start(gameObject, res);

		// ローディング中断
		NowLoading.setVisible(false,false);
		
		// 成功であれば演出開始
		if(success){			
			// effect_start has already queued this window's destruction, but since Destroy is
			// deferred the effect is still created here as its own object; effectEndCallback runs
			// when the effect finishes.
			AwakeEffect.Instantiate(effectPrefab, cat.cat_id, cat.cat_chara_id, (CatColorConst)cat.cat_color, cat.evo_step_num
			                        ,() => {
                    Debug.Log("KakuseiEffect:finish");
					effectEndCallback();
				});	// 演出開始
		}
		
	}
}
