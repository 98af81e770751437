/*
 * Detail view for a friend, built on the card detail prefab. setData waits for
 * EvolutionData.GetStatusData, then fills the card and shows the buttons for the relationship and
 * the friend's name and level. apply, delete, acceptApply and rejectApply share one flow: disable
 * the card, ask yes/no, post to a "Friend" call with SceneBase.UUID and friendID, and report the
 * result. Success returns to a reloaded list through main.toListReloadData, while cancel or
 * failure re-enables the card. Successful apply, accept and reject also send a log event.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class SceneFriendDetail : MonoBehaviour
{
    public CardDetailPrefab cardDetail;
    public ActiveManager activeManager;
    public FriendMain main;
    public GameObject dialogPopup;

	/* 進化強化ボタン非表示対応 */
	public GameObject m_buttonSinkaKyouka;
	/* 進化強化ボタン非表示対応 */
	
    public UILabel labelFriendLv;

    public UILabel labelFriendName;

    /// <summary>
    /// Set in setData's callback. The actions send this value, so they rely on that callback having
    /// run.
    /// </summary>
    int friendID;

    /// <summary>
    /// フレンドの詳細画面の初期化(カードと表記が違うだけなので、カードと同じように処理)
    /// </summary>
    /// <param name="cData"></param>
    /// <param name="fData"></param>
    /// <param name="friendType"></param>
    public void setData(CardDetailData cData, FriendPrefabData fData, Friend.Type friendType)
    {
        // Everything is filled inside the callback, so the view keeps earlier content until status
        // data is ready.
        LoadDataBase<EvolutionData>.Instance.GetStatusData(() =>
        {
            cardDetail.setData(cData);
            cardDetail.isEnabled = true;
            
            int index = 0;
            // 誰かからフレンドに申請	
            if (friendType == Friend.Type.OTHER_REQUEST_I)          { index = 0; }
            // フレンドの場合
            else if (friendType == Friend.Type.FRIEND_NOW)          { index = 1; }
            // フレンドじゃない人達の場合
            else if (friendType == Friend.Type.FRIEND_NOT)          { index = 2; }
            else                                                    { throw new System.Exception("logic error."); }
            
            // Same mapping as Friend.setData, type minus one: OTHER_REQUEST_I picks targets[0] and
            // FRIEND_NOT picks targets[2]. Any other value throws before any label changes.
            activeManager.setUnique(activeManager.targets[index], true);
            friendID = fData.friendID;
            labelFriendLv.text = fData.friendLv.ToString();
            labelFriendName.text = fData.friendName.ToString();
            
			/* 進化強化ボタン非表示対応 */
			m_buttonSinkaKyouka.SetActive(false);
			/* 進化強化ボタン非表示対応 */
        });
    }
    /// <summary>
    /// フレンド申請
    /// </summary>
    public void apply()
    {
        // Card input is off while the confirm dialog is up. The "no" callback and every failure
        // dialog turn it back on. On success the view is replaced by the reloaded list.
        cardDetail.isEnabled = false;
        // The yes callback is passed before the no callback, and IIE_HAI shows the two-button
        // layout.
        DialogPopup.popup(dialogPopup, "フレンドを申請するにゃ？", null, () =>
        {
            NowLoading.setVisible(true);
            var table = new Hashtable()
            {
                {"uniqueID", SceneBase.UUID},
                {"friendID", friendID}
            };

            SceneBase.dbAccesser.loadStart("applyFriend", "Friend", table, res =>
            {
                NowLoading.setVisible(false);

                var result = res.getNestResult("result");
                // A missing "success" key counts as failure. The "msg" text is shown only on
                // failure.
                var success = result.getValue<bool>("success", false);
                var message = result.getValue<string>("msg", null);
                if (success)
                {
                    // The log is sent only after the server reports success, before the result
                    // dialog opens.
                    sendLogForApply(friendID);
                    DialogPopup.popup(dialogPopup, "フレンドを申請したにゃ！", null, main.toListReloadData, null, DialogPopup.Type.OK);
                }
                else
                {
                    // Shows the server's message, and confirming it makes the card usable again.
                    DialogPopup.popup(dialogPopup, message, null, () => { cardDetail.isEnabled = true; }, null, DialogPopup.Type.OK);
                }
            });
        }, () => { cardDetail.isEnabled = true; }, DialogPopup.Type.IIE_HAI);
    }

    /// <summary>
    /// 解除
    /// </summary>
    public void delete()
    {
        // Same flow as apply, but a successful removal sends no log.
        cardDetail.isEnabled = false;

        DialogPopup.popup(dialogPopup, "フレンドを解除するにゃ？", null, () =>
        {
            NowLoading.setVisible(true);
            var table = new Hashtable()
            {
                {"uniqueID", SceneBase.UUID},
                {"friendID", friendID}
            };
            SceneBase.dbAccesser.loadStart("deleteFriend", "Friend", table, res =>
            {
                NowLoading.setVisible(false);

                var result = res.getNestResult("result");
                var success = result.getValue<bool>("success", false);
                var message = result.getValue<string>("msg", null);
                if (success)
                {
                    DialogPopup.popup(dialogPopup, "フレンドを解除したにゃ！", null, main.toListReloadData, null, DialogPopup.Type.OK);
                }
                else
                {
                    DialogPopup.popup(dialogPopup, message, null, () => { cardDetail.isEnabled = true; }, null, DialogPopup.Type.OK);
                }
            });
        }, () => { cardDetail.isEnabled = true; }, DialogPopup.Type.IIE_HAI);
    }

    /// <summary>
    /// 承諾
    /// </summary>
    public void acceptApply()
    {
        // Same flow as apply. Success logs the response as accepted.
        cardDetail.isEnabled = false;

        DialogPopup.popup(dialogPopup, "フレンド申請を許可するにゃ？", null, () =>
        {
            NowLoading.setVisible(true);
            var table = new Hashtable()
            {
                {"uniqueID", SceneBase.UUID},
                {"friendID", friendID}
            };
            SceneBase.dbAccesser.loadStart("acceptFriendApply", "Friend", table, res =>
            {
                NowLoading.setVisible(false);

                var result = res.getNestResult("result");
                var success = result.getValue<bool>("success", false);
                var message = result.getValue<string>("msg", null);
                if (success)
                {
                    // true marks the request as accepted, which sendLogForResponse records as
                    // status 0.
                    sendLogForResponse(friendID, true);
                    DialogPopup.popup(dialogPopup, "フレンドになったにゃ！", null, main.toListReloadData, null, DialogPopup.Type.OK);
                }
                else
                {
                    DialogPopup.popup(dialogPopup, message, null, () => { cardDetail.isEnabled = true; }, null, DialogPopup.Type.OK);
                }
            });
        }, () => { cardDetail.isEnabled = true; }, DialogPopup.Type.IIE_HAI);
    }

    /// <summary>
    /// 拒否
    /// </summary>
    public void rejectApply()
    {
        // Same flow as apply. Success logs the response as rejected.
        cardDetail.isEnabled = false;

        DialogPopup.popup(dialogPopup, "フレンド申請を拒否するにゃ？", null, () =>
        {
            NowLoading.setVisible(true);
            var table = new Hashtable()
            {
                {"uniqueID", SceneBase.UUID},
                {"friendID", friendID}
            };
            SceneBase.dbAccesser.loadStart("denyFriendApply", "Friend", table, res =>
            {
                NowLoading.setVisible(false);

                var result = res.getNestResult("result");
                var success = result.getValue<bool>("success", false);
                var message = result.getValue<string>("msg", null);
                if (success)
                {
                    sendLogForResponse(friendID, false);
                    DialogPopup.popup(dialogPopup, "拒否したのにゃ！", null, main.toListReloadData, null, DialogPopup.Type.OK);
                }
                else
                {
                    DialogPopup.popup(dialogPopup, message, null, () => { cardDetail.isEnabled = true; }, null, DialogPopup.Type.OK);
                }
            });
        }, () => { cardDetail.isEnabled = true; }, DialogPopup.Type.IIE_HAI);
    }

    /// <summary>
    /// フレンド申請送信時のログ送信処理
    /// </summary>
    /// <param name="friendId"> 申請先ID </param>
    private void sendLogForApply(int friendId)
    {
        var requestData = new Dictionary<string, object>();
        // Uses the player's own SceneBase.userID, not the UUID the server calls send.
        requestData[ "uid" ] = SceneBase.userID;
        requestData[ "friend_uid" ] = friendId;
        
        var success = new OnSuccess(() => {
            Debug.Log( "SendLogData:Success" );
        });
        
        var error = new OnError((errorCode, errorMsg) => {
            Debug.Log( "SendLogData:Error_ErrorCode:" + errorCode + "_ErrorMsg:" + errorMsg );
        });
        
        // The success and error handlers only write to Debug.Log, so the outcome never changes the
        // UI.
        AppTreasureData.SendLogData("friend_request", requestData, success, error);
    }
    
    /// <summary>
    /// フレンド申請応答時のログ送信処理
    /// </summary>
    /// <param name="friendId"> 相手ID </param>
    /// <param name="enable"> 応答結果(true:許可, false:拒否) </param>
    private void sendLogForResponse(int friendId, bool enable)
    {
        var requestData = new Dictionary<string, object>();
        requestData[ "uid" ] = SceneBase.userID;
        requestData[ "friend_uid" ] = friendId;
        // Inverts the flag: accept is sent as 0 and reject as 1.
        requestData[ "status" ] = enable ? 0 : 1;
        
        var success = new OnSuccess(() => {
            Debug.Log( "SendLogData:Success" );
        });
        
        var error = new OnError((errorCode, errorMsg) => {
            Debug.Log( "SendLogData:Error_ErrorCode:" + errorCode + "_ErrorMsg:" + errorMsg );
        });
        
        AppTreasureData.SendLogData("friend_response", requestData, success, error);
    }
}
