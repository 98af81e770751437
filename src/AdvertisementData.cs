/*
 * Holds the user's ad-viewing records and requests ad rewards. RequestReward shows the overlay and
 * sends "receiveReward" with the ad ID. Its callback hides the overlay and hands the response to
 * ReceiveRewardResult. That method reads success and message, replaces the ad records and the
 * shared UserData, and then reports back to the caller.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

public class AdvertisementData : LoadDataBase<AdvertisementData>
{
    // ユーザーの広告視聴情報リストプロパティ
    public List<AdsData> userAdvertisementDataList { get; private set; }

    /// <summary>
    /// 広告視聴情報の更新
    /// </summary>
    /// <param name="resultDataArray">通信で取得した広告視聴情報配列</param>
    public void UpdateAdvertisementData(object resultDataArray)
    {
        // The whole list is replaced, not merged, with one AdsData per element. The cast throws if
        // the value is not a List<object>.
        userAdvertisementDataList = ((List<object>)resultDataArray).Select(i => new AdsData(i)).ToList();
    }

    /// <summary>
    /// 広告視聴報酬を受取るリクエスト
    /// </summary>
    /// <param name="adsId">報酬を受け取る広告ID</param>
    /// <param name="resultCallBack">結果を投げる関数</param>
    public void RequestReward(int adsId,  System.Action<bool,string> resultCallBack)
    {
        NowLoading.setVisible(true, false);

        Hashtable query = new Hashtable() {
            {"uniqueID", SceneBase.UUID},
            {"ads_id", adsId},
        };

        SceneBase.dbAccesser.loadStart("receiveReward", "Advertisement", query,
                                       (DBResult result) =>
                                       {
                                           NowLoading.setVisible(false, false);
                                           ReceiveRewardResult(result, resultCallBack);
                                       });

    }

    /// <summary>
    /// 広告報酬の受諾結果
    /// </summary>
    private void ReceiveRewardResult(DBResult res, System.Action<bool,string> resultCallBack)
    {

        DBResult result = res.getNestResult("result");

        // A success value of 0 means success; any other number is a failure.
        bool success = int.Parse(result["success"].ToString()) == 0;
        // Literal backslash-n pairs in the message are turned into real line breaks.
        string resultMessage = result["message"].ToString().Replace("\\n", "\n");


        UpdateAdvertisementData(result["UserAdvertisementData"]);


        LoadDataBase<UserData>.Instance.userData = result.getNestResult("UserData");

        //結果をビューに返す
        if (resultCallBack != null)
            resultCallBack(success, resultMessage);
    }
}
