/*
 * Lets the player set the password a later device change will ask for, and shows their player
 * code. Awake requests the code through "getPlayerCode", and ToWindowSendInputDeviceChangePassword
 * checks both password fields before posting the password with SceneBase.UUID. Every validation or
 * server failure goes through ErrorMessage, which clears both fields and holds isDialog until its
 * dialog is confirmed. Success shows an OK dialog whose confirm destroys the window.
 */
using UnityEngine;

using System.Collections;
using System;

public class DeviceChangePasswordInputMain : MonoBehaviour {

    public GameObject confirmPopupPrefab;
    string userId = string.Empty;
    public UILabel deviceChangeId;
    public UIInput deviceChangePassword;
    public UIInput deviceChangeConfirmPassword;
    bool isDialog;

    /// <summary>
    /// Stays empty until the "getPlayerCode" response arrives.
    /// </summary>
    public string UserId
    {
        get { return userId; }
    }

    void Awake()
    {
        transform.parent = GameObject.Find("Panel").transform;
        deviceChangeId.text = string.Empty;
        deviceChangePassword.defaultText = string.Empty;
        deviceChangeConfirmPassword.defaultText = string.Empty;
        // Called from Awake, so the code request starts as soon as the window is created.
        LoadUserId();
    }

    public void Exit()
    {
        Destroy(gameObject);
    }

    void LoadUserId()
    {
        NowLoading.setVisible(true);
		Hashtable table = new Hashtable();
		table.Add("uniqueID",SceneBase.UUID);
		SceneBase.dbAccesser.loadStart("getPlayerCode", "DeviceChange", table, (DBResult res) =>
		{
			var result = res.getNestResult("result");
            userId = result.getValue<string>("user_id", null);
            // Dots are shown as spaces, e.g. "123.456" is displayed as "123 456", the same
            // conversion FriendMain.toSearch uses.
            userId = userId.Replace(".", " ");
            deviceChangeId.text = userId;

            NowLoading.setVisible(false);
        });

    }

    public void ToWindowSendInputDeviceChangePassword()
    {
        if (!isDialog)
        {
            var password = deviceChangePassword.value;
            var confirmPassword = deviceChangeConfirmPassword.value;

            // The checks run in order, mismatch first. So "abc" against "abd" reports a mismatch,
            // not the short-length error.
            if (!string.Equals(password, confirmPassword))
            {
                ErrorMessage("パスワードが一致しないにゃ！");
            }
            else if (password.Length < 7)
            {
                ErrorMessage("パスワードの文字数が\nたりないにゃ！");
            }
            else
            {
                // isDialog is not set on this path, so it stays false while the request is in
                // flight.
                SendInputDeviceChangePassword(password, success =>
                {
                    if (success)
                    {
                        DialogPopup.popup(confirmPopupPrefab, "パスワードの設定が完了したにゃ！", string.Empty, Exit, null, DialogPopup.Type.OK);
                    }
                    else
                    {
                        ErrorMessage("引き継ぎパスワードの\n設定に失敗したにゃ！");
                    }
                });
            }
        }
    }

    /// <summary>
    /// Shows an OK dialog whose confirm clears isDialog. It also empties both fields and their
    /// placeholders so the player re-enters both passwords.
    /// </summary>
    void ErrorMessage(string message)
    {
        DialogPopup.popup(confirmPopupPrefab, message, string.Empty, () => { isDialog = false; }, null, DialogPopup.Type.OK);
        deviceChangePassword.defaultText = string.Empty;
        deviceChangeConfirmPassword.defaultText = string.Empty;
        deviceChangePassword.value = string.Empty;
        deviceChangeConfirmPassword.value = string.Empty;

        // Set after the popup exists so further submit taps are ignored until the dialog is
        // confirmed.
        isDialog = true;
    }

    void SendInputDeviceChangePassword(string password, Action<bool> callback)
    {
        // Hidden again in the response handler.
        NowLoading.setVisible(true);
        var table = new Hashtable
        {
            {"uniqueID", SceneBase.UUID},
			{"passward", password}
        };

        SceneBase.dbAccesser.loadStart("sendDeviceChangePassward", "DeviceChange", table, res =>
        {
            var result = res.getNestResult("result");
            // A missing "success" key is treated as failure and leads to the error dialog.
            var success = result.getValue<bool>("success", false);
            NowLoading.setVisible(false);
            callback.Invoke(success);
        });
    }

}
