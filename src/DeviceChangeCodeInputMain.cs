/*
 * Takes a player code and password from two inputs and sends them with SceneBase.UUID to the
 * server's "DeviceChange" section, so the account can move to this device.
 * ToWindowSendInputDeviceChangePassword reads the fields and calls RequestDeviceChange, whose
 * callback reports success and the server's message. On success the dialog's confirm runs
 * TutorialAllClear, which closes the window. On failure the password is cleared. isDialog blocks
 * new submissions once a result dialog is up.
 */
using UnityEngine;

using System.Collections;
using System;

public class DeviceChangeCodeInputMain : MonoBehaviour {

    public GameObject confirmPopupPrefab;
    public UIInput deviceChangeId;
    public UIInput deviceChangePassword;
    bool isDialog;

    void Start()
    {
        // Reparents the window under the object named "Panel" so it is drawn inside that UI
        // hierarchy.
        transform.parent = GameObject.Find("Panel").transform;
        deviceChangeId.defaultText = string.Empty;
        deviceChangePassword.defaultText = string.Empty;
    }

    public void Exit()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Runs as the success dialog's confirm callback. It stores 1 for every TutorialState value and
    /// for the opening battle, so the moved account skips them all, then closes this window.
    /// </summary>
    void TutorialAllClear()
    {
        foreach (TutorialState state in Enum.GetValues(typeof(TutorialState)))
        {
            PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(state), 1);
        }

        PlayerPrefs.SetInt(Tutorial.getOpeningBattlePlayerPrefs(), 1);

        // Writes the flags out now rather than leaving them in memory until the app quits.
        PlayerPrefs.Save();
        
        Exit();
    }

    public void ToWindowSendInputDeviceChangePassword()
    {
        if (!isDialog)
        {
            var id = deviceChangeId.value;
            var password = deviceChangePassword.value;
            
            RequestDeviceChange(id, password, (bool success, string message) =>
           {
               if (success)
               {
                   // Reset before the dialog opens, so the count is already 0 whatever the player
                   // does next.
                   LoadDataBase<BattleData>.Instance.battleStartCnt = 0; // 初めてから戦わせる。
                   DialogPopup.popup(confirmPopupPrefab, message, string.Empty, TutorialAllClear);
               }
               else
               {
                   // Only the failure dialog clears isDialog, which lets the player retry. On
                   // success the window is destroyed instead.
                   DialogPopup.popup(confirmPopupPrefab, message, string.Empty, () => { isDialog = false; });
                   deviceChangePassword.defaultText = string.Empty;
                   deviceChangePassword.value = string.Empty;
               }

               // Runs after either popup is created, so taps are ignored until the failure dialog
               // is confirmed.
               isDialog = true;
           });
        }
    }

    void RequestDeviceChange(string id, string password, Action<Boolean, string> callback)
    {
        // The typed code goes through Util.ChangeIdString before sending, while the password is
        // sent exactly as typed.
        var uid = Util.ChangeIdString(id);
        var table = new Hashtable
        {
            {"uniqueID", SceneBase.UUID},
            {"playerCode", uid},
            {"passward", password}
        };
        SceneBase.dbAccesser.loadStart("sendDeviceChangeAttestation", "DeviceChange", table, res =>
        {
            var result = res.getNestResult("result");
            // A missing "success" key counts as failure, and a missing "message" yields null.
            var success = result.getValue<Boolean>("success", false);
            var message = result.getValue<string>("message", null);

            // Hides the loading indicator before the callback shows its dialog.
            NowLoading.setVisible(false);
            
            callback.Invoke(success, message);
        }, false);
    }
}
