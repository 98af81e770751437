/*
 * A button whose exec plays its sound effect unless it is NONE and runs every delegate in onClick.
 * It also sets _execFlg, which restoreExecFlag clears a tenth of a second later. isEnabled swaps
 * between a normal sprite and a disabled sprite.
 */
using System.Collections.Generic;
using UnityEngine;

public class NGUIButtonBase :
	ButtonBase
{
	public List<EventDelegate> onClick;
	public SEConst seConst;

	public Sprite normalSprite2D;
	public Sprite disabledSprite2D;

	protected override void Update()
	{
		base.Update();		
	}

	protected override void exec()
	{
		_execFlg = true;

        if (seConst != SEConst.NONE)
        {
            UtilSound.playVolumeSE(seConst);
        }

		EventDelegate.Execute(onClick);

        // Invoke calls restoreExecFlag by name after 0.1 seconds.
        Invoke("restoreExecFlag", 0.1f);
    }

    private void restoreExecFlag()
    {
        _execFlg = false;
    }

	public bool isEnabled
	{
		get{return enabled;}
		set
		{
			// If either sprite is missing, the setter leaves both the image and enabled unchanged.
			if(normalSprite2D == null || disabledSprite2D == null)
			{
				Debug.LogWarning("normalSprite or disabledSprite not set.");
				return;
			}
			GetComponent<UI2DSprite>().sprite2D = value ? normalSprite2D : disabledSprite2D;
			enabled = value;
		}
	}
}
