/*
 * Fetches ranking pages and ranking information from the server and keeps the parsed results on a
 * LoadDataBase singleton for screens to read. initRanking and initRankingInformation each show the
 * loading overlay, store the caller's callback in one shared field and send a request. Each
 * matching handler parses the "result" node, replaces its lists, hides the overlay and invokes the
 * stored callback. Because that field is shared, a second request started before the first returns
 * makes both responses call the later callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ranking データの取得、構築を行うためのクラス
/// </summary>
public class RankingData : LoadDataBase<RankingData>
{
    public enum RankingTargetType
    {
        /// <summary>
        /// Sent to the server as its int value under "rankingTarget", so NowRanking is 0 and
        /// OldRanking is 1.
        /// </summary>
        NowRanking = 0,
        OldRanking
    }

    public int rankingPageNo;

    public bool existOldRanking;

    /** 閲覧しているランキングで圏外か */
    public bool isOutOfRank;

    public int rankingId;

    public enum PagePositionType
    {
        PageNo = 0,
        MyData
    }

    public List<DB_RANKING_PERSONAL_DATA> rankingPersonalDataList = new List<DB_RANKING_PERSONAL_DATA>();

    /// <summary>
    /// These defaults of 20 and 5000 apply only until the first getRanking response overwrites them
    /// with ItemMax and DispMax.
    /// </summary>
    public int rankingItemMax = 20;

    public int rankingDispMax = 5000;

    // 圏外自分データ
    DB_RANKING_PERSONAL_DATA myRankingData;

    // ランキング開催時間データ
    public List<DB_RANKING_TIME_DATA> rankingTimeDataList = new List<DB_RANKING_TIME_DATA>();

    // ランキング報酬データ
    public List<DB_RANKING_REWARD_DATA> rankingRewardDataList = new List<DB_RANKING_REWARD_DATA>();

    /// <summary>
    /// Starts true and stays so until a ranking or ranking-information response sets it.
    /// </summary>
    public bool isRankingInSession = true;

    public bool existNowRanking = true;

    // コールバック
    VoidCallback callback = null;

    /// <summary>
    /// ランカー数
    /// </summary>
    /// <value>The count.</value>
    public int rankerCount
    {
        get { return rankingPersonalDataList.Count; }
    }

    /// <summary>
    /// 報酬数
    /// </summary>
    /// <value>The reward count.</value>
    public int rewardCount
    {
        get { return rankingRewardDataList.Count; }
    }

    /// <summary>
    /// 自分の順位
    /// </summary>
    /// <value>The my rank.</value>
    public int myRank
    {
        get {
            // Before any getRanking response, myRankingData is null and the rank reads as 0.
            if(myRankingData == null)
                return 0;
            return myRankingData.rank;
        }
    }

    /// <summary>
    /// ランキングデータ取得
    /// </summary>
    public void initRanking(RankingTargetType target = RankingTargetType.NowRanking, int pageNo = 0, PagePositionType type = PagePositionType.PageNo, VoidCallback callback = null)
    {
        NowLoading.setVisible(true);
        this.callback = callback;
        
        // Enums go out as ints, so asking for the player's own position sends positionType 1
        // instead of a page number.
        Hashtable param = new Hashtable() {
            { "uniqueID", SceneBase.UUID },
            { "pageNo", pageNo },
            { "positionType", (int)type },
            { "rankingTarget", (int)target }
        };
        
        SceneBase.dbAccesser.loadStart("getRanking", "Ranking", param, gotoRanking);
    }
    
    /// <summary>
    /// ランキング画面へ
    /// </summary>
    /// <param name="res">DB結果</param>
    private void gotoRanking(DBResult res)
    {
        Debug.Log("gotoRanking");
        DBResult result = res.getNestResult("result");
        // Each value is parsed from its ToString, so a number or numeric string both work; a
        // missing key or a non-numeric value throws.
        rankingPageNo    = int.Parse(result["PageNo"].ToString());
        rankingItemMax   = int.Parse(result["ItemMax"].ToString());
        rankingDispMax   = int.Parse(result["DispMax"].ToString());
        // bool.Parse accepts "True" or "false" in any letter case but throws on values such as
        // "1".
        isRankingInSession = bool.Parse(result["isRankingInSession"].ToString());
        existNowRanking  = bool.Parse(result["existNowRanking"].ToString());
        existOldRanking  = bool.Parse(result["existOldRanking"].ToString());
        isOutOfRank      = bool.Parse(result["isOutOfRank"].ToString());
        
        // The player's own entry is rebuilt on every page load, whether or not isOutOfRank is set.
        myRankingData = new DB_RANKING_PERSONAL_DATA(result["MyRankingData"]);
        
        List<object> rankingList = (List<object>)result["RankingList"];
        
        // プレイヤーランキングデータの保存
        rankingPersonalDataList.Clear();
        // The list was cleared just before, so it holds only the page from this response.
        foreach (object data in rankingList) {
            rankingPersonalDataList.Add(new DB_RANKING_PERSONAL_DATA(data));
        }
        
        NowLoading.setVisible(false);
        
        if (this.callback != null) {
            this.callback();
        }
    }
    

    /// <summary>
    /// ランキング情報(開催日時、報酬)データ取得
    /// </summary>
    public void initRankingInformation(RankingTargetType target = RankingTargetType.NowRanking, VoidCallback callback = null)
    {
        NowLoading.setVisible(true);
        this.callback = callback;
        
        Hashtable param = new Hashtable() {
            { "uniqueID", SceneBase.UUID },
            { "rankingTarget", (int)target }
        };
        
        SceneBase.dbAccesser.loadStart("getRewardInfo", "Ranking", param, gotoRankingInformation);
    }
    
    /// <summary>
    /// ランキング情報(開催日時、報酬)画面へ
    /// </summary>
    /// <param name="res">DB結果</param>
    private void gotoRankingInformation(DBResult res)
    {
        Debug.Log("gotoRankingInformation");
        DBResult result = res.getNestResult("result");
        // rankingId is set only by the ranking-information response, never by getRanking.
        rankingId = int.Parse(result["RankingId"].ToString());
        isRankingInSession = bool.Parse(result["isRankingInSession"].ToString());
        existNowRanking  = bool.Parse(result["existNowRanking"].ToString());
        existOldRanking = bool.Parse(result["existOldRanking"].ToString());
        
        List<object>    rankingTimeDataResult     = (List<object>)result["RankingTimeList"];
        List<object>    rankingRewardDataResult   = (List<object>)result["RankingRewardList"];
        
        // ランキング開催時間データの保存
        rankingTimeDataList.Clear();
        foreach (object data in rankingTimeDataResult) {
            rankingTimeDataList.Add(new DB_RANKING_TIME_DATA(data));
        }
        
        // ランキング報酬データの保存
        rankingRewardDataList.Clear();
        foreach (object data in rankingRewardDataResult) {
            rankingRewardDataList.Add(new DB_RANKING_REWARD_DATA(data));
        }
        
        // sort
        rankingRewardDataList.Sort((DB_RANKING_REWARD_DATA x, DB_RANKING_REWARD_DATA y) => {
            // Ascending by lower_rank, so a tier with lower_rank 10 comes before one with 100
            // because 10 minus 100 is negative.
            return sortOrder(x.lower_rank, y.lower_rank, true);
        });
        
        NowLoading.setVisible(false);
        
        if (this.callback != null) {
            this.callback();
        }
    }
    
    /// <summary>
    /// ソート条件を作成する
    /// </summary>
    /// <returns>The order.</returns>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    /// <param name="flag">If set to <c>true</c> flag.</param>
    static int sortOrder(int x, int y, bool asc = true)
    {
        if (asc) {
            return x - y;
        } else {
            return y - x;
        }
    }

    // Index指定のランカー取得
    public DB_RANKING_PERSONAL_DATA getPersonlDataByIndex(int index)
    {
        // Out-of-range indexes, including any index on an empty list, return null rather than
        // throwing.
        if (index >= rankerCount || index < 0)
            return null;
        return rankingPersonalDataList[index];
    }

    // Index指定の報酬取得
    public DB_RANKING_REWARD_DATA getRewardDataByIndex(int index)
    {
        if (index >= rewardCount || index < 0)
            return null;
        return rankingRewardDataList[index];
    }

    /// <summary>
    /// ランキング報酬の代表画像IDを取得する
    /// </summary>
    /// <returns>The main reward card identifier.</returns>
    public int getMainRewardCatId()
    {
        // The first time entry with a positive main_cat_id wins; an empty list or all zero ids
        // give 0.
        int	mainRewardCatId = 0;

        foreach (DB_RANKING_TIME_DATA rankingTime in this.rankingTimeDataList) {
            if (rankingTime.main_cat_id > 0) {
                mainRewardCatId = rankingTime.main_cat_id;
                break;
            }
        }
        
        return	mainRewardCatId;
    }

}
