/*
 * Lists raid rewards in a vertical scroll window. Open creates one inactive row per reward under
 * the scroll window, sets up scrolling and clipping, then fires OnOpen. Once the scroll window is
 * no longer a child of this object and rows exist, Update reparents it here, keeping its local
 * position and scale, and activates and stacks the rows.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class RaidRewardWindow : MonoBehaviour {

  public ScrollGameObjectWindow scrollGameObjectWindow;
  public GameObject raidRewardItemPrefab;
  private List<GameObject> raidRewardItemList = new List<GameObject>();


  #region Callback repeater
  public Action OnOpen = delegate { };
  public Action OnClose = delegate { };
  #endregion

  void Update () {
    // After the reparent the first condition is false, so this block runs again only if the scroll
    // window is moved out once more.
    if (scrollGameObjectWindow.transform.parent != this.gameObject.transform && raidRewardItemList.Count > 0) {
      var pos = scrollGameObjectWindow.transform.localPosition;
      var scale = scrollGameObjectWindow.transform.localScale;
      scrollGameObjectWindow.transform.parent = this.gameObject.transform;
      scrollGameObjectWindow.transform.localPosition = pos;
      scrollGameObjectWindow.transform.localScale = scale;

      for (int i = 0; i < raidRewardItemList.Count; i++) {
        raidRewardItemList[i].SetActive(true);
        // Rows are 250 units apart from y 325: row 0 at 325, row 1 at 75, row 2 at -175.
        raidRewardItemList[i].transform.localPosition = new Vector3(0, 325-250*i,0);
      }
    }
  }

  public void Open () {
    raidRewardItemList = new List<GameObject>();
    foreach (var raidReward in LoadDataBase<HomeData>.Instance.raidData.raidRewardDataList) {
      var raidRewardObject = Instantiate(raidRewardItemPrefab) as GameObject;
      raidRewardObject.transform.parent = scrollGameObjectWindow.gameObject.transform;
      raidRewardObject.transform.localPosition = Vector3.zero;
      raidRewardObject.transform.localScale = scrollGameObjectWindow.transform.localScale;
      var raidRewardWindowItem = raidRewardObject.GetComponent<RaidRewardWindowItem>();
      raidRewardWindowItem.Init(raidReward);
      // Rows stay inactive until Update has positioned them.
      raidRewardObject.SetActive(false);
      raidRewardItemList.Add(raidRewardObject);
    }

    scrollGameObjectWindow.InitWindow (ScrollGameObjectWindow.SCROLL.VERTICAL, new Vector2 (0f, 0f), 950f,raidRewardItemList.ToArray(), false);
    scrollGameObjectWindow.TOUCH_ENABLE = true;
    // Clips to a 1000 by 950 area centred at y -25, with a 20 unit soft vertical edge.
    scrollGameObjectWindow.PANEL.baseClipRegion = new Vector4 (0, -25, 1000, 950);
    scrollGameObjectWindow.PANEL.clipSoftness = new Vector2 (0, 20);
    scrollGameObjectWindow.GetComponent<UIScrollView>().ResetPosition();

    OnOpen ();
  }

  public void Close () {
    OnClose ();
    Destroy (gameObject);
  }

}
