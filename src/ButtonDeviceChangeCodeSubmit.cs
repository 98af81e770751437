/*
 * Plays the short button sound, then has the linked code input object run
 * ToWindowSendInputDeviceChangePassword.
 */
using UnityEngine;

public class ButtonDeviceChangeCodeSubmit : ButtonBase
{
    public DeviceChangeCodeInputMain deviceChangeCodeInputMain;

    protected override void exec()
    {
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);

        deviceChangeCodeInputMain.ToWindowSendInputDeviceChangePassword();
    }
}
