/*
 * The cat album scene: the season's collection rate, a page of its cards with the pager, and the
 * detail of a collected card (SceneCardDetail, whose info plays the cat's voice).
 */
using UnityEngine;
using System.Collections.Generic;

public class AlbumMain : SceneBase
{
    public UILabel collectionRate;
    public Pager pager;
    public SceneCardDetail sceneCardDetail;
    // a page's card slots, each a button with its label
    public UIButton[] cards;

    private AlbumData data { get { return LoadDataBase<AlbumData>.Instance; } }

    void Start()
    {
        sceneCardDetail.gameObject.SetActive(false);
        updateView();
    }

    public void updateView()
    {
        List<AlbumListCardData> page = data.seasonPageNowCardListData;
        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].gameObject.SetActive(i < page.Count);
            if (i >= page.Count)
            {
                continue;
            }
            AlbumListCardData card = page[i];
            cards[i].GetComponentInChildren<UILabel>().text = "No." + card.catAlbumId + (card.collected ? "" : " ？");
            cards[i].onClick.Clear();
            cards[i].onClick.Add(new EventDelegate(() => showDetail(card)));
        }
        collectionRate.text = data.seasonNowCollectionRate + "%";
        pager.setNumPage(data.seasonNowNumPage);
        pager.setNowPage(data.pageNow);
    }

    // Cards not collected yet have no detail.
    void showDetail(AlbumListCardData card)
    {
        if (card.collected)
        {
            sceneCardDetail.remoteLoadAndShow(card.catId);
        }
    }

    public void closeDetail()
    {
        sceneCardDetail.gameObject.SetActive(false);
    }

    public void prevPage()
    {
        if (data.pageNow > 0)
        {
            data.changePage(data.pageNow - 1);
            updateView();
        }
    }

    public void nextPage()
    {
        if (data.pageNow < data.seasonNowNumPage - 1)
        {
            data.changePage(data.pageNow + 1);
            updateView();
        }
    }

    // The seasons in the order of their collection rates, round.
    public void nextSeason()
    {
        int i = data.collectionRates.FindIndex(r => r.id == data.seasonNow);
        data.changeSeason(data.collectionRates[(i + 1) % data.collectionRates.Count].id, updateView);
    }
}
