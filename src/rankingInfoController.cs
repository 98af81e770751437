/*
 * Shows the ranking reward list in a scroll view by recycling a fixed pool of 30 row objects. init
 * loads the current ranking, then builds and fills the pool. After that, Update refills the rows
 * from the panel's clip offset every frame. The switch buttons reload the current or previous
 * ranking through updateItemData, and each refresh also updates the title and switch buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class rankingInfoController : SingletonSceneLocalObject<rankingInfoController> {
	public GameObject confirmPopupPrefab;

	public GameObject itemDataPrefab = null;
	public GameObject parentObj = null;
	public UIScrollView scrollView = null;

	public UI2DSprite mainCatImage;

	public GameObject m_TitleNewObj = null;
	public GameObject m_TitleOldObj = null;
	public GameObject m_btnChangeToNowRanking = null;
	public GameObject m_btnChangeToOldRanking = null;

	
	
	//--現在表示しているアイテムリスト記憶用--------------------------
	List<GameObject> _bufferPoolDataObj = new List<GameObject> ();	//表示用の確保できるアイテムを記憶(初期化時にオブジェクト生成)
	/// <summary>
	/// Number of pooled row objects, so at most this many rows exist at once.
	/// </summary>
	int _poolObjMax = 30;	//表示できる最大数
	//---------------------------------------------------------------

	List<RANKING_CAT_IMAGE_DATA> _rankingImageList = new List<RANKING_CAT_IMAGE_DATA> ();


	//--現在表示しているアイテムリスト記憶用--------------------------
	private UIPanel _scrollPanel = null;
	//---------------------------------------------------------------

	private int _listCount {
		// Read from RankingData on every access, so it follows whichever ranking was loaded last.
		get{
			return LoadDataBase<RankingData>.Instance.rewardCount;
		}
	}
	
	
	
	void Awake() {
		//--重複処理禁止--
		InstanceCheckOnAwake ();
	}
	
	void Start () {
		init ();
	}
	void Update () {
		if (_scrollPanel != null) {
			// Can run before the data callback has built the pool; the loop then does nothing, but
			// the title and buttons are still set.
			localRefresh(_scrollPanel.clipOffset);
		}
	}


	//初期化
	public void init(){
		this.transform.parent = GameObject.Find("Panel").transform;
		this.transform.localScale = Vector3.one;

		// 順位表示 現在がデフォルト
		LoadDataBase<RankingData>.Instance.initRankingInformation (RankingData.RankingTargetType.NowRanking, () => {
			//--アイテムリストオブジェクト生成--
			createBufferPoolObjList ();
			
			//--アイテムリスト表示更新--
			localRefresh (Vector3.zero);

			// メイン報酬ネコ
			setMainRewardCatImage();

			return;
		});
		
		//--スクロールパネル登録--
		if ( scrollView != null ) {
			// Update skips refreshing while this is still null.
			_scrollPanel = scrollView.gameObject.GetComponent<UIPanel>();
		}
	}

	public void updateItemData(RankingData.RankingTargetType target = RankingData.RankingTargetType.NowRanking){
		LoadDataBase<RankingData>.Instance.initRankingInformation (target, () => {

			// スクロールビューの位置を一番余分の場所へ
			Vector3 objPos = scrollView.gameObject.transform.localPosition;
			// Sets the view's local y to -117 and the clip offset y to 0, so the refresh below
			// starts from index 0.
			objPos.y = -117.0f;
			scrollView.gameObject.transform.localPosition = objPos;
			// 固定位置
			objPos = _scrollPanel.clipOffset;
			objPos.y = 0.0f;
			_scrollPanel.clipOffset = objPos;

			//--アイテムリスト表示更新--
			localRefresh (_scrollPanel.clipOffset);

			setMainRewardCatImage();

			return;
		});
	}
	
	//--実際のスクロール処理
	void localRefresh( Vector3 scrOffset ){
		
		// 全体数
		int dataMax = _listCount;
		// 最初に表示すべき索引
		int dataIndexTop = 0;
		
		// 一個あたりの大きさ
		float itemSize = 300.0f;
		
		//-- -pos_y 0以上を排除、引く数値：ポジチョコは正の数値のため
		float posY = -(scrOffset.y+1800);		// 固定では表示可能数-1だけ下までスクロールさせる
		if (posY < 0.0f) {
			posY = 0.0f;
		}
		// Example: a clip offset y of -3000 gives posY 1200 and top index 4; any offset above
		// -1800 gives index 0.
		dataIndexTop = (int)(posY / itemSize);
		
		//--（ダミー）showListの時に余りを足してしまうのを防ぐ--
		if (dataMax-dataIndexTop < _poolObjMax) {
			// Near the end, the pool is shifted so its last object holds the last row. With 50
			// rows and top index 25, posY becomes 6000 and rows 20 to 49 are shown; with fewer
			// than 30 rows it starts at 0.
			posY = (dataMax - _poolObjMax) * itemSize;
			if (posY < 0.0f) {
				posY = 0.0f;
			}
		}

		//--もっとも下のスクロールで余った部分を足して通常描画処理--
		
		// 実際の位置調整
		
		foreach(GameObject obj in _bufferPoolDataObj){
			// Each pooled object takes the next index, and indices at or past the row count are
			// hidden, so 20 rows leave the last 10 objects inactive.
			dataIndexTop = (int)(posY / itemSize);
			
			if( dataMax <= dataIndexTop ){
				obj.SetActive(false);
				
			}else{
				// Rows are stacked downward 300 units apart by data index.
				obj.transform.localPosition = new Vector3(0,-( dataIndexTop * itemSize), 0);
				rankingInfoItem compo = obj.GetComponent<rankingInfoItem>();
				if(compo){
					compo.setData(dataIndexTop);
				}

				obj.SetActive(true);
			}
			posY+=itemSize;		//--上から順に直列で描画--
		}

		setTitle ();
		setChangeRankingButton ();
	}

	public void setTitle(){
		if (LoadDataBase<RankingData>.Instance.isRankingInSession) {
			m_TitleNewObj.SetActive(true);
			m_TitleOldObj.SetActive(false);
		}else{
			m_TitleNewObj.SetActive(false);
			m_TitleOldObj.SetActive(true);
		}
	}
	public void setChangeRankingButton(){
		// 現在
		if (LoadDataBase<RankingData>.Instance.isRankingInSession) {
			// Only the button that switches to the other ranking can show, and only if that
			// ranking exists.
			m_btnChangeToNowRanking.SetActive(false);

			// 以前のランキング報酬もちゃんと確認
			if(LoadDataBase<RankingData>.Instance.existOldRanking){
				m_btnChangeToOldRanking.SetActive(true);
			}else{
				m_btnChangeToOldRanking.SetActive(false);
			}
		}else{
			m_btnChangeToOldRanking.SetActive(false);

			// 現在のランキング報酬もちゃんと確認
			if(LoadDataBase<RankingData>.Instance.existNowRanking){
				m_btnChangeToNowRanking.SetActive(true);
			}else{
				m_btnChangeToNowRanking.SetActive(false);
			}
		}
	}

	// バッファオブジェクトをつくる
	private void createBufferPoolObjList(){
		// With no prefab nothing is built, and any existing pool stays in place.
		if (itemDataPrefab == null) {
			return;
		}

		// 一回クリア
		destroyBufferPoolObj ();
		for(int i=0;i<_poolObjMax;i++){
			GameObject obj = GameObject.Instantiate(itemDataPrefab) as GameObject;

			obj.transform.parent = parentObj.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			
			_bufferPoolDataObj.Add(obj);
		}
	}

	// Bufferに入っているオブジェクトを全部削除
	public void destroyBufferPoolObj(){
		foreach(GameObject obj in _bufferPoolDataObj){
			// Entries that Unity has already destroyed compare equal to null and are skipped.
			if(obj != null){
				GameObject.DestroyObject(obj);
			}
		}
		_bufferPoolDataObj.Clear ();
	}

	// ランキングを閉じる
	public void closeRanking(){
		// 消しておく、シーンが残らないような処理にしておく
		destroyBufferPoolObj ();
	
		Destroy(this.gameObject);
	}	



	public void changeToNowReward(){
		// Does nothing when the requested ranking does not exist.
		if(LoadDataBase<RankingData>.Instance.existNowRanking){
			updateItemData (RankingData.RankingTargetType.NowRanking);
		}
	}

	public void changeToOldReward(){
		if(LoadDataBase<RankingData>.Instance.existOldRanking){
			updateItemData (RankingData.RankingTargetType.OldRanking);
		}
	}

	// メイン報酬ネコ
	public void setMainRewardCatImage(){

		int catId = LoadDataBase<RankingData>.Instance.getMainRewardCatId ();
		// A non-positive id leaves the current image unchanged.
		if (catId <= 0) {
			return;
		}

		// Hidden until the sprite arrives, so the previous cat is not shown meanwhile.
		mainCatImage.gameObject.SetActive (false);

		Util.getUnitSprite (catId, (sp) => {
			this.mainCatImage.sprite2D = sp;
			mainCatImage.gameObject.SetActive(true);
		}, "m");
	}
}
