/*
 * Ranking scene class with no behavior of its own beyond SceneBase.
 */
using UnityEngine;

public class rankingMain : SceneBase {
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
