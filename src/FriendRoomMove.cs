using UnityEngine;
using System;

public class FriendRoomMove : MonoBehaviour {

    private FriendHomeMain homeMain;

    /// <summary>
    /// 部屋を動かす向き
    /// </summary>
    bool back = false;

    /// <summary>
    /// Awake.
    /// </summary>
    void Awake() {
        GameObject obj = GameObject.Find("Panel");

        transform.parent = obj.transform;
        homeMain = GameObject.Find("friendHomeMain").GetComponent<FriendHomeMain>();
    }
    public System.Action OnStart = () => { return; };
    public System.Action OnEnd = () => { return; };

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start() {

        OnStart();
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update() {
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    void OnDestroy() {
        OnEnd();
    }

    /// <summary>
    /// 部屋移動アイコンをタップしたら向きをかえる
    /// </summary>
    public void setBackFlg() {
        back = true;

    }

    /// <summary>
    /// Move。
    /// </summary>
    public void move() {
        int one = 1;
        if (back) {
            one = -1;
        }

        homeMain.roomMove(one);
    }

    public void animationEnd() {
        GameObject.Destroy(gameObject);
    }
}
