/*
 * Plays a short sound and has the grandparent EvoItemUseWindow use the item when pressed.
 */
using UnityEngine;


public class ButtonEvoItemUse : ButtonBase {
    private EvoItemUseWindow evoItemUseMain;

    protected override void Awake() {
        base.Awake();

        // The window must sit two levels above this button, or exec hits a null field.
        this.evoItemUseMain = base.transform.parent.parent.GetComponent<EvoItemUseWindow>();
    }

    protected override void hitTest() {
        if( DialogPopup.isClose ) {
            Util.setHitEnable( true );
        }

        base.hitTest();

        Util.setHitEnable( false );
    }

    protected override void exec() {
        UtilSound.playVolumeSE( SEConst.SE_BUTTON_SHORT );

        this.evoItemUseMain.use();
    }
}
