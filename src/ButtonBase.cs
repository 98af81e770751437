/*
 * Base behaviour for touch buttons, driven each frame by Update. The tap state from Util.tapTest
 * drives grow and shrink callbacks on press and release, hitTest calls exec when Util.shotTest
 * reports a hit, and checkHold repeats exec while a press stays nearly still. Subclasses supply
 * exec, may set _layerMask through setLayerMask, and block both growing and firing by setting
 * _execFlg.
 */
using UnityEngine;

public class ButtonBase : MonoBehaviour {
	/// <summary>
	/// Seconds a still press must last before exec repeats.
	/// </summary>
	private const float HOLD_TIME = 0.15f;

	public delegate void callbackFunc(GameObject obj);
	public callbackFunc changeOnCallback {
		get;
		set;
	}
	public callbackFunc changeOffCallback {
		get;
		set;
	}

	private Camera _camera;
	protected bool _scaleFlg = true;
	protected bool _autoExecFlg = true;
	protected int _layerMask; // 当たり判定するレイヤー
	protected bool _execFlg; // 処理実行したか
	private bool _touch; // タッチしているか
	private UnityEngine.Vector3 startScale;
	private int holdCount = 0;
	private float holdTime = 0.1f;
	private bool _holdCounting;
	private UnityEngine.Vector2 _holdStartPos;
	public bool enabledHold;
	
	public bool checkButtonHold = false;

	// 初期化
	protected virtual void Awake() {
		// メインカメラを取得
		_camera = Camera.main;
		if (_camera == null) {
			Debug.LogError("camera=null");
		}
		startScale = transform.localScale;
		// A press grows the object by 10% over 0.2 seconds, so scale 2 becomes 2.2; release
		// returns it to the scale captured above.
		changeOnCallback = (obj) => {
			iTween.ScaleTo(obj, new UnityEngine.Vector3(startScale.x * 1.1f, startScale.y * 1.1f, startScale.z * 1.1f), 0.2f);
		};
		changeOffCallback = (obj) => {
			iTween.ScaleTo(obj, startScale, 0.2f);
		};
	}

	protected virtual void Update() {
		if (_scaleFlg) {
			var result = (Util.TapState)Util.tapTest(Camera.main, this.gameObject.collider);
			var touch = result == Util.TapState.DOWN;
			if (touch) {
				// Grows only on the frame the press begins.
				if (!_touch && !_execFlg && changeOnCallback != null) {
					changeOnCallback (this.gameObject);
				}
			} else {
				if (_touch && changeOffCallback != null) {
					changeOffCallback (this.gameObject);
				}
			}
			_touch = touch;
		}

		// 処理実行できたら
		if (_autoExecFlg) {
			if (!LoadAssetBundle.lockFlg) {
				if(!checkButtonHold){
					this.hitTest();
				}
			}
		}
		
		if(this.checkHold()){
			this.checkButtonHold = true;
		}
		
		// After a repeat, holdTime restarts at 0, or at 0.11 once holdCount passes 50, so long
		// holds repeat about every 0.04 seconds instead of every 0.15.
		if(this.checkButtonHold)
		{
			exec();
			this.checkButtonHold = false;
			if(holdCount>50){
				holdTime = 0.11f;
			}else{
				holdTime = 0;
			}
		}
		
		
	}
	
	protected virtual void hitTest() {
		bool isCollider = false;

		if (!_execFlg) {
			isCollider = Util.shotTest(_camera, this.gameObject.collider, _layerMask);
			
			if (isCollider) {
				exec();
			}
		}
	}
	
	public bool checkHold(){
		bool  returnFlg = false;
		if(enabledHold){
			Util.TapState result = (Util.TapState)Util.tapTest(_camera, this.gameObject.collider);
			if(result == Util.TapState.DOWN)
			{
				
				if(holdTime < HOLD_TIME){
					UnityEngine.Vector2 nowPosition = getNowPosition();
					if(!_holdCounting){
						_holdStartPos = new UnityEngine.Vector2(nowPosition.x,nowPosition.y);
					}
					
					var dis = UnityEngine.Vector2.Distance(_holdStartPos, nowPosition);
					
					// Moving 0.2 world units or more from the start point restarts the timer.
					if(dis >= 0.2f){
						_holdCounting = false;
						holdTime = 0;
					}else{
						_holdCounting = true;
						holdTime += Time.deltaTime;
					}
					holdCount++;
				}
			}else{ 
				// Release clears all hold state.
				_holdCounting = false;
				holdTime = 0;		
				holdCount = 0;
			}
			
			if(_holdCounting){
				if(holdTime >= HOLD_TIME){
					_holdCounting = false;
					return true;
				}
			}
		}
		
		
		return returnFlg;
	}

	protected virtual void exec() {
	}

	protected void setLayerMask(int layerMask) {
		_layerMask = layerMask;
	}
	
	public UnityEngine.Vector2 getNowPosition()
	{
		UnityEngine.Touch[] touches = UnityEngine.Input.touches;
		// Only the first touch is used; its screen position is mapped to world space through the
		// main camera.
		UnityEngine.Touch touch = UnityEngine.Input.touches[0];
		
		UnityEngine.Vector3 nowPosition = UnityEngine.Camera.main.ScreenToWorldPoint(
			new UnityEngine.Vector3(touch.position.x, touch.position.y,0));
		return new UnityEngine.Vector2(nowPosition.x,nowPosition.y);
	}
	
	public bool execFlg{
		get{
			return _execFlg;
		}
	}
}
