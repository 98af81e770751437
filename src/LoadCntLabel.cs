/*
 * On start, this moves its object under the scene object named Panel.
 */
using UnityEngine;

public class LoadCntLabel : MonoBehaviour {

    // Use this for initialization
    void Start () {
        transform.parent = GameObject.Find("Panel").transform;
    }
}
