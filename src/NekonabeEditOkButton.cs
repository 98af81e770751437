/*
 * Tints the OK button's "2D Sprite" child white when touch is enabled and gray when disabled,
 * whenever TOUCH_ENABLE is set.
 */
using UnityEngine;

/**
 * ねこ鍋画面のOKボタン
 */
public class NekonabeEditOkButton : DeckEditButton {
	
	/**
	 * タッチの有効状態
	 */
	public override bool TOUCH_ENABLE {
		get {
			return base.TOUCH_ENABLE;
		}
		set {
			base.TOUCH_ENABLE = value;
			
			UI2DSprite spriteButton = transform.FindChild("2D Sprite").gameObject.GetComponent<UI2DSprite>();
			spriteButton.color = value ? Color.white : Color.gray;
		}
	}
}
