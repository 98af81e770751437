/*
 * Base shop button polled every frame. It fires the hover-on and hover-off callbacks when the
 * touch state changes, and plays a sound and fires the action callback when pushed and enabled.
 * Subclasses assign callbacks in Start or later, because Awake clears them.
 */
using UnityEngine;

public class ShopButton : MonoBehaviour
{
	public delegate void callbackFunc(GameObject obj);

	private bool _touch;
	private bool _enable = true;

	public void setEnable(bool enable)
	{
		_enable = enable;
	}

	public callbackFunc CB_ACTION { get; set; }
	public callbackFunc CB_STAT_CHANGE_ON { get; set; }
	public callbackFunc CB_STAT_CHANGE_OFF { get; set; }

	public bool SHOW
	{
		get { return gameObject.activeSelf; }
		set { gameObject.SetActive(value); }
	}

	/// <summary>
	/// Reads and writes the BoxCollider's enabled flag, so the object needs a BoxCollider.
	/// </summary>
	public virtual bool TOUCH_ENABLE
	{
		get
		{
			BoxCollider collider = GetComponent<BoxCollider>();
			return collider.enabled;
		}
		set
		{
			BoxCollider collider = GetComponent<BoxCollider>();
			collider.enabled = value;
		}
	}

	public SEConst SE_NAME { get; set; }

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
		// A tapTest result of 1 counts as touching; the on and off callbacks fire only when this
		// differs from the previous frame's _touch.
		int touch = Util.tapTest(Camera.main, this.gameObject.collider);
		bool on = (touch == 1);

		if (on)
		{
			if (!this._touch)
			{
				if (this.CB_STAT_CHANGE_ON != null)
				{
					this.CB_STAT_CHANGE_ON(this.gameObject);
				}
			}
		}
		else
		{
			if (this._touch)
			{
				if (this.CB_STAT_CHANGE_OFF != null)
				{
					this.CB_STAT_CHANGE_OFF(this.gameObject);
				}
			}
		}

		// setEnable(false) stops only the action; the hover callbacks still fire.
		if (this._enable)
		{
			bool push = Util.shotTest(Camera.main, this.gameObject.collider);
			if (push && this.CB_ACTION != null)
			{
				UtilSound.playVolumeSE(this.SE_NAME);
				this.CB_ACTION(this.gameObject);
			}
		}

		this._touch = on;
	}	
}
