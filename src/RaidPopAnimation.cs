/*
 * Spawns the raid pop effect for an area; on Start it loads that area's event raid cut-in sprite
 * into enemyCutin and plays a smoke sound.
 */
using UnityEngine;

public class RaidPopAnimation : MonoBehaviour {

  public UI2DSprite enemyCutin;
  int _areaID;

  public void setParam (int areaID) {
    _areaID = areaID;
  }

  /// <summary>
  /// The area id is stored right after instantiation, before Start runs, so Start loads the right
  /// cut-in.
  /// </summary>
  public static GameObject Instantiate (GameObject  prefab, Vector3 pos ,int  areaID) {
    Debug.Log ("RaidEffect:" + areaID);
    GameObject obj = Instantiate (prefab, pos, Quaternion.identity) as GameObject;
    RaidPopAnimation raidPopAnimation = obj.transform.gameObject.GetComponent<RaidPopAnimation> ();
    raidPopAnimation.setParam (areaID);
    return obj;
  }

  // Use this for initialization
  void Start () {
    // The sprite is assigned in the callback, which may run after Start returns.
    Util.getEventRaidCutin (_areaID, delegate (Sprite obj) {
      enemyCutin.sprite2D = obj;
    });
    UtilSound.playVolumeSE (SEConst.SE_SMOKE);
  }

  // Update is called once per frame
  void Update () {

  }
}
