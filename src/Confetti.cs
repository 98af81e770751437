/*
 * Draws these particles on the Foreground sorting layer at order 5.
 */
using UnityEngine;

public class Confetti : MonoBehaviour {

	void Awake(){
		
		ParticleRenderer ren = this.transform.GetComponent<ParticleRenderer>();
		ren.sortingLayerName = "Foreground";
		ren.sortingOrder = 5;
  }

	// 更新
	void Update ()
	{
	}
	
}
