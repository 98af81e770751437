/*
 * Drives the paged collection screen. Each view update refills the grid from the current page of
 * the shared box data, then syncs the pager's page count and current page.
 */
using UnityEngine;

public class AccessoryBoxMain : SceneBase
{
    public GameObject sceneCardList;

    public AccessoryBoxWindow m_AccessoryBoxWindow;

    public GameObject m_AccessoryBoxItenInfoPrefab;


    public Pager pager;

    private AccessoryBoxData data { get { return LoadDataBase<AccessoryBoxData>.Instance; } }

    public void updateView()
    {
        if (m_AccessoryBoxWindow != null)
        {
            m_AccessoryBoxWindow.setupPageItems();
        }

        pager.setNumPage(data.pageNum);
        pager.setNowPage(data.pageNow);
    }


    protected override void Awake()
    {
        base.Awake();
    }

    void Start()
    {
        updateView();
    }

    public void prevPage()
    {
        // The page stays within 0 to pageNum - 1 and does not change while an asset bundle load
        // holds the lock. For example, with pageNum 3 and pageNow 2, nextPage does nothing.
        if (data.pageNow > 0 && !LoadAssetBundle.lockFlg)
        {
            data.changePage(data.pageNow - 1);
            updateView();
        }
    }

    public void nextPage()
    {
        if (data.pageNow < data.pageNum - 1 && !LoadAssetBundle.lockFlg)
        {
            data.changePage(data.pageNow + 1);
            updateView();
        }
    }

}
