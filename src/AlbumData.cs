/*
 * Loads album data: the collection rate of each season, then the card list of one season split
 * into pages of eight. initAlbum requests the rates. onCollectRates stores them and calls
 * changeSeason(1, gotoAlbum), so the album scene opens only after season 1's cards arrive.
 * changeSeason records the season and callback; onChangeSeason then replaces the card list, resets
 * to page 0 and runs that callback. The paging properties read seasonCardListData, so a
 * changeSeason must complete before they are used.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AlbumData : LoadDataBase<AlbumData>
{

    public int seasonNow { get; private set; }
    public int pageNow { get; private set; }
    public List<CollectionRateData> collectionRates { get; private set; }

    /// <summary>
    /// Returns the rate whose id matches seasonNow, or 0 if none matches. It throws if
    /// collectionRates has not been loaded yet.
    /// </summary>
    public int seasonNowCollectionRate
    {
        get
        {
            foreach (CollectionRateData data0 in collectionRates)
            {
                if (data0.id == seasonNow)
                {
                    return data0.rate;
                }
            }
            return 0;
        }
    }

    public int seasonNowNumPage
    {
        get
        {
            // Rounds up: 17 cards at 8 per page gives ceil(2.125) = 3 pages, and an empty season
            // gives 0.
            return (int)(Math.Ceiling(seasonCardListData.Count / (double)recordPerPage));
        }
    }

    public List<AlbumListCardData> seasonPageNowCardListData
    {
        get
        {
            int startIndex = pageNow * recordPerPage;
            // For page 2 of 17 cards, startIndex is 16 and count is min(8, 1) = 1. Page 2 of
            // exactly 16 cards returns an empty list. A page further past the end gives a negative
            // count, and GetRange throws.
            int count = Math.Min(recordPerPage, seasonCardListData.Count - startIndex);
            return seasonCardListData.GetRange(startIndex, count);
        }
    }

    /// <summary>
    /// For this season id, onChangeSeason drops uncollected cards, so only collected cards are
    /// listed and paged.
    /// </summary>
    public const int seasonExId = 9999;
    private const int recordPerPage = 8;

    private List<AlbumListCardData> seasonCardListData;
    VoidCallback callback;

    public void initAlbum()
    {
        NowLoading.setVisible(true, true);

        Hashtable query = new Hashtable() {
            { "uniqueID", SceneBase.UUID},
        };

        SceneBase.dbAccesser.loadStart("getCollectionRates", "Album", query, onCollectRates);
    }

    void onCollectRates(DBResult res)
    {
        List<CollectionRateData> collectionRates = new List<CollectionRateData>();

        DBResult result2 = res.getNestResult("result_b");
        List<object> resultRates = (List<object>)result2["RateList"];
        foreach (var rate0 in resultRates)
        {
            Dictionary<string, object> temp = (Dictionary<string, object>)rate0;
            int rate1 = int.Parse(temp["rate"].ToString());
            int id0 = int.Parse(temp["id"].ToString());

            Debug.Log("================ id = " + id0 + "  rate = " + rate1);
            collectionRates.Add(new CollectionRateData(id0, rate1));
        }


        this.collectionRates = collectionRates;

        changeSeason(1, gotoAlbum);

    }

    void gotoAlbum()
    {
        SceneBase.moveScene("album");
    }

    public void changeSeason(int seasonNow, VoidCallback callback)
    {
        // The overlay is hidden again as soon as onChangeSeason starts, before the cards are
        // parsed.
        NowLoading.setVisible(true, false);
        this.seasonNow = seasonNow;
        this.callback = callback;

        Hashtable query = new Hashtable() {
            { "uniqueID",SceneBase.UUID},
            { "seasonID", seasonNow},
        };

        SceneBase.dbAccesser.loadStart("getCollectionData", "Album", query, onChangeSeason);
    }

    void onChangeSeason(DBResult res)
    {
        NowLoading.setVisible(false, false);

        List<object> arrayData = (List<object>)res["result"];

        List<AlbumListCardData> seasonCardListData = new List<AlbumListCardData>();
        foreach (object data0 in arrayData)
        {
            AlbumListCardData card;
            Dictionary<string, object> temp = (Dictionary<string, object>)data0;
            int catId = Convert.ToInt32(temp["cat_id"]);
            // Enum.Parse accepts either a member name or a numeric string, and throws on anything
            // else.
            RarityConst rarity = (RarityConst)Enum.Parse(typeof(RarityConst), temp["cat_rarity"].ToString());
            ElementConst element = (ElementConst)Enum.Parse(typeof(ElementConst), temp["element"].ToString());
            int catAlbumId = Convert.ToInt32(temp["cat_album_id"]);
            bool collected = Convert.ToBoolean(temp["collected"]);

            if (seasonNow == seasonExId && !collected)
            {
                continue;
            }

            card = new AlbumListCardData(catId, rarity, element, catAlbumId, collected);
            seasonCardListData.Add(card);
        }

        this.seasonCardListData = seasonCardListData;
        this.pageNow = 0;
        // The callback is invoked without a null check, so every changeSeason call must supply
        // one.
        this.callback();
    }

    public void changePage(int pageNow)
    {
        // No range check is made here; the range rules in seasonPageNowCardListData apply when the
        // page is read.
        this.pageNow = pageNow;
    }

}


/// <summary>
/// Pairs a season id with its collection rate, as parsed from the "RateList" entries.
/// </summary>
public class CollectionRateData
{
    public int id;
    public int rate;

    public CollectionRateData(int id, int rate)
    {
        this.id = id;
        this.rate = rate;
    }
}
