/*
 * Hands control back after an attack animation: its animation event calls animeFinish, which shows
 * the battle start button again and destroys this object's parent.
 */
using UnityEngine;

public class AttackPhase : MonoBehaviour {
	private BattleMain bm;

	// Use this for initialization
	void Awake () {
		bm = GameObject.Find ("battleMain").GetComponent<BattleMain> ();	
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	// アニメーション終了後、コール
	public void animeFinish(){

		bm.setStartButtonVisible (true);
		Destroy (transform.parent.gameObject);
	}
}
