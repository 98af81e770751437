/*
 * Result window shown after awakening, comparing a cat's HP and attack camera bonuses and its
 * maximum growth level before and after. Instantiate stores the before, after and consumed cat
 * data and a close callback. Awake runs inside Instantiate, before those fields are set, so it
 * only reparents the window under Panel and looks up six labels. Start runs later and fills the
 * labels, the level, the face sprite and the element frame from the stored data. close destroys
 * the window and then calls the callback if one was given.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 覚醒結果ウィンドウ
/// </summary>
public class KakuseiResult : MonoBehaviour 
{
	void Awake () 
	{
        // Reassigning the parent keeps the world scale, so the scale is reset afterwards.
        this.transform.parent = GameObject.Find("Panel").transform;
        this.transform.localScale = new Vector3(1, 1);

        Transform obj = this.transform.FindChild("window");
		hpLabel_1 = obj.FindChild("hp_before").GetComponent<UILabel>();
		hpLabel_2 = obj.FindChild("hp_after").GetComponent<UILabel>();
		atkLabel_1 = obj.FindChild("atk_before").GetComponent<UILabel>();
		atkLabel_2 = obj.FindChild("atk_after").GetComponent<UILabel>();
		happyLabel_1 = obj.FindChild("happyLevel_before").GetComponent<UILabel>();
		happyLabel_2 = obj.FindChild("happyLevel_after").GetComponent<UILabel>();
	}

	void Start () 
	{
		UtilSound.playVolumeSE(SEConst.SE_MINI_FANFARE);

		hpLabel_1.text = catData_Before.cat_max_hp_camera_plus.ToString();
		hpLabel_2.text = catData_After.cat_max_hp_camera_plus.ToString();
		atkLabel_1.text = catData_Before.cat_atk_camera_plus.ToString();
		atkLabel_2.text = catData_After.cat_atk_camera_plus.ToString();
		happyLabel_1.text = catData_Before.cat_grow_max_lv.ToString();
		happyLabel_2.text = catData_After.cat_grow_max_lv.ToString();

		// LvはUI直置きなので、設定しないと変更される可能性がある
		if(m_CatLevel_1 != null){
			m_CatLevel_1.text = catData_After.cat_lv.ToString();
		}
		
		if(m_CatImage_1 != null){
			// The face sprite is assigned inside the callback rather than being returned.
			Util.getFaceSprite( catData_After.cat_id, (Sprite sp)=>{
				m_CatImage_1.sprite2D = sp;
			}, "m");
		}

		Dictionary<string, ElementConst> dict = new Dictionary<string, ElementConst>{
			{ "frameFire", ElementConst.ELEMENT_TYPE_FIRE },
			{ "frameWater", ElementConst.ELEMENT_TYPE_WATER },
			{ "frameWind", ElementConst.ELEMENT_TYPE_WIND },
			{ "frameShine", ElementConst.ELEMENT_TYPE_SHINE },
			{ "frameDark", ElementConst.ELEMENT_TYPE_DARK }
		};
		DispExclusiveElement(m_CatObj_1, dict, (ElementConst)catData_After.element);
	}

	public UILabel m_CatLevel_1;
	public UI2DSprite	m_CatImage_1;

	public GameObject m_CatObj_1;

	VoidCallback	closeCallback;

	private UILabel hpLabel_1;
	private UILabel hpLabel_2;
	private UILabel atkLabel_1;
	private UILabel atkLabel_2;
	private UILabel happyLabel_1;
	private UILabel happyLabel_2;

	private DeckEditDB.USER_CAT		catData_Before;
	private DeckEditDB.USER_CAT		catData_After;
	private DeckEditDB.USER_CAT		catData_Delete;

	public static GameObject Instantiate(GameObject prefab, DeckEditDB.USER_CAT catBefore, DeckEditDB.USER_CAT catAfter, DeckEditDB.USER_CAT catDelete, VoidCallback closeCallback_)
	{
		GameObject inst = Instantiate(prefab) as GameObject;
		KakuseiResult component = inst.GetComponent<KakuseiResult>();
		
		component.closeCallback = closeCallback_;

		component.catData_Before = catBefore;
		component.catData_After = catAfter;
		component.catData_Delete = catDelete;

		return inst;
	}

	// 結果画面を閉じる
	public void close(){										
		Debug.Log("========== Destroy Nekonabe Result Window");
		Destroy( gameObject );

		// 親指定呼び出し
		if( closeCallback != null ){
			closeCallback();
		}
	}

	/// <summary>
	/// Activates only the child frame whose element equals sel and hides the other listed frames;
	/// names not found under obj are skipped. For example, sel WATER shows frameWater and hides the
	/// other four.
	/// </summary>
	private void DispExclusiveElement(GameObject obj, Dictionary<string, ElementConst> dict, ElementConst sel)
	{
		foreach( KeyValuePair<string, ElementConst> pair in dict){
			Transform trans = obj.transform.FindChild( pair.Key );
			if( trans != null ){
				bool disp = (pair.Value == sel);
				trans.gameObject.SetActive(disp);
			}
		}
	}
}
