/*
 * Shows a scrolling list of event point rewards. Open spawns one hidden item per reward under the
 * scroll window, configures the window's scrolling and clip region, and fires OnOpen. Update later
 * moves the scroll window back under this object whenever it finds it parented elsewhere, then
 * reveals and stacks the items. Close fires OnClose and destroys both the scroll window and this
 * object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RewardWindow : MonoBehaviour
{
    /// <summary>
    /// Defaults to an empty action so that Open and Close can invoke it without a null check.
    /// </summary>
    public System.Action OnOpen = () =>
    { };

    public System.Action OnClose = () =>
    { };

    public GameObject rewardWindowItemPrefab;
    public ScrollGameObjectWindow scrollGameObjectWindow;

    private List<GameObject> eventPointRewardObjectList = null;

    // Use this for initialization
    void Awake()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // eventPointRewardObjectList is null until Open runs, so this branch depends on Open
        // having been called first. Local position and scale are saved and reassigned because
        // changing the parent keeps the world transform, which would otherwise alter both.
        if (this.scrollGameObjectWindow.transform.parent != this.gameObject.transform)
        {
            Vector3 localPosition = (this.scrollGameObjectWindow).transform.localPosition;
            Vector3 localScale = (this.scrollGameObjectWindow).transform.localScale;

            this.scrollGameObjectWindow.transform.parent = this.gameObject.transform;
            this.scrollGameObjectWindow.transform.localPosition = localPosition;
            this.scrollGameObjectWindow.transform.localScale = localScale;

            for (int i = 0; i < this.eventPointRewardObjectList.Count; i++)
            {
                this.eventPointRewardObjectList[i].SetActive(true);
                // Items stack downward, 250 apart, starting at y = 325: index 0 sits at 325, index
                // 1 at 75 and index 2 at -175.
                this.eventPointRewardObjectList[i].transform.localPosition = new Vector3(0, 325 - 250 * i, 0);
            }
        }
    }

    public void Open(storyMain.USER_EVENT_POINT userEventPoint, List<storyMain.EVENT_POINT_REWARD> eventPointRewardList)
    {
        this.eventPointRewardObjectList = new List<GameObject>();
        foreach (storyMain.EVENT_POINT_REWARD eventPointReward in eventPointRewardList)
        {
            GameObject go = Instantiate(this.rewardWindowItemPrefab) as GameObject;
            go.GetComponent<RewardWindowItem>().Init(userEventPoint, eventPointReward);
            go.transform.parent = this.scrollGameObjectWindow.gameObject.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = this.rewardWindowItemPrefab.transform.localScale;
            // Stays inactive until Update has re-parented the scroll window and placed this item.
            go.SetActive(false);
            this.eventPointRewardObjectList.Add(go);
        }


        this.scrollGameObjectWindow.InitWindow(ScrollGameObjectWindow.SCROLL.VERTICAL,
                                                                        new Vector2(-475.0f, 450.0f),
                                                                        950.0f,
                                                                        this.eventPointRewardObjectList.ToArray(),
                                                                        false);

        this.scrollGameObjectWindow.TOUCH_ENABLE = true;
        this.scrollGameObjectWindow.PANEL.baseClipRegion = new Vector4(0, -25, 1000, 950);
        this.scrollGameObjectWindow.PANEL.clipSoftness = new Vector2(0, 20);
        this.scrollGameObjectWindow.GetComponent<UIScrollView>().ResetPosition();

        this.OnOpen();
    }

    public void Close()
    {
        this.OnClose();
        Destroy(this.scrollGameObjectWindow.gameObject);
        Destroy(this.gameObject);
    }
}
