/*
 * Plays the cancel sound, then destroys the assigned dialog object to close it.
 */
using UnityEngine;

public class ButtonDeviceChangeClose : ButtonBase
{
    public GameObject closePrefab;

    protected override void exec()
    {
        _execFlg = true;

        UtilSound.playVolumeSE(SEConst.SE_BUTTON_CANCEL);
        Destroy(closePrefab);
    }
}
