/*
 * Lays out a row or column of item objects inside a clipped NGUI panel and scrolls it in
 * whole-item steps. InitWindow must run first, because it stores the item size, item count and
 * window length that ScrollControl, checkMoreScroll and m_ItemSize read. InitWindow gets centre
 * positions from getItemPositionList, moves each item under this object and links it to this
 * UIScrollView. ScrollControl snaps and clamps the offset and sets the panel clip offset to its
 * negative, so the visible region stays fixed on screen. IsInsideWindow tests points against the
 * clip region that InitWindow set.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollGameObjectWindow : MonoBehaviour
{
	public delegate void callbackFunc();

	public UIPanel PANEL {
		get {
			return GetComponent<UIPanel> ();
		}
	}

	/// <summary>
	/// getItemPositionList only handles VERTICAL and HORIZONTAL, and InitWindow only sets movement
	/// for those two.
	/// </summary>
	public enum SCROLL {
		UNKNOWN = 0,
		VERTICAL,
		HORIZONTAL,
		FREE,
	}

	/// <summary>
	/// Set by InitWindow: the size comes from the first item's BOUNDS and is used for every item.
	/// </summary>
	private Vector3 _buttonSize;
	private int _buttonNum;
	private float _winLength;

	/// <summary>
	/// Only a setter. It walks the direct children, each of which is expected to carry a
	/// BoxCollider.
	/// </summary>
	public bool TOUCH_ENABLE {
		set {
			foreach (Transform t in gameObject.transform) {
				BoxCollider b = t.gameObject.GetComponent<BoxCollider> ();
				b.enabled = value;
			}
		}
	}

	public Vector3 m_ItemSize {
		get {
			return _buttonSize;
		}
	}

	/// <summary>
	/// Setting a parent keeps the world transform, so the old local position and scale are
	/// reapplied afterwards.
	/// </summary>
	private void Start ()
	{
		GameObject panel = GameObject.Find ("Panel").gameObject;
		Vector3 pos = transform.localPosition;
		Vector3 scale = transform.localScale;

		transform.parent = panel.transform;
		transform.localPosition = pos;
		transform.localScale = scale;
	}

	/// <summary>
	/// pos is the top-left corner and each result is an item centre. For example, pos (0,0), size
	/// (100,50) and 3 horizontal items give x = 50, 150, 250 with y = -25.
	/// </summary>
	public List<Vector3> getItemPositionList (SCROLL direction, Vector2 pos, Vector3 itemSize, int itemNum, Vector2? offsetPos = null)
	{
		List<Vector3> positionList = new List<Vector3> ();

		if (offsetPos == null) {
			offsetPos = new Vector2 (0, 0);
		}

		float offsetX = pos.x + (itemSize.x / 2f) + offsetPos.Value.x;
		float offsetY = pos.y - (itemSize.y / 2f) + offsetPos.Value.y;

		switch (direction) {
		case SCROLL.HORIZONTAL:
			for (int i = 0; i < itemNum; i++) {
				positionList.Add (new Vector3 (offsetX + (itemSize.x * i), offsetY, 0f));
			}
			break;
		case SCROLL.VERTICAL:
			for (int i = 0; i < itemNum; i++) {
				positionList.Add (new Vector3 (offsetX, offsetY - (itemSize.y * i), 0f));
			}
			break;
		// Any other direction returns an empty list.
		case SCROLL.FREE:
		default:
			Debug.LogError ("Scroll direction error");
			break;
		}
			
		return positionList;
	}

	/// <summary>
	/// An empty array returns before any state changes. With initialized true, the stored size and
	/// clip region are kept and only placement is redone.
	/// </summary>
	public void InitWindow (SCROLL direction, Vector2 pos, float length, GameObject[] arrayGameObject, bool scrollLock = false, Vector2? offsetPos = null, bool initialized = false)
	{
		if (arrayGameObject.Length <= 0) {
			return;
		}

		if (offsetPos == null) {
			offsetPos = new Vector2 (0, 0);
		}

		UIPanel panel = PANEL;
		UIScrollView scr = GetComponent<UIScrollView> ();

		_buttonNum = arrayGameObject.Length;
		_winLength = length;

                if (!initialized) {
		    scrollButton b = arrayGameObject [0].GetComponent<scrollButton> ();
		    _buttonSize = b.BOUNDS;

		    panel.clipping = UIDrawCall.Clipping.SoftClip;
		    panel.clipOffset = Vector2.zero;
                }

		Debug.Log ("-------------- _buttonSize = " + _buttonSize.ToString ());

		List<Vector3> positions = getItemPositionList (direction, pos, _buttonSize, _buttonNum, offsetPos);

		float width, height;

		switch (direction) {
		case SCROLL.HORIZONTAL:
			scr.movement = UIScrollView.Movement.Horizontal;

			width = length;
			height = _buttonSize.y;
                        if (!initialized) {
			    // The clip centre is offset by half the size from pos, so it shares its top-left
			    // corner with the item layout. Length runs along the scroll axis.
			    panel.baseClipRegion = new Vector4 (pos.x + (width / 2f), pos.y - (height / 2f), width, height);
                        }
			break;
		case SCROLL.VERTICAL:
			scr.movement = UIScrollView.Movement.Vertical;

			width = _buttonSize.x;
			height = length;

                        if (!initialized) {
			    panel.baseClipRegion = new Vector4 (pos.x + (width / 2f), pos.y - (height / 2f), width, height);
                        }
			break;
		}

		if (scrollLock) {
			foreach (GameObject o in arrayGameObject) {
				scrollButton b = o.GetComponent<scrollButton> ();
				b.SCROLL_ENABLE = false;
			}
		}
			
		int i = 0;
		// Adds a UIDragScrollView only if one is missing, so dragging an item drags this scroll
		// view.
		foreach (Vector3 pos0 in positions) {
			arrayGameObject [i].transform.parent = transform;
			arrayGameObject [i].transform.localPosition = new Vector3 (pos0.x, pos0.y, pos0.z);

			UIDragScrollView d = arrayGameObject [i].GetComponent<UIDragScrollView> ();
			if (d == null) d = arrayGameObject [i].AddComponent ("UIDragScrollView") as UIDragScrollView;
			d.scrollView = scr;

			i++;
			if (i >= _buttonNum) {
				break;
			}
		}

		// This also turns off the colliders of the items just placed.
		TOUCH_ENABLE = false;

	}

	/// <summary>
	/// Any earlier TweenPosition is destroyed first, so only one tween drives this object. func
	/// runs when the tween finishes.
	/// </summary>
	public void SetTweenAnim (Vector3 startPos, Vector3 goalPos, float sec, float delay = 0f, callbackFunc func = null)
	{
		TweenPosition b = gameObject.GetComponent<TweenPosition> ();
		if (b != null) {
			Object.Destroy (b);
		}
		b = gameObject.AddComponent<TweenPosition> ();

		b.from = startPos;
		b.to = goalPos;
		b.duration = sec;
		b.delay = delay;

		EventDelegate.Set (b.onFinished, new EventDelegate.Callback (() => {
			if (func != null) {
				func ();
			}
		}));
	}

	public void RemoveSpringPanel ()
	{
		SpringPanel s = gameObject.GetComponent<SpringPanel> ();
		Object.Destroy (s);
	}

	/// <summary>
	/// The horizontal branch multiplies world x by this before snapping and divides it back
	/// afterwards.
	/// </summary>
	readonly float NGUI_SCALE_ADJUST = 360f;

	/// <summary>
	/// unit is the number of items to move, and its sign gives the direction. With w=100, 5 items
	/// and a window of 300, max is 200; x=130 and unit=1 give 230, which floors to 200 and stays
	/// 200.
	/// </summary>
	public void ScrollControl (int unit)
	{
		UIPanel panel = GetComponent<UIPanel> ();
		UIScrollView scr = GetComponent<UIScrollView> ();

		switch (scr.movement) {
		case UIScrollView.Movement.Horizontal:
			float w = _buttonSize.x;
			float xpos = gameObject.transform.position.x * NGUI_SCALE_ADJUST;
			float max = w * _buttonNum - _winLength;
			xpos += w * unit; // スライド方向と逆方向に移動

			// スナップポジション
			xpos = Mathf.Floor (xpos / w) * w;
			// 限界値設定
			xpos = Mathf.Max (xpos, 0f);
			xpos = Mathf.Min (xpos, max);

			gameObject.transform.position = new Vector3 (xpos / NGUI_SCALE_ADJUST, gameObject.transform.position.y, gameObject.transform.position.z);
			panel.clipOffset = new Vector2 (-xpos, panel.clipOffset.y);
			break;
		case UIScrollView.Movement.Vertical:
			w = _buttonSize.y;
			xpos = gameObject.transform.localPosition.y;
			max = w * _buttonNum - _winLength;
			xpos += w * unit; // スライド方向と逆方向に移動

			// スナップポジション
			xpos = Mathf.Floor (xpos / w) * w;
			// 限界値設定
			xpos = Mathf.Max (xpos, 0f);
			xpos = Mathf.Min (xpos, max);

			gameObject.transform.localPosition = new Vector3 (gameObject.transform.localPosition.x, xpos, gameObject.transform.localPosition.z);
			panel.clipOffset = new Vector2 (panel.clipOffset.x, -xpos);
			break;
		}
	}

	/// <summary>
	/// positive asks whether the offset is still below max, otherwise whether it is above zero. Any
	/// other movement returns false.
	/// </summary>
	public bool checkMoreScroll (bool positive)
	{
		UIScrollView scr = GetComponent<UIScrollView> ();

		switch (scr.movement) {
		case UIScrollView.Movement.Horizontal:
			float pos = gameObject.transform.localPosition.x;
			if (positive) {
				float max = _buttonSize.x * _buttonNum - _winLength;
				return (pos < max);
			} else {
				return (pos > 0f);
			}
		case UIScrollView.Movement.Vertical:
			pos = gameObject.transform.localPosition.y;
			if (positive) {
				float max = _buttonSize.y * _buttonNum - _winLength;
				return (pos < max);
			} else {
				return (pos > 0f);
			}
		}

		return false;
	}


	/// <summary>
	/// The region holds the centre in x,y and the size in z,w, and its edges count as inside. pos
	/// is compared in the region's own coordinates.
	/// </summary>
	public bool IsInsideWindow (Vector3 pos)
	{
		Vector4 region = PANEL.baseClipRegion;
		float halfWidth = (region.z / 2f);
		if (pos.x < region.x - halfWidth) {
			// 左側に外れてます
			return false;
		}
		if (pos.x > region.x + halfWidth) {
			// 右側に外れてます
			return false;
		}

		float halfHeight = (region.w / 2f);
		if (pos.y > region.y + halfHeight) {
			// 上側に外れてます
			return false;
		}
		if (pos.y < region.y - halfHeight) {
			// 下側に外れてます
			return false;
		}

		return true;
	}
}
