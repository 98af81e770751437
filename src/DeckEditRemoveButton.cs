/*
 * Tints the child "2D Sprite" white when touch is enabled and gray when it is disabled, each time
 * the touch flag is set.
 */
using UnityEngine;

public class DeckEditRemoveButton : DeckEditButton {
    
    public override bool TOUCH_ENABLE {
        get {
            return base.TOUCH_ENABLE;
        }
        set {
            base.TOUCH_ENABLE = value;

            var sp = transform.FindChild("2D Sprite").gameObject.GetComponent<UI2DSprite>();
            sp.color = value ? Color.white : Color.gray;
        }
    }
}
