/*
 * Builds a scrolling list of stage-clear rewards. Open creates one item per reward record under
 * the scroll window, initializes each one, gives the array to the scroll window, sets its clip
 * region and then raises OnOpen. A later Update moves the scroll window under this object, keeping
 * its local position and scale, then stacks the items and resets the scroll view. Close raises
 * OnClose and destroys the whole window.
 */
using System.Collections.Generic;
using UnityEngine;

// ゲーム終了報酬ウィンドウスクリプト
public class StageClearRewardWindow : MonoBehaviour
{
	public GameObject stageClearRewardWindowItemPrefab;
	public ScrollGameObjectWindow scrollGameObjectWindow;

	// オープン/クローズイベントリスナ.
	public System.Action OnOpen = () =>{};
	/// <summary>
	/// Both events start as empty lambdas, so Open and Close can call them without a null check.
	/// </summary>
	public System.Action OnClose = () =>{};
	
	///報酬アイテムリスト
	private List<GameObject> stageClearRewardWindowItemList = new List<GameObject>();

	//-----------------------------------------
	//---------------- Update -----------------
	//-----------------------------------------
	void Update()
	{
		// ウィンドウに親子付けする
		if(scrollGameObjectWindow.transform.parent != gameObject.transform)
		{
			// 一時的に座標を保存
			Vector3 position = scrollGameObjectWindow.transform.localPosition;
			// This block runs only while the scroll window has another parent, so once the
			// reparent below is done it does not run again.
			Vector3 scale = scrollGameObjectWindow.transform.localScale;

			// Setting the parent keeps the world position and changes the local values, so the
			// saved local position and scale are written back right after.
			scrollGameObjectWindow.transform.parent = gameObject.transform;

			// 一時的に保存した座標に戻す
			scrollGameObjectWindow.transform.localPosition = position;
			scrollGameObjectWindow.transform.localScale = scale;

			// アイテムを配置
			for(int i = 0; i < stageClearRewardWindowItemList.Count; i++)
			{
				stageClearRewardWindowItemList[i].SetActive(true);
				// Items sit 250 units apart from y = 325: index 0 at 325, index 1 at 75, index 2
				// at -175.
				stageClearRewardWindowItemList[i].transform.localPosition = new Vector3(0f, 325f-250f*i, 0f);
			}

			// The scroll view is reset after the items are moved, so scrolling begins at the top
			// of the new layout.
			scrollGameObjectWindow.GetComponent<UIScrollView>().ResetPosition();
		}
	}

	//-----------------------------------------
	//---------------- Open -------------------
	//-----------------------------------------
	/**
	 * ゲーム終了報酬ウィンドウオープン
	 * @method Open
	 * @param  {storyMain.USER_STAGE} userStage
	 * @param  {storyMain.DATA_STAGE_REWARD[]} dataStageRewards
	 */
	public void Open(storyMain.USER_STAGE userStage, storyMain.DATA_STAGE_REWARD[] dataStageRewards)
	{
		///報酬リストからアイテムを生成
		foreach(storyMain.DATA_STAGE_REWARD dataStageReward in dataStageRewards)
		{
			// Each copy takes the prefab's own local position and scale after it is parented under
			// the scroll window.
			GameObject obj = Instantiate(stageClearRewardWindowItemPrefab) as GameObject;
			obj.transform.parent = scrollGameObjectWindow.transform;
			obj.transform.localPosition = stageClearRewardWindowItemPrefab.transform.localPosition;
			obj.transform.localScale = stageClearRewardWindowItemPrefab.transform.localScale;

			StageClearRewardWindowItem stageClearRewardWindowItem = obj.GetComponent<StageClearRewardWindowItem>();
			stageClearRewardWindowItem.Init(userStage, dataStageReward);

			///アイテムをリストに格納
			stageClearRewardWindowItemList.Add(obj);
		}


		scrollGameObjectWindow.InitWindow(
			ScrollGameObjectWindow.SCROLL.VERTICAL, new Vector2(0f, 0f), 950f, 
			stageClearRewardWindowItemList.ToArray(), false, null, false
			);
		scrollGameObjectWindow.TOUCH_ENABLE = true;

		// panelのクリッピングで調整
		scrollGameObjectWindow.PANEL.baseClipRegion = new Vector4(0f, -25f, 1000f, 950f);
		scrollGameObjectWindow.PANEL.clipSoftness = new Vector2(0f, 20f);

		scrollGameObjectWindow.GetComponent<UIScrollView>().ResetPosition();

		OnOpen();
	}

	//-----------------------------------------
	//---------------- Close ------------------
	//-----------------------------------------
	public void Close()
	{
		// クローズイベントを実行
		OnClose();

		Destroy(gameObject);
	}
}
