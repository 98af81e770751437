/*
 * When pressed, runs base handling, plays the short button sound, then has main receive all
 * pending gifts.
 */
using UnityEngine;

public class ButtonCollectAllGifts : ButtonBase
{
    public GiftMain main;

    #region Events

    protected override void exec()
    {
        base.exec();
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
        main.receiveManyGifts();
    }

    #endregion Events
}
