using UnityEngine;

public class FingerSwipe : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		Vector3 prevPos = transform.localPosition;
		transform.parent = GameObject.Find ("Panel").transform;
		transform.localPosition = prevPos;
	}
	// Update is called once per frame
	void Update () {
	
	}
}
