using UnityEngine;

/// <summary>
/// フレンド部屋ナンバー
/// </summary>
public class FriendRoomNo : MonoBehaviour {

    private FriendHomeMain homeMain;

    /// <summary>
    /// 番号のポイント
    /// </summary>
    Transform noPoint;

    /// <summary>
    /// The lock room number3.
    /// </summary>
    GameObject lockRoomNumber3;
	
	/// <summary>
	/// The lock room number4.
	/// </summary>
	GameObject lockRoomNumber4;

    /// <summary>
    /// Awake.
    /// </summary>
    void Awake() {
        noPoint = transform.FindChild("roomNoPoint");
        homeMain = GameObject.Find("friendHomeMain").GetComponent<FriendHomeMain>();

        lockRoomNumber3 = transform.FindChild("roomNoLock_1").gameObject;
		lockRoomNumber4 = transform.FindChild("roomNoLock_2").gameObject;
		
        // 部屋数にあわせて表示
        if (homeMain.playerSts.roomMaxNum == 2) {
			lockRoomNumber3.SetActive(true);
			lockRoomNumber4.SetActive(true);
        }
        else if(homeMain.playerSts.roomMaxNum == 3){
			lockRoomNumber3.SetActive(false);
			lockRoomNumber4.SetActive(true);
        }
		else {
			lockRoomNumber3.SetActive(false);
			lockRoomNumber4.SetActive(false);
		}
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start() {
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update() {
        noPoint.transform.localPosition = new Vector3(-0.34f + homeMain.partyNo * 0.225f, noPoint.transform.localPosition.y, noPoint.transform.localPosition.z);
    }
}
