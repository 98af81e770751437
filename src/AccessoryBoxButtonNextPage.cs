/*
 * Plays the short button sound, then asks the box screen for the next page.
 */
using UnityEngine;

public class AccessoryBoxButtonNextPage : ButtonBase
{
    public AccessoryBoxMain main;
    protected override void exec()
    {
        base.exec();
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
        main.nextPage();
    }
}
