/*
 * Button that plays the long button sound and opens the select-or-wait view on the linked panel.
 */
using UnityEngine;

public class NekojarasiStartButton : ButtonBase {

    public NekojarasiMain m_NekojarasiMain;

	override protected void exec () {
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_LONG);
        m_NekojarasiMain.ToSelectAndWaiting();
    }
}
