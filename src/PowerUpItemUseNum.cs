/*
 * Holds the count of one power-up item chosen in the item window, kept between 1 and the owned
 * amount. Increases stop once afterLv reaches the cat's max level from
 * ItemUseWindow.catUpdateData. Update writes the count to the "listNum" label and greys the plus
 * and minus sprites each frame, addNum and exceNum step by one, and checkHold detects a still
 * press of 0.1 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerUpItemUseNum : MonoBehaviour {
	public int		usedNum { get; set; }
	public int		item_num { get; set; }
	public int		isUsedNum { get { return usedNum; } }

	private int plusNum = 1;
	private int minusNum = -1;
	private const float HOLD_TIME = 0.1f;

	private ItemUseWindow		itemUseWindow;
	private UILabel			useNum;
	private Camera			_camera;
	private Vector3			defaultPos;
	private Vector3			defaultScale;
	public int				haveNum;
	public int				afterLv;
	public bool				enableButtonFlag;

	private float holdTime;
	private bool _holdCounting;
	private Vector2 _holdStartPos;

	List<DATA_USER_ITEM>		dbUserItem;

	UI2DSprite				targetPulsButton;
	UI2DSprite				targetMinusButton;

	void Awake() {
		_camera = Camera.main;
		defaultScale = transform.localScale;
		defaultPos = transform.localPosition;

		// 個数
		useNum = GameObject.Find("listNum").GetComponent<UILabel>();
		// The count starts at 1, which is also the lowest value exceNum allows.
		usedNum = 1;

		//+－ボタンのスプライト
		targetPulsButton = GameObject.Find ("buttonPlus").GetComponent<UI2DSprite> ();
		targetMinusButton = GameObject.Find ("buttonMinus").GetComponent<UI2DSprite> ();
		//-には初期状態灰色にしておく
		targetMinusButton.enabled = false;
	}

	// Use this for initialization
	void Start() {
		transform.localScale = defaultScale;
		transform.localPosition = defaultPos;
	}
	
	// Update is called once per frame
	void Update() {
		useNum.text = usedNum.ToString();

		// Plus is greyed when the level would pass the max or the count already equals what the
		// player owns; enableButtonFlag mirrors that state.
		if (afterLv >= int.Parse (ItemUseWindow.catUpdateData.cat_max_lv) || usedNum >= haveNum)
		{
			targetPulsButton.enabled = false;
			enableButtonFlag = false;
		}
		else
		{
			targetPulsButton.enabled = true;
			enableButtonFlag = true;
		}

		//-ボタンはnum１から押せないようにしておく
		if (usedNum > 1)
		{
			targetMinusButton.enabled = true;
		}
		else
		{
			targetMinusButton.enabled = false;
		}
	}

	public void getHaveNum(int num)
	{
		haveNum = num;
	}

	public void getAfterLv(int num)
	{
		afterLv = num;
	}
	

	/// <summary>
	/// Clamps only from above: with haveNum 5, setNum(8) stores 5, while a value below 1 is stored
	/// unchanged.
	/// </summary>
	public void setNum(int num)
	{
		usedNum = num;
		if (haveNum < num)
		{
			usedNum = haveNum;
		}
	}


	public void addNum()
	{
		// Same bounds as the plus button, so a press while greyed does nothing.
		if (usedNum < haveNum && afterLv < int.Parse (ItemUseWindow.catUpdateData.cat_max_lv))
		{
			usedNum += plusNum;
		}
	}

	public void exceNum()
	{
		if (usedNum > 1)
		{
			usedNum += minusNum;
		}
	}

	public void clearColumn()
	{
		Destroy(GameObject.Find("numberList"));
	}

	//押しっぱなし計測用関数：一定時間継続でfalse→true
	public bool checkHold()
	{
		// 画面内をタップしてる？
		int tapCount = Util.tapTest(_camera, gameObject.collider);
		if (tapCount == 1) {
			// 押し中
			if (holdTime < HOLD_TIME) {
				// 押しカウント
				Vector2 nowPos = getNowPosition();
				if (_holdCounting == false) {
					_holdStartPos = new Vector2(nowPos.x, nowPos.y);
				}
				float mv = Vector2.Distance(_holdStartPos, nowPos);
				// 移動したらやり直し
				if (0.2f <= mv) {
					_holdCounting = false;
					holdTime = 0f;
				}
				else {
					_holdCounting = true;
					holdTime += Time.deltaTime;
				}
			}
		}
		else {
			// 離した
			_holdCounting = false;
			holdTime = 0f;
		}
		// 長押し成功
		if ((_holdCounting == true) && (HOLD_TIME <= holdTime)) {
			_holdCounting = false;
			//継続長押し
			return true;
		}
		return false;
	}

	//現在フレームのタップ位置を取得
	public Vector2 getNowPosition(){
		// Reads the first touch and converts its screen position to world space at depth 0.
		Touch[]	touches = Input.touches;
		
		Touch touch = Input.touches[0];
		
		Vector3 pointW = Camera.main.ScreenToWorldPoint(
			new Vector3(touch.position.x, touch.position.y, 0f));
		
		Vector2	ret = new Vector2(pointW.x, pointW.y);
		return ret;
	}
}
