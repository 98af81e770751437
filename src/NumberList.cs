/*
 * Drives a number picker that swaps a compact label for a scrollable list of number boards. Awake
 * clones numberPanel under this object, hides it and caches the child objects, so it must run
 * before any other member is used. addNum fills the list, openList and closeList switch between
 * list and label, clearList empties it, and Update copies selectedNum into the label every frame.
 */
using UnityEngine;

public class NumberList : MonoBehaviour {

	public GameObject numberPanel;
	public GameObject numberBoard;
	// リストのスクロールビュー
	private UIScrollView uiScrollView;

	// 座標やスケール初期保存
	private Vector3 defaultPos,defaultScale;
	// 数字入ってるパネル
	private Transform scroll;
	private GameObject panel;

	// 選ばれてる数字(１から始まる。)
	public int selectedNum{ set; get; }
	// リストの要素数を返す。
	public int columNum{
		// Counts the boards that addNum placed under the cloned panel; since Unity's Destroy takes
		// effect at frame end, this may not drop to zero in the same frame as clearList.
		get{ return scroll.childCount;}
	}

	private UILabel selectNum;
	GameObject numList;
	GameObject listNum;

	/// <summary>
	/// リストのパネルを生成して、初期状態を設定する。
	/// </summary>
	void Awake(){
		// The panel clone doubles as the scroll container, so scroll, panel and uiScrollView all
		// refer to the same object.
		panel = Instantiate (numberPanel) as GameObject;
		panel.transform.parent = this.transform;
		scroll = this.panel.transform;

		uiScrollView = scroll.gameObject.GetComponent<UIScrollView>();

		defaultScale = this.transform.localScale;
		defaultPos = this.transform.localPosition;

		// 素で開かないようにする。 
		scroll.gameObject.SetActive (false);
		selectNum = this.transform.FindChild ("listNum").GetComponent<UILabel>();
		// 選ばれてる数字を１に指定
		selectedNum = 1;


		numList = this.transform.FindChild ("numList").gameObject;
		listNum = this.transform.FindChild ("listNum").gameObject;



	}

	void Start () {
		// Puts back the scale and position saved in Awake.
		this.transform.localScale = this.defaultScale;
		this.transform.localPosition = this.defaultPos;
	}

	// 開いてるか
	public bool isOpen{
		get{return scroll.gameObject.activeSelf;}
	}

	// 持ってる数までの数字ボードをリストに追加する
	public void addNum(int haveNum,int[] numList){
		for (int i = 0; i < numList.Length; i++) {
			// 数字がある数より多いかったら
			if (haveNum < numList [i]) {
				// Stops at the first value above haveNum and skips all later values, so numList
				// should be ascending; e.g. haveNum 3 and {1,2,5,3} gives boards 1 and 2 only.
				break;
			}
			// 数字ボードを生成
			var board = Instantiate (numberBoard) as GameObject;
			// リストにセット
			board.transform.parent = scroll;
			board.transform.localScale = new Vector3 (numberBoard.transform.localScale.x, numberBoard.transform.localScale.y);
			// Stacks boards downward 100 units apart: index 0 sits at y 48, index 1 at -52.
			board.transform.localPosition = new Vector3 (-50, (48 - i * 100), 0);
			// 数字ボードに数字を表示
			board.transform.FindChild ("numbg").FindChild("Label").GetComponent<UILabel> ().text = numList[i].ToString ();
			// スクロール位置をリセット
			uiScrollView.ResetPosition ();
		}
	}

	// リストに選ばれてる数字UPDATE
	void Update(){
		selectNum.text = selectedNum.ToString ();
	}

	// リストを開く
	public void openList(){
		scroll.gameObject.SetActive (true);
		// Hides the compact label and its frame while the list is showing.
		numList.SetActive (false);
		listNum.SetActive (false);
		uiScrollView.ResetPosition ();
	}

	// リストを閉じて、数字板戻す
	public void closeList(){
		scroll.gameObject.SetActive (false);
		numList.SetActive (true);
		listNum.SetActive (true);
		uiScrollView.ResetPosition ();
	}

	// リスト要素を破壊する。
	public void clearList(){
		foreach(Transform child in scroll) {
			Destroy(child.gameObject);
		}
		// The selection goes back to the first number because the boards it pointed to are gone.
		selectedNum = 1;
		uiScrollView.ResetPosition (); 
	}

	// リストの範囲位置から、ドラックしてる板やカーソルが、リストの中に入ってるかを調べる。
	public bool isInsideWindow(Vector3 pos){
		Debug.Log (pos);
		// The clip region holds centre x and y in x and y and size in z and w; with (0,0,200,400),
		// points with x from -100 to 100 and y from -200 to 200 pass, edges included.
		Vector4 rect = panel.GetComponent<UIPanel> ().baseClipRegion;

		// 幅の半分
		float halfWidth = rect.z / 2;
		if (pos.x < rect.x - halfWidth) {
			return false;
		}
		if (pos.x > rect.x + halfWidth) {
			return false;
		}

		// 高さの半分
		float halfHeight = rect.w/ 2;
		if (pos.y > rect.y + halfHeight) {
			return false;
		}
		if (pos.y < rect.y - halfHeight) {
			return false;
		}
		
		return true;
		
	}









}
