/*
 * Shows the outcome of combining two cats: HP and attack before and after, plus each cat's level,
 * face image and element frame. Awake runs during instantiation, before Instantiate stores the
 * cats and the close callback. So Awake only reparents the window and finds the labels, and Start,
 * which runs later, fills them. close destroys the window and then calls the callback if one was
 * given.
 */
using UnityEngine;
using System.Collections.Generic;


public class NekonabeResult : MonoBehaviour
{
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

	VoidCallback closeCallback;	// 閉じた.
	private DeckEditDB.USER_CAT catData_1;
	private DeckEditDB.USER_CAT catData_2;
	//=======================================================================================
	public static GameObject Instantiate( GameObject prefab, DeckEditDB.USER_CAT catData1, DeckEditDB.USER_CAT catData2, VoidCallback closeCallback_ )
	{
		GameObject go = Instantiate( prefab ) as GameObject;
		// The prefab must carry a NekonabeResult component for these assignments to work.
		NekonabeResult result = go.GetComponent<NekonabeResult>();
		result.closeCallback = closeCallback_;
		result.catData_1 = catData1;
		result.catData_2 = catData2;

		return go; 
	} 
	//---------------------------------------------------------------
	/**
	 * Awake.
	 */
	void Awake()
	{
		// 親をメインパネルに.
		GameObject mainPanel = GameObject.Find ("Panel");
		this.transform.parent = mainPanel.transform;
		// Reparenting keeps the world scale, so the local x and y scale are reset to 1 here.
		this.transform.localScale = new Vector3 (1f, 1f);	// スケールは調整.
		
		Transform root = this.transform.FindChild ("window");

		hpLabel_1  = root.FindChild ("hp_before").GetComponent<UILabel> ();
		hpLabel_2  = root.FindChild ("hp_after").GetComponent<UILabel> ();
		atkLabel_1 = root.FindChild ("atk_before").GetComponent<UILabel> ();
		atkLabel_2 = root.FindChild ("atk_after").GetComponent<UILabel> ();
	}

	/**
	 * Start.
	 */
	void Start () {
		// SE.
		UtilSound.playVolumeSE (SEConst.SE_MINI_FANFARE);

		// Here the before column shows the first cat and the after column shows the second, the
		// opposite of the use window's result panel.
		hpLabel_1.text  = catData_1.cat_max_hp_camera_plus.ToString();
		hpLabel_2.text  = catData_2.cat_max_hp_camera_plus.ToString();
		atkLabel_1.text = catData_1.cat_atk_camera_plus.ToString();
		atkLabel_2.text = catData_2.cat_atk_camera_plus.ToString();

		if( m_CatLevel_1 != null ) {		
			m_CatLevel_1.text = catData_1.cat_lv.ToString();
		}

		// 吸収するねこのお顔を表示.
		if( m_CatImage_1 != null ) {		
			Util.getFaceSprite( catData_1.cat_id, (sp)=>{ 
				m_CatImage_1.sprite2D = sp;
			}, "m");
		}

		if(m_CatLevel_2 != null) {
			m_CatLevel_2.text = catData_2.cat_lv.ToString ();
		}
		// 吸収されるねこのお顔を表示.
		if (m_CatImage_2 != null) {
			Util.getFaceSprite( catData_2.cat_id, (sp) => {
				m_CatImage_2.sprite2D = sp; 
			}, "m");
		}

		// Frame children named here are switched so only the one matching each cat's element stays
		// active.
		Dictionary<string, ElementConst> elem_table = new Dictionary<string, ElementConst> ();
		elem_table.Add ("frameFire", ElementConst.ELEMENT_TYPE_FIRE);
		elem_table.Add ("frameWater",ElementConst.ELEMENT_TYPE_WATER);
		elem_table.Add ("frameWind", ElementConst.ELEMENT_TYPE_WIND);
		elem_table.Add ("frameShine",ElementConst.ELEMENT_TYPE_SHINE);
		elem_table.Add ("frameDark", ElementConst.ELEMENT_TYPE_DARK);

		DispExclusiveElement (m_CatObj_1, elem_table, (ElementConst)catData_1.element);
		DispExclusiveElement (m_CatObj_2, elem_table, (ElementConst)catData_2.element);
	}

    //---------------------------------------------------------------
    // 閉じる.
    public void close()
    {
		Debug.Log ("========== Destroy Nekonabe Result Window");
		Destroy (this.gameObject);
		// The callback is optional; the window is destroyed either way.
		if (this.closeCallback != null) {
			closeCallback ();
		}
	}

	// ほしいenumのオンオフ切り替え.
	private void DispExclusiveElement (GameObject obj, Dictionary<string, ElementConst> dict, ElementConst sel)
	{
		foreach (KeyValuePair<string, ElementConst> pair in dict) {
			// Names with no matching child are skipped, so a partial frame set still works.
			Transform t = obj.transform.FindChild (pair.Key);
			if (t != null) {
				bool flag = pair.Value == sel;
				t.gameObject.SetActive (flag);
			}
		}
	}
}
