/*
 * Buttons for item windows that each play a sound effect and then forward the press to a window
 * method. The item-use buttons find their ItemUseWindow by walking up the transform hierarchy in
 * Awake: use and close look two parents up, the left and right arrows three. The limit-break
 * buttons use a window set through a public field instead. ButtonMinus forwards to a
 * PowerUpItemUseNum on its direct parent only while usedNum is above 1.
 */
using UnityEngine;

public class ButtonItemUse : ButtonBase 
{
	private ItemUseWindow itemUseMain;

	protected override void Awake()
	{ 
		base.Awake();

		// The lookup depends on the window sitting exactly two parents above this button; if it
		// does not, GetComponent gives null and exec has no window to call.
		itemUseMain = transform.parent.parent.GetComponent<ItemUseWindow>();
	}

	protected override void exec()
	{
		UtilSound.playVolumeSE( SEConst.SE_BUTTON_SHORT );

		itemUseMain.use();
	}
}

public class ButtonItemUseClose : ButtonBase 
{
	private ItemUseWindow itemUseMain;

	protected override void Awake()
	{ 
		base.Awake();
		
		itemUseMain = transform.parent.parent.GetComponent<ItemUseWindow>();
	}

	protected override void exec()
	{
		_execFlg = true;

		UtilSound.playVolumeSE( SEConst.SE_BUTTON_CANCEL );
		itemUseMain.close();
	}
}

public class ButtonItemUseLeft : ButtonBase 
{
	private ItemUseWindow itemUseMain;

	protected override void Awake()
	{ 
		base.Awake();

		// Three parents up, one level deeper than the use and close buttons, so moving these
		// arrows in the hierarchy breaks the lookup.
		itemUseMain = transform.parent.parent.parent.GetComponent<ItemUseWindow>();
	}

	protected override void exec()
	{
		UtilSound.playVolumeSE( SEConst.SE_BUTTON_SHORT );
		itemUseMain.backItem();
	}
}

public class ButtonItemUseRight : ButtonBase 
{
	private ItemUseWindow itemUseMain;
	
	protected override void Awake()
	{ 
		base.Awake();
		
		itemUseMain = transform.parent.parent.parent.GetComponent<ItemUseWindow>();
	}
	
	protected override void exec()
	{
		UtilSound.playVolumeSE( SEConst.SE_BUTTON_SHORT );
		itemUseMain.nextItem();
	}
}

public class ButtonLimitBreakItemUse : ButtonBase 
{
	/// <summary>
	/// Awake does no lookup here, so this field must be assigned from outside, for example in the
	/// Inspector.
	/// </summary>
	public  LimitBreakItemUseWindow limitBreakItemUseWindow;

	protected override void Awake() {
		base.Awake();
	}

	protected override void exec() {
		UtilSound.playVolumeSE( SEConst.SE_BUTTON_SHORT );
		limitBreakItemUseWindow.use();
	}
}

public class ButtonLimitBreakItemUseClose : ButtonBase 
{
	public  LimitBreakItemUseWindow limitBreakItemUseWindow;
	
	protected override void Awake() {
		base.Awake();
	}
	
	protected override void exec() {
		_execFlg = true;
		UtilSound.playVolumeSE( SEConst.SE_BUTTON_CANCEL );
		limitBreakItemUseWindow.close();
	}
}

public class ButtonMinus : ButtonBase
{
	private PowerUpItemUseNum powerUpItemUseNum;

	protected override void Awake()
	{
		base.Awake();

		enabledHold = true;

		powerUpItemUseNum = transform.parent.GetComponent<PowerUpItemUseNum>();
	}
	
	protected override void exec()
	{
		// At usedNum 2 the call goes ahead; at 1 or below the press is ignored, including the
		// sound.
		if( powerUpItemUseNum.usedNum > 1 ) {
			
			UtilSound.playVolumeSE( SEConst.SE_BUTTON_SHORT );
			
			powerUpItemUseNum.exceNum();
		}
	}
}
