/*
 * Shows an area's picture and description on a panel. While event data is supplied, it also shows
 * an event-point count with its icon and a button that opens the reward window. Awake moves the
 * object under "Panel" and hides the event section, Start hides the whole object, and Init fills
 * in the content each time an area is shown. Init stores the event data that OpenRewardWindow
 * later hands to the window it creates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AreaInfo : MonoBehaviour {
	// 表示/非表示 取得/設定
	public bool SHOW
	{
		get
		{
			return gameObject.activeSelf;
		}
		set
		{
			gameObject.SetActive( value );
		}
	}
	// タッチ入力の設定
	public bool TOUCH_ENABLE {
		set {
			// Setting this only enables or disables the NGUIButtonBase on Event/Rewardbutton; the
			// panel and its other children are untouched.
			NGUIButtonBase button = gameObject.transform.FindChild("Event/Rewardbutton").gameObject.GetComponent<NGUIButtonBase>();
			button.enabled = value;
		}
	}
	// area画像のキャッシュ用(固定で保持し続けるもの)
	Dictionary<int, UnityEngine.Sprite> spriteDict;
	public GameObject rewardWindowPrefab;
	storyMain.USER_EVENT_POINT userEventPoint;
	List<storyMain.EVENT_POINT_REWARD> eventPointRewardList;

	protected virtual void Awake() 
	{
		this.spriteDict = new Dictionary<int, UnityEngine.Sprite>();
		GameObject camera = GameObject.Find( "Panel" ).gameObject;
		transform.parent = camera.transform;

		// event関連の部分を非表示にする
		var eventObj = gameObject.transform.FindChild("Event").gameObject;
		// The event section stays hidden until Init receives both event arguments non-null.
		eventObj.SetActive(false);
	}
	// Use this for initialization
	void Start () 
	{
		SHOW = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	// 初期化関数
	public void Init( int areaImageID , string areaInfomationText ,int areaID,
		storyMain.USER_EVENT_POINT userEventPoint , List<storyMain.EVENT_POINT_REWARD> eventPointRewardList )
	{
		UI2DSprite compoSprite = gameObject.transform.FindChild( "AreaImage" ).gameObject.GetComponent<UI2DSprite>();
		
		// スプライト反映
		Util.getStoryBgSprite( areaImageID , ( Sprite sp ) => {
			// If the ID is already cached, the sprite just delivered is ignored and the cached one
			// is shown instead.
			if( !spriteDict.ContainsKey( areaImageID ) )
			{
				// 未ロードのアセットだった場合キャッシュしておく
				spriteDict[ areaImageID ] = sp;
			}
			compoSprite.sprite2D = spriteDict[areaImageID];
		} );

		// 説明文を反映
		UILabel infomationLabel = gameObject.transform.FindChild( "InfoText" ).gameObject.GetComponent<UILabel>();
		infomationLabel.text = areaInfomationText;

		// Both must be non-null; if either is missing, the section is hidden and the stored fields
		// keep whatever an earlier Init set, or null if none did.
		if( userEventPoint != null && eventPointRewardList != null )
		{
			// データがある場合はイベント情報を表示
			this.userEventPoint = userEventPoint;
			this.eventPointRewardList = eventPointRewardList;

			GameObject eventObj = gameObject.transform.FindChild("Event").gameObject;
			eventObj.SetActive(true);

			UILabel title = eventObj.transform.FindChild("titleText").GetComponent<UILabel>();
			title.text = "現在の数";

			UILabel count = eventObj.transform.FindChild("currentCountText").GetComponent<UILabel>();
			count.text = userEventPoint.event_point.ToString();

			UI2DSprite pointIcon = eventObj.transform.FindChild("Item").GetComponent<UI2DSprite>();
			Util.getEventPointIcon(areaID, (UnityEngine.Sprite obj) => {
				pointIcon.sprite2D = obj;
			});
		}
		else
		{
			// データがない場合は非表示にする
			GameObject eventObj = gameObject.transform.FindChild("Event").gameObject;
			eventObj.SetActive(false);
		}
	}
	// tween操作
	public void SetTweenAnim( Vector3 startPos , Vector3 goalPos , float startScale , float goalScale , float sec , callbackFunction func )
	{
		TweenPosition tween = gameObject.GetComponent<TweenPosition>();
		// Any earlier position tween is removed before a new one is added, so only the new
		// TweenPosition drives the object.
		if( tween != null )
		{
			// 残存聞いていたら強制削除
			GameObject.Destroy( tween );
		}
		
		// 再生
		tween = gameObject.AddComponent<TweenPosition>();
		tween.from = startPos;
		tween.to = goalPos;
		tween.duration = sec;
		tween.delay = 0.0f;
		// Only the position tween calls func on completion; the scale tween runs for the same sec
		// but has no callback.
		EventDelegate.Set( tween.onFinished , 
			() =>
			{
				// 終了時にデリゲート渡されていたら呼んでおく
				if( func != null )
				{
					func();
				}
			}
			
			);


		TweenScale tweenScale = gameObject.GetComponent<TweenScale>();
		if( tweenScale != null )
		{
			// 残存聞いていたら強制削除
			GameObject.Destroy( tweenScale );
		}

		// 再生
		tweenScale = gameObject.AddComponent<TweenScale>();
		// Scale is uniform on all three axes, e.g. a startScale of 0.5 gives (0.5, 0.5, 0.5).
		tweenScale.from = new Vector3( startScale , startScale , startScale );
		tweenScale.to = new Vector3( goalScale , goalScale , goalScale );
		tweenScale.duration = sec;
		tweenScale.delay = 0.0f;
	}


	/// <summary>
	/// These empty defaults let the window callbacks below invoke them without null checks.
	/// </summary>
	public Action OnOpen = () => { };
	public Action OnClose = () => { };

	// 報酬受取ウィンドウを開く
	public void OpenRewardWindow()
	{
		GameObject window = Instantiate (rewardWindowPrefab) as GameObject;
		window.transform.parent = this.gameObject.transform;
		// The copy is parented under this panel and given the prefab's own local position and
		// scale.
		window.transform.localPosition = this.rewardWindowPrefab.transform.localPosition;
		window.transform.localScale = this.rewardWindowPrefab.transform.localScale;
		RewardWindow script = window.GetComponent<RewardWindow>();
		// The window's open and close events are passed through to this panel's OnOpen and
		// OnClose, and the reward button is disabled while the window is open.
		script.OnOpen = ()=>{ 
			OnOpen(); 
			TOUCH_ENABLE = false; };
		script.OnClose = ()=>{ 
			OnClose();
			TOUCH_ENABLE = true; };
		script.Open (this.userEventPoint, this.eventPointRewardList);
	}

	// tween再生が終了した際に呼ばれるコールバック型
	public delegate void callbackFunction();

}
