/*
 * Moves its own object under the scene object named "Panel" on Awake.
 */
using UnityEngine;

public class BattleMenu : MonoBehaviour {
	private void Awake() {
		transform.parent = GameObject.Find("Panel").transform;
	}
}
