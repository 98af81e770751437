/*
 * Parents a label object under Panel at unit scale when it wakes.
 */
using UnityEngine;

public class CameraGachaLabel : MonoBehaviour {

	void Awake(){
		this.transform.parent = GameObject.Find("Panel").transform;
		this.transform.localScale = new Vector3(1f,1f);
	}

	void Start () {
	}

	void Update () {
		
	}
}
