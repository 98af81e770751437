using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Event ranking list (Ranking/getRanking, the page holding the player): one rankingPersonalItem per ranker.
/// </summary>
public class rankingController : SingletonSceneLocalObject<rankingController> {
	private const float ITEM_HEIGHT = 150.0f;

	public GameObject itemDataPrefab = null;
	public GameObject parentObj = null;

	List<GameObject> _itemObjList = new List<GameObject> ();
	List<RANKING_CAT_IMAGE_DATA> _rankingImageList = new List<RANKING_CAT_IMAGE_DATA> ();

	void Awake() {
		InstanceCheckOnAwake ();
	}

	void Start () {
		this.transform.parent = GameObject.Find("Panel").transform;
		this.transform.localScale = Vector3.one;

		LoadDataBase<RankingData>.Instance.initRanking (RankingData.RankingTargetType.NowRanking, 0, RankingData.PagePositionType.MyData, createItemObjList);
	}

	// Rows are refreshed each frame so cat images show once loaded.
	void Update () {
		for (int i = 0; i < _itemObjList.Count; i++) {
			_itemObjList[i].GetComponent<rankingPersonalItem>().setData(i);
		}
	}

	private void createItemObjList(){
		for (int i = 0; i < LoadDataBase<RankingData>.Instance.rankerCount; i++) {
			GameObject obj = Instantiate(itemDataPrefab) as GameObject;
			obj.transform.parent = parentObj.transform;
			obj.transform.localPosition = new Vector3(0, -(i * ITEM_HEIGHT), 0);
			obj.transform.localScale = Vector3.one;
			_itemObjList.Add(obj);
		}
	}

	// Close the ranking list
	public void closeRanking(){
		foreach (GameObject obj in _itemObjList) {
			Destroy(obj);
		}
		_itemObjList.Clear ();
		Destroy(this.gameObject);
	}

	// The cat image, or null while it loads
	public Sprite getCatImage(int catId){
		foreach (RANKING_CAT_IMAGE_DATA data in _rankingImageList) {
			if (data.cat_id == catId) {
				return data.image;
			}
		}
		RANKING_CAT_IMAGE_DATA newData = new RANKING_CAT_IMAGE_DATA (catId, null, true);
		_rankingImageList.Add (newData);
		Util.getResultCatSprite (catId, (sp) => {
			newData.image = sp;
			newData.fLoad = false;
		});
		return null;
	}
}
