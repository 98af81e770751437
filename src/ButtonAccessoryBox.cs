/*
 * Plays the long button sound, sets the executed flag, then starts initialising the accessory box
 * data.
 */
using UnityEngine;

public class ButtonAccessoryBox : ButtonBase {

    /// <summary>
    /// 実行.
    /// </summary>
    protected override void exec()
    {
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_LONG);
        _execFlg = true;
        LoadDataBase<AccessoryBoxData>.Instance.initAccessoryBox();
    }
}
