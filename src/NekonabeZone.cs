/*
 * Two-slot pot panel where cats are placed for merging or awakening. Instantiate keeps a reference
 * to the caller's cat list and clears the callbacks. Start reparents the panel, wires the remove,
 * execute and awakening buttons, and draws the pot. DispNekonabeUpdate rebuilds one cat view per
 * slot from each cat's nekonabe_order and moves the cursor to the first empty slot, and
 * SelectOrder sets which buttons accept touches. Button handlers only call the owner's CB_
 * delegates and redraw, so the owner changes the cat data in the list shared through Instantiate
 * or UpdateDBUserCat.
 */
using UnityEngine;
using System.Collections.Generic;

public class NekonabeZone : MonoBehaviour
{
	/**
	 * プロパティ
	 */
	public System.Action<int> CB_INFO { get; set; }
	public delegate void callbackFuncSwap(int catID1, int catID2);
	public delegate void callbackFuncRemove(int catID);
	public delegate void callbackFuncExecute();
	public callbackFuncSwap CB_SWAP_CAT{ get; set; }
	public callbackFuncRemove CB_REMOVE_CAT{ get; set; }
	public callbackFuncExecute CB_EXECUTE_CAT{ get; set; }
	public callbackFuncExecute CB_KAKUSEI_CAT{ get; set; }

	/// <summary>
	/// Write-only; applies the value to the tap buttons on catPos1 and catPos2, not to the action
	/// buttons.
	/// </summary>
	public bool TOUCH_ENABLE{
		set{
			for(int i=1; i<=2; i++){
				string objName = "catPos"+i;
				GameObject obj = this.transform.FindChild( objName ).gameObject;
				DeckEditCatPosButton cat = obj.GetComponent<DeckEditCatPosButton>();

				cat.TOUCH_ENABLE = value;
			}
		}
	}
	
	/// <summary>
	/// The selected slot, which is 1 or 2, or 0 after the selected slot is tapped again.
	/// </summary>
	public int CURRENT_ORDER{ get; private set; }
	
	/**
	 * variable
	 */

	public GameObject NekonabeCatPrefab;

	private List<DeckEditDB.USER_CAT> dbUserCat;

	/// <summary>
	/// Index 0 is null so that a slot's index equals its nekonabe_order; the list is built on the
	/// first redraw.
	/// </summary>
	private List<GameObject> catPosList = null;

	private GameObject _objOrderCursor;
	private DeckEditRemoveButton _compoRemoveButton;
	private NekonabeEditOkButton _compoExecuteButton;
	private NekonabeEditOkButton _compoKakuseiButton;

	private int _selectDeckOrder;
	private int _deckMax;
	
	/**
	 * static function
	 */
	public static GameObject Instantiate(GameObject prefab, ref List<DeckEditDB.USER_CAT> dbUC){

		GameObject inst = Instantiate(prefab) as GameObject;
		NekonabeZone component = inst.GetComponent<NekonabeZone>();
			
		// Stores the caller's list itself, so later edits to that list show on the next redraw.
		component.dbUserCat = dbUC;
		component.catPosList = null;
			
		component._deckMax = 2;
		component.CURRENT_ORDER = 1;

		// コールバック設定
		component.CB_SWAP_CAT = null;
		component.CB_REMOVE_CAT = null;
		component.CB_EXECUTE_CAT = null;
		component.CB_KAKUSEI_CAT = null;

		return inst;
	}

	
	// Use this for initialization
	private void Awake(){

	}

	void Start ()
	{
		Vector3 scale = this.transform.localScale;
		Vector3 pos = this.transform.localPosition;
		GameObject baseObj = GameObject.Find("Panel").gameObject;
		this.transform.parent = baseObj.transform;
		this.transform.localPosition = pos;
		this.transform.localScale = scale;

		// カーソル表示用画像
		_objOrderCursor = this.transform.FindChild("select").gameObject;

		// 削除用ボタン初期化
		_compoRemoveButton = this.transform.FindChild("removeButton").gameObject.GetComponent<DeckEditRemoveButton>();
		_compoRemoveButton.CB_ACTION = RemoveDeckCat;	// 削除用コールバック作成

		// 合成用ボタン初期化
		_compoExecuteButton = this.transform.FindChild("executeButton").gameObject.GetComponent<NekonabeEditOkButton>();
		_compoExecuteButton.CB_ACTION = ExecuteNekonabeCat;	// 合成用コールバック作成

		// 覚醒用ボタン初期化
		_compoKakuseiButton = this.transform.FindChild("kakuseiButton").gameObject.GetComponent<NekonabeEditOkButton>();
		_compoKakuseiButton.CB_ACTION = ExecuteKakuseiCat;	// 覚醒用コールバック作成
		
		
		// ネコ鍋を表示
		DispNekonabeUpdate();
	}
		
	void Update () {	}

	public void UpdateDBUserCat(ref List<DeckEditDB.USER_CAT> db){
		if( db != null ){
			dbUserCat = db;
		}
	}

	//ネコ鍋情報を更新
	public void DispNekonabeUpdate()
	{
		// One flag per catPosList entry, including the null at index 0, so the indices match slot
		// numbers; true marks a filled slot.
		List<bool> orderBitList = new List<bool>();

		if(catPosList == null){
			catPosList = new List<GameObject>();
			catPosList.Add(null);
			catPosList.Add( this.transform.FindChild("catPos1").gameObject );
			catPosList.Add( this.transform.FindChild("catPos2").gameObject );
		}
		
		foreach(GameObject obj in catPosList){
			if( obj != null ){
				// ネコ鍋ウィンドウ上のタップ用に必要な情報
				DeckEditCatPosButton script = obj.GetComponent<DeckEditCatPosButton>();
				
				script.TOUCH_ENABLE = true;
				script.CB_ACTION = (GameObject gObj)=>{
					DeckEditCatPosButton sc = gObj.GetComponent<DeckEditCatPosButton>();
					PushDeckCatPos(sc.order);
				};
				script.CB_HOLD_ACTION = (GameObject gObj)=>{
				};
				
				Transform trans = obj.transform.FindChild("nekonabeCat");
				if(trans != null){
					// Destroy only takes effect at frame end, so unparenting first removes the old
					// view from the slot at once.
					trans.transform.parent = null;
					Destroy(trans.gameObject);
				}
			}
			orderBitList.Add(false);
		}
		
		// ネコ鍋に入っている猫を表示
		foreach(DeckEditDB.USER_CAT cat in dbUserCat){
			if(cat.nekonabe_order > 0){
				GameObject obj = NekonabeCat.Instantiate(NekonabeCatPrefab, cat);
				// nekonabe_order must be 1 or 2 to index a slot here.
				obj.transform.parent = catPosList[cat.nekonabe_order].transform;
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;
				obj.name = "nekonabeCat";

				if( cat.nekonabe_order < orderBitList.Count ){
					orderBitList[cat.nekonabe_order] = true;
				}
			}
		}


		// 空いているカーソルを選択
		int nextCurPos = CURRENT_ORDER;
		for(int i=1;i<orderBitList.Count;i++){
			if(orderBitList[i] == false){
				nextCurPos = i;
				break;
			}
		}
		SelectOrder( nextCurPos );
	}

	private void SelectOrder(int order){
		// カーソルの位置を更新
		bool dispCursor = (order >= 1 && order <= this.catPosList.Count);
		_objOrderCursor.SetActive(dispCursor);
		if(dispCursor){
			_objOrderCursor.transform.localPosition = catPosList[order].transform.localPosition;
		}
		this.CURRENT_ORDER = order;

		// 覚醒情報獲得
		_compoRemoveButton.TOUCH_ENABLE = ( this.GetCatData(order) != null);
		_compoExecuteButton.TOUCH_ENABLE = ( this.CountCatInNekonabe() >= 2 );
		_compoKakuseiButton.TOUCH_ENABLE = getKakuseiButtonEnable();
	}
	
	// 指定した位置のネコをカーソルを合わせる
	private void PushDeckCatPos(int order){
		// Tapping the selected slot again deselects it, which also disables remove.
		if(this.CURRENT_ORDER == order){
			SelectOrder( 0 );
		}else{
			SelectOrder( order );
		}
	}
	
	public void SwapCatOrder( ref DeckEditDB.USER_CAT cat1, ref DeckEditDB.USER_CAT cat2 ){
		// Without a swap callback nothing happens, not even a redraw.
		if(CB_SWAP_CAT != null){
			CB_SWAP_CAT(cat1.nekonabe_order, cat2.nekonabe_order);
			DispNekonabeUpdate();
		}
	}
	
	// 削除用コールバック
	private void RemoveDeckCat(GameObject obj){
		if(CB_REMOVE_CAT != null){
			CB_REMOVE_CAT(this.CURRENT_ORDER);
			DispNekonabeUpdate();
		}
		
		// Disabled after each press; the next SelectOrder sets it again from the data.
		_compoRemoveButton.TOUCH_ENABLE = false;
	}
	
	// 合成用コールバック
	private void ExecuteNekonabeCat(GameObject obj){
		if(CB_EXECUTE_CAT != null){
			CB_EXECUTE_CAT();
			DispNekonabeUpdate();
		}
		
		_compoExecuteButton.TOUCH_ENABLE = false;
	}

	// 覚醒用コールバック
	private void ExecuteKakuseiCat(GameObject obj){
		if(CB_KAKUSEI_CAT != null){
			CB_KAKUSEI_CAT();
			DispNekonabeUpdate();
		}
		
		_compoKakuseiButton.TOUCH_ENABLE = false;
	}
	
	private int CountCatInNekonabe(){
		int count = 0;
		foreach(DeckEditDB.USER_CAT cat in dbUserCat){
			if(cat.nekonabe_order > 0){
				++count;
			}
		}
		return count;
	}
	
	/// <summary>
	/// An order of 0 or below means no selection and yields null; otherwise the first cat with that
	/// order is returned.
	/// </summary>
	private DeckEditDB.USER_CAT GetCatData(int order){
		if( order <= 0 ){
			return null;
		}
		
		foreach(DeckEditDB.USER_CAT cat in dbUserCat){
			if(cat.nekonabe_order == order){
				return cat;
			}
		}
		
		return null;
	}
	
	
	/// <summary>
	/// Any pot cat with neither an attack nor an HP camera bonus disables awakening at once;
	/// otherwise at least two pot cats are needed. For example, bonuses (3,0) and (0,0) give false.
	/// </summary>
	private bool getKakuseiButtonEnable()
	{
		int count = 0;
		foreach(DeckEditDB.USER_CAT cat in dbUserCat){
			if(cat.nekonabe_order > 0){
				if(cat.cat_atk_camera_plus > 0 || cat.cat_max_hp_camera_plus > 0){
					++count;
				}else{
					return false;
				}
			}
		}
		return count >= 2;
	}
}
