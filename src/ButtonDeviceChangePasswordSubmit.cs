/*
 * Plays the short button sound, then calls ToWindowSendInputDeviceChangePassword on the linked
 * password input object, which must be assigned.
 */
using UnityEngine;

public class ButtonDeviceChangePasswordSubmit : ButtonBase
{
    public DeviceChangePasswordInputMain deviceChangePasswordInputMain;

    protected override void exec()
    {
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
        
        deviceChangePasswordInputMain.ToWindowSendInputDeviceChangePassword();
    }
}
