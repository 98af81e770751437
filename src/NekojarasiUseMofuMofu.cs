/*
 * Button that plays the long button sound and asks the linked panel to confirm using a mofumofu.
 */
using UnityEngine;

public class NekojarasiUseMofuMofu : ButtonBase {

    public NekojarasiMain m_NekojarasiMain;

    override protected void exec()
    {
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_LONG);
        m_NekojarasiMain.popupUseMofuMofu();
    }
}
