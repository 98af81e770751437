/*
 * Button inside a scroll view that tells a tap from a drag. Each frame Update reads the press
 * state and treats a touch outside the parent panel's clip rectangle as no touch. It tracks touch
 * start, hold and release with callbacks and records movement of the parent. An action happens on
 * a shot test only if that movement stayed under the threshold.
 */
using UnityEngine;


public class scrollButton : MonoBehaviour
{
	public delegate void cbFunc( GameObject obj );
	private cbFunc cbActionFunction;
	private cbFunc cbTouchFunction;
	private cbFunc cbReleaseFunction;

	protected Camera _camera;
	private Vector3 _touchPos;
	private Vector3 _releasePos;
	private bool _touch;
	protected bool _scroll;
	/// <summary>
	/// This is public, but Awake overwrites it, so any value set in the Inspector is lost.
	/// </summary>
	public float threshold;

	public Vector3 BOUNDS
	{
		get{ return gameObject.collider.bounds.size; }
	}

	public cbFunc CALLBACK_ACTION
	{
		set{ cbActionFunction = value; }
	}

	public cbFunc CALLBACK_TOUCH
	{
		set{ cbTouchFunction = value; }
	}

	public cbFunc CALLBACK_RELEASE
	{
		set{ cbReleaseFunction = value; }
	}

	public virtual bool TOUCH_ENABLE
	{
		get
		{
			BoxCollider c = GetComponent<BoxCollider>();
			return c.enabled;
		}
		set
		{
			BoxCollider c = GetComponent<BoxCollider>();
			c.enabled = value;
		}
	}

	public bool SCROLL_ENABLE
	{
		get
		{
			UIDragScrollView c = GetComponent<UIDragScrollView>();
			return c.enabled;
		}
		set
		{
			UIDragScrollView c = GetComponent<UIDragScrollView>();
			c.enabled = value;
		}
	}

	public SEConst SE_NAME
	{
		get;set;
	}

	protected virtual void Awake()
	{
		cbActionFunction = null;

		_camera = Camera.main;
		_touch = false;
		_scroll = false;

		// 5/900 is about 0.0056 world units of parent movement.
		threshold = 5.0f / 900.0f;///タップ時に移動したと判断する閾値 900pに対して5p分を指定・・・勘で設定

		SE_NAME = SEConst.SE_BUTTON_SHORT;
	}

	protected virtual void Update()
	{
		///クリック状態
		int tap = Util.tapTest(_camera, gameObject.collider, false, 0, false);
		//スクロールViewのクリッピング範囲外かどうか判定
		if(tap == 1)
		{
			// Needs a parent; if that parent has no UIPanel, the clip check is skipped.
			UIPanel panel = transform.parent.gameObject.GetComponent<UIPanel>();
			if(panel != null)
			{
				Vector3 touchPos = getTouchPos();
				// The clip region holds centre x, y and width z, height w: (0, -25, 1000, 950)
				// accepts x from -500 to 500 and y from -500 to 450.
				if(touchPos.x < panel.baseClipRegion.x - panel.baseClipRegion.z/2f ||
				   	 touchPos.x > panel.baseClipRegion.x + panel.baseClipRegion.z/2f||
					 touchPos.y < panel.baseClipRegion.y - panel.baseClipRegion.w/2f ||
				     touchPos.y > panel.baseClipRegion.y + panel.baseClipRegion.w/2f)
				{
					///exec 0 ... タップしていない
					tap = 0;
				}
			}
		}

		if (_touch)
		{
			if (tap == 1)
			{
				// Movement is measured on the parent's position, because a drag moves the scroll
				// content rather than this button.
				_releasePos = getPos();
				Vector3 dif = _releasePos - _touchPos;
				// Once set, _scroll stays true until the next touch starts, which blocks the
				// action below.
				_scroll = _scroll || (dif.magnitude > threshold);
			}
			else
			{
				if (cbReleaseFunction != null)
				{
					cbReleaseFunction(gameObject);
				}

				_touch = false;
			}
		}
		else
		{
			///exec 1 ... タッチ開始時
			if (tap == 1)
			{
				// Start of a touch: clear the drag flag and take the parent's position as the
				// starting point.
				_touch = true;
				_scroll = false;
				_releasePos = _touchPos = getPos();

				if (cbTouchFunction != null)
				{
					cbTouchFunction(gameObject);
				}
			}
		}

		bool isThrough = Util.shotTest(_camera, gameObject.collider, 0 );
		if(isThrough && !_scroll && cbActionFunction != null)
		{
			///タップ時のSEを再生
			UtilSound.playVolumeSE(SE_NAME);
			cbActionFunction(gameObject);
		}
	}


	///
	/// このボタンの親を削除する（ウインドウクローズボタンで使用）.
	///
	public void removeWindow()
	{
		// Destroys the parent and, with it, this button.
		Destroy(transform.parent.gameObject);
	}

	/// <summary>
	/// このボタンの親のワールド座標を取得
	/// </summary>
	private Vector3 getPos()
	{
		return gameObject.transform.parent.transform.position;
	}

	///
	/// Tap中のタッチ座標を算出.
	///
	private Vector3 getTouchPos()
	{
		 ///Inputの値はUpdateで更新されるのでここで値をとる
		 Ray ray = new Ray();
		 Vector3 temp = new Vector3(float.MinValue, float.MinValue, 0.0f);

		 // Only a single touch is used; with several touches the mouse button is checked instead.
		 if(Input.touchCount == 1)
		 {
			ray = _camera.ScreenPointToRay(Input.touches[0].position);
		 }
		 else if(Input.GetMouseButton(0))
		 {
			ray = _camera.ScreenPointToRay(Input.mousePosition);
		 }

		 // With no touch and no mouse button, the default ray's origin is zero, so (0, 0, 0) is
		 // returned.
		 temp = new Vector3(ray.origin.x, ray.origin.y, 0.0f);
		 // A ray origin x of 1.2 becomes 432, on the scale of the panel clip region.
		 temp *= 360;///タップ座標がpixelではなくUnity的な座標で帰ってくるので、5.760000/16.0000≒0.36 で下限0.36でPanel範囲に収まったので、画面を360分割と標準をもって調整
		 return temp;
	}
}
