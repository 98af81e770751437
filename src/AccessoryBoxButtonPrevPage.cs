/*
 * Plays the short button sound, then asks the box screen for the previous page.
 */
using UnityEngine;

public class AccessoryBoxButtonPrevPage : ButtonBase
{
    public AccessoryBoxMain main;
    protected override void exec()
    {
        base.exec();
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
        main.prevPage();
    }
}
