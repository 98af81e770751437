using UnityEngine;

public class StageLabel : MonoBehaviour {


	private UILabel label;
	private BattleMain bm;

	// Use this for initialization
	void Start () {
		Destroy( gameObject, 2.5f );

		bm = GameObject.Find ("battleMain").GetComponent<BattleMain> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDestroy(){
		bm.gotoBattleStart ();
	}
}
