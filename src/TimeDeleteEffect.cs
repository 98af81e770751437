/*
 * Destroys its game object destroyTime seconds after Start, 0.5 by default.
 */
using UnityEngine;

public class TimeDeleteEffect : MonoBehaviour
{

	// 消えるまでの時間
    public float destroyTime = 0.5f;

	void Start(){
		Destroy (gameObject, destroyTime);
		this.transform.Translate (0, 0, 0);
	}

	void Update(){

	}
}
