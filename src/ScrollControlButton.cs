/*
 * Implements an up/down scroll arrow button. SCROLL shows only the matching arrow sprite.
 * TOUCH_ENABLE also tints both sprites white or fully transparent. Start hooks a quick scale-up
 * when the button's state turns on and a scale back when it turns off.
 */
using UnityEngine;

public class ScrollControlButton : storyButton {

	public enum DIRECTION { UP,DOWN};
	private DIRECTION direction;

    private SpriteRenderer sprUp;
    private SpriteRenderer sprDown;


	public DIRECTION SCROLL
	{
        set
        {
            direction = value;
            // The enabled flags choose the arrow and leave color to TOUCH_ENABLE, so a disabled
            // button stays invisible even after SCROLL changes.
            this.sprUp.enabled = direction == DIRECTION.UP; 
            this.sprDown.enabled = direction == DIRECTION.DOWN; 
        }
        get { return direction; }
	}

    public override bool TOUCH_ENABLE
    {
        set
        {
            base.TOUCH_ENABLE = value;
            // Color.clear hides the sprites without changing their enabled flags, which keeps the
            // SCROLL choice for when touch is turned back on.
            Color color = value ? Color.white : Color.clear;
            this.sprUp.color = color;
            this.sprDown.color = color;
        }
    }
    /// <summary>
    /// The sprites are found here, so SCROLL and TOUCH_ENABLE must not be set before Awake.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        this.sprUp = transform.FindChild("up").gameObject.GetComponent<SpriteRenderer>();
        this.sprDown = transform.FindChild("down").gameObject.GetComponent<SpriteRenderer>();
    }


	protected override void Start () {
        base.Start();
        this.CB_STAT_CHANGE_ON = gameObject => {
            iTween.ScaleTo(gameObject, new Vector3(1.1f, 1.1f, 1.1f), 0.2f);
        };
        this.CB_STAT_CHANGE_OFF = gameObject => {
            iTween.ScaleTo(gameObject, Vector3.one, 0.2f);
        };
	}
	
	// Update is called once per frame

	protected override void Update () {
        base.Update();

	}

}
