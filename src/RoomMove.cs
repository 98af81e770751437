/*
 * A room transition object placed under "Panel" that asks HomeMain to move one room forward or
 * back and destroys itself in animationEnd. OnStart fires in Start and OnEnd when the object is
 * destroyed.
 */
using UnityEngine;
using System;

public class RoomMove : MonoBehaviour {
  HomeMain homeMain;

  private bool back;

  #region Callback repeater
  public Action OnStart = delegate { };
  public Action OnEnd = delegate { };
  #endregion

  void Awake () {
    GameObject homePanel = GameObject.Find ("Panel");
    // Reparented in Awake, before Start fires OnStart.
    transform.parent = homePanel.transform;

    homeMain = GameObject.Find ("homeMain").GetComponent<HomeMain> ();
  }

  // Use this for initialization
  void Start () {
    OnStart ();
  }

  // Update is called once per frame
  void Update () {

  }

  private void OnDestroy () {
    OnEnd ();
  }

  //戻りフラグを設定
  public void setBackFlg () {
    back = true;
  }

  public void move () {

    // Moves +1 by default; setBackFlg must be called before move to get -1.
    int no = 1;
    if (back) {
      no = -1;
    }

    homeMain.roomMove (no);
  }

  public void animationEnd () {
    Destroy (gameObject);
  }
}
