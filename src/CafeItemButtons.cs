using UnityEngine;

public class CafeItemButtons : MonoBehaviour {
	private Vector3 orgPos;

	void Awake() {
		orgPos = transform.localPosition;
		GameObject pnlPage = GameObject.Find("Panel").gameObject;
		transform.parent = pnlPage.transform;
		transform.localScale = Vector3.one;
	}
	// Use this for initialization
	private void Start () {
		
	}
	
	// Update is called once per frame
	private void Update () {
		
	}
}
