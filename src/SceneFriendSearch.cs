/*
 * Runs the player-code search popup. popup shows the player's own code and clears the input.
 * applyFriend looks up the entered code on the server and opens that player's detail.
 */
using System;
using System.Collections;
using UnityEngine;

public class SceneFriendSearch : MonoBehaviour
{
    public UILabel labelMyPlayerCode;
    public UIInput input;
    public GameObject dialogPopup;
    public FriendMain main;

    public void popup(string myPlayerCode)
    {
        labelMyPlayerCode.text = myPlayerCode;
        gameObject.SetActive(true);
        input.value = string.Empty;
    }

    public void onClose()
    {
        gameObject.SetActive(false);
    }

    public void applyFriend()
    {
        // The typed code is normalized by Util.ChangeIdString before it is sent.
        string str = Util.ChangeIdString(input.value);

        NowLoading.setVisible(true);

        Hashtable param = new Hashtable()
        {
            {"uniqueID", SceneBase.UUID},
            {"playerCode", str},
        };
        SceneBase.dbAccesser.loadStart("getFriendDetailByPlayerCode", "Friend", param, delegate(DBResult res)
        {
            NowLoading.setVisible(false);
            DBResult dba = res.getNestResult("result");
            bool success = dba.getValue<bool>("success");
            string msg = dba.getValue<string>("msg");

            Debug.Log(dba);
            Debug.Log(success);
            Debug.Log(msg);

            // A player who is found opens as FRIEND_NOT and the popup closes; otherwise the server
            // message is shown and the popup stays open.
            if (success)
            {
                int friendID = dba.getValue<int>("friendID");
                main.toDetail(friendID, Friend.Type.FRIEND_NOT);
                onClose();
            }
            else
            {
                DialogPopup.popup(dialogPopup, msg);
            }
        });
    }

    private void afterApplyFriend()
    {
        input.label.text = string.Empty;
        onClose();
    }
}
