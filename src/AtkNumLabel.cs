/*
 * Bounces a label once: an offset at start, then 0.2 up per frame for five frames and 0.2 down for
 * six, leaving it 0.2 lower and still.
 */
using UnityEngine;

public class AtkNumLabel : MonoBehaviour {
	private int cnt;

	// Use this for initialization
	void Start () {
		this.transform.Translate (-0.1f, 0.7f, 0);
	}
	
	// Update is called once per frame
	void Update () {
		cnt++;
		if (cnt < 6) {
			this.transform.Translate (0, 0.2f, 0);
		}
		else if (cnt < 12) {
			this.transform.Translate (0, -0.2f, 0);
		}

	}
}
