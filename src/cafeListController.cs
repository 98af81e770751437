/*
 * Popup listing the user's cafe resources. Instantinate creates it, resets every label to "0" and
 * fires startCallBackFunc. Start parents it under "Panel", shows loading and requests
 * getCafeResourceAll. gotoCafeList turns the response into m_CareResourceList, hides loading and
 * fills the labels. closePopup destroys the popup and fires endCallBackFunc.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 猫カフェリスト
/// </summary>
public class cafeListController : SingletonSceneLocalObject<cafeListController> {

	public GameObject confirmPopupPrefab;
	public List<UILabel> m_FluitNumberList = new List<UILabel>();

	// 静的メンバー *****************************
	public static System.Action startCallBackFunc = null;
	public static System.Action endCallBackFunc = null;
	//************************************

	private List<DeckEditDB.CAFE_RESOURCE_DATA> m_CareResourceList = new List<DeckEditDB.CAFE_RESOURCE_DATA>();

	public static GameObject Instantinate(GameObject prefab){
		GameObject obj = Instantiate( prefab ) as GameObject;
		if (obj != null) {
			cafeListController self = obj.GetComponent<cafeListController>();
			if (self != null) {
				self.clearFluitNumber();
			}
		}

		if (startCallBackFunc != null) {
			startCallBackFunc();
		}

		return obj;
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
		// Reparenting can change the local scale, so the scale is reset right after.
		transform.parent = GameObject.Find("Panel").transform;
		transform.localScale = Vector3.one;
		getCafeResourceList();
	}

	private void localRefresh(){
		SetFuitNumber();
	}

	public void SetFuitNumber(){
		int wkSetMaxFruit = m_FluitNumberList.Count;
		clearFluitNumber();
		foreach (DeckEditDB.CAFE_RESOURCE_DATA rd in m_CareResourceList) {
			// item_id minus 50 is the label index; example: item_id 52 fills label 2. Ids outside
			// 50 to 50 plus the label count are ignored, and unmatched labels keep "0".
			int nowFruitCount = rd.item_id - 50;
			if (nowFruitCount >= 0 && nowFruitCount < wkSetMaxFruit) {
				m_FluitNumberList[nowFruitCount].text = rd.item_num.ToString();
			}
		}
	}

	public void clearFluitNumber(){
		foreach (UILabel label in m_FluitNumberList) {
			label.text = "0";
		}
	}

	public void closePopup(){
		Destroy( gameObject );
		if (endCallBackFunc != null) {
			endCallBackFunc();
		}
	}

	public void getCafeResourceList(){
		NowLoading.setVisible(true, true);
		Hashtable data;

		data = new Hashtable();
		// The request is keyed by SceneBase.UUID, and gotoCafeList receives the result.
		data.Add("uniqueID", SceneBase.UUID);

		SceneBase.dbAccesser.loadStart("getCafeResourceAll", "DeckEdit", data, gotoCafeList, true, false);
	}

	public void gotoCafeList(DBResult res) {
		DBResult result = res.getNestResult("result");
		// Each element of the list is wrapped as one CAFE_RESOURCE_DATA, replacing the previous
		// contents.
		List<System.Object> cafeResourcesArray = (List<System.Object>)result["userCafeResourceList"];
		m_CareResourceList.Clear();
		foreach (var cafeResourceList in cafeResourcesArray) {
			m_CareResourceList.Add(new DeckEditDB.CAFE_RESOURCE_DATA(cafeResourceList));
		}

		NowLoading.setVisible(false, false);
		localRefresh();
	}

}
