/*
 * Base for story buttons. Each frame it checks whether the button is pressed and compares this
 * with the last frame's state, so CB_STAT_CHANGE_ON runs when a press begins and
 * CB_STAT_CHANGE_OFF when it ends. A shot test plays the sound and runs CB_ACTION unless
 * LoadAssetBundle.lockFlg is set. Awake clears the callbacks, so subclasses set them in Start.
 */
using UnityEngine;


public class storyButton : MonoBehaviour
{
    public delegate void callbackFunc( GameObject obj );
	public callbackFunc CB_ACTION { get; set; }
	public callbackFunc CB_STAT_CHANGE_ON { get; set; }
	public callbackFunc CB_STAT_CHANGE_OFF { get; set; }
	private bool _touch;

	public bool SHOW
	{
		get{ return gameObject.activeSelf; }
		set{ gameObject.SetActive(value); }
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

	public SEConst SE_NAME
	{
		get;set;
	}


    protected virtual void Awake()
    {
		_touch = false;
		CB_ACTION = null;
		CB_STAT_CHANGE_ON = null;
		CB_STAT_CHANGE_OFF = null;

		SE_NAME = SEConst.SE_BUTTON_SHORT;
    }

    protected virtual void Start()
    {
    }

	protected virtual void Update()
	{
		int exec = Util.tapTest(Camera.main, gameObject.collider, false, 0, false );
		bool result = (exec == 1);  ///exec 1 ... 押されている
		if( result )
		{
			if( !_touch && CB_STAT_CHANGE_ON != null )
				CB_STAT_CHANGE_ON( gameObject );
		}
		else
		{
			if( _touch && CB_STAT_CHANGE_OFF != null )
				CB_STAT_CHANGE_OFF( gameObject );
		}

		bool isThrough = Util.shotTest( Camera.main, gameObject.collider, 0 );
		// While lockFlg is set, both the sound and the action are skipped.
		if( isThrough && !LoadAssetBundle.lockFlg && CB_ACTION != null )
		{
			///タップ時のSEを再生
			UtilSound.playVolumeSE(SE_NAME);

			///タップ時処理を実行
			CB_ACTION( gameObject );
		}
		// Stored last, so that the next frame's transition checks compare against this frame.
		_touch = result;
    }
}
