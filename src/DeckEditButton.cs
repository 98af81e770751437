/*
 * Base tap button that polls for a hit on its own collider every frame. Hover callbacks fire on
 * changes in the hit state, and the action callback plays a sound first.
 */
using UnityEngine;

public class DeckEditButton : MonoBehaviour
{
	public delegate void callbackFunc(GameObject obj);

	/// <summary>
	/// Hit result from the previous frame, so CB_STAT_CHANGE_ON and CB_STAT_CHANGE_OFF fire only
	/// when it changes.
	/// </summary>
	protected bool _touch;

	public DeckEditButton.callbackFunc CB_ACTION
	{
		get;
		set;
	}

	public DeckEditButton.callbackFunc CB_STAT_CHANGE_ON
	{
		get;
		set;
	}

	public DeckEditButton.callbackFunc CB_STAT_CHANGE_OFF
	{
		get;
		set;
	}

	public bool SHOW
	{
		get
		{
			return base.gameObject.activeSelf;
		}
		set
		{
			base.gameObject.SetActive(value);
		}
	}

	/// <summary>
	/// Needs a BoxCollider on the same object; this is that collider's enabled state.
	/// </summary>
	public virtual bool TOUCH_ENABLE
	{
		get
		{
			BoxCollider component = base.GetComponent<BoxCollider>();
			return component.enabled;
		}
		set
		{
			BoxCollider component = base.GetComponent<BoxCollider>();
			component.enabled = value;
		}
	}

	public SEConst SE_NAME
	{
		get;
		set;
	}

	public Color COLOR
	{
		get
		{
			UI2DSprite component = base.GetComponent<UI2DSprite>();
			return component.color;
		}
		set
		{
			UI2DSprite component = base.GetComponent<UI2DSprite>();
			component.color = value;
		}
	}

	/// <summary>
	/// Subclasses assign their callbacks in Start, which runs after this reset.
	/// </summary>
	protected virtual void Awake()
	{
		this._touch = false;
		this.CB_ACTION = null;
		this.CB_STAT_CHANGE_ON = null;
		this.CB_STAT_CHANGE_OFF = null;
		this.SE_NAME = SEConst.SE_BUTTON_SHORT;
	}

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
		bool flag = Util.shotTest(Camera.main, base.gameObject.collider, 0);
		bool flag2 = flag;
		if (flag2)
		{
			if (!this._touch && this.CB_STAT_CHANGE_ON != null)
			{
				this.CB_STAT_CHANGE_ON(base.gameObject);
			}
		}
		else if (this._touch && this.CB_STAT_CHANGE_OFF != null)
		{
			this.CB_STAT_CHANGE_OFF(base.gameObject);
		}
		bool flag3 = Util.shotTest(Camera.main, base.gameObject.collider, 0);
		// No sound plays and nothing runs while LoadAssetBundle.lockFlg is set or no action is
		// assigned.
		if (flag3 && !LoadAssetBundle.lockFlg && this.CB_ACTION != null)
		{
			Debug.Log(this.SE_NAME);
			UtilSound.playVolumeSE(this.SE_NAME);
			this.CB_ACTION(base.gameObject);
		}
		this._touch = flag2;
	}
}
