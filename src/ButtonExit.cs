/*
 * When pressed, runs base handling, plays the cancel sound, then tells main to exit.
 */
using UnityEngine;

public class ButtonExit : ButtonBase
{
    public GiftMain main;

    #region Events

    protected override void exec()
    {
        base.exec();
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_CANCEL);
        main.exit();
    }

    #endregion Events
}
