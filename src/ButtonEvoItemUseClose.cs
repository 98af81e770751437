/*
 * Works like the use button but closes the grandparent EvoItemUseWindow instead, setting the base
 * class execution flag first.
 */
using UnityEngine;


public class ButtonEvoItemUseClose : ButtonBase {
    private EvoItemUseWindow evoItemUseMain;

    protected override void Awake() {
        base.Awake();

        this.evoItemUseMain = base.transform.parent.parent.GetComponent<EvoItemUseWindow>();
    }

    protected override void hitTest() {
        if( DialogPopup.isClose ) {
            Util.setHitEnable( true );
        }

        base.hitTest();

        // Hits end disabled after every test, whether or not a dialog was closed.
        Util.setHitEnable( false );
    }

    protected override void exec() {
        this._execFlg = true;
        UtilSound.playVolumeSE( SEConst.SE_BUTTON_SHORT );

        this.evoItemUseMain.close();
    }
}
