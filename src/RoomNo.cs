/*
 * Room number indicator: shows lock icons for rooms 3 and 4 from roomMaxNum once in Awake, and
 * moves the pointer to the current partyNo every frame.
 */
using UnityEngine;

public class RoomNo : MonoBehaviour {

  HomeMain homeMain;
  Transform noPoint;

  GameObject lockRoomNumber3;
  GameObject lockRoomNumber4;

  // Use this for initialization
  void Awake () {
    noPoint = transform.FindChild ("roomNoPoint");
    homeMain = GameObject.Find ("homeMain").GetComponent<HomeMain> ();

    lockRoomNumber3 = transform.FindChild ("roomNoLock_1").gameObject;
    lockRoomNumber4 = transform.FindChild ("roomNoLock_2").gameObject;

    // roomMaxNum 2 shows both locks, 3 shows only the room 4 lock, and any other value shows none.
    if (homeMain.playerSts.roomMaxNum == 2) {
      lockRoomNumber3.SetActive (true);
      lockRoomNumber4.SetActive (true);
    } else if (homeMain.playerSts.roomMaxNum == 3) {
      lockRoomNumber3.SetActive (false);
      lockRoomNumber4.SetActive (true);
    } else {
      lockRoomNumber3.SetActive (false);
      lockRoomNumber4.SetActive (false);
    }
  }

  // Use this for initialization
  void Start () {

  }

  // Update is called once per frame
  void Update () {
    // x = -0.34 + partyNo * 0.225, so partyNo 0 gives -0.34 and partyNo 2 gives 0.11; y and z are
    // kept.
    noPoint.transform.localPosition = new Vector3 (-0.34f + homeMain.partyNo * 0.225f, noPoint.transform.localPosition.y, noPoint.transform.localPosition.z);
  }

}
