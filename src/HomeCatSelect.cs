/*
 * Reparents this object under the scene object "Panel" on Awake.
 */
using UnityEngine;

public class HomeCatSelect : MonoBehaviour {

	void Awake () {
		transform.parent = GameObject.Find("Panel").transform;
	}


}
