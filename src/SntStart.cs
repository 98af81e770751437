using UnityEngine;

public class SntStart : MonoBehaviour {

	// バトルメイン
	private BattleMain battleMain;

	void Awake(){
		battleMain = GameObject.Find( "battleMain" ).GetComponent<BattleMain> ();
	}

	// Use this for initialization
	void Start () {

		//PanelをTransformする
		transform.parent = GameObject.Find( "Panel" ).transform;


	}
	
	// Update is called once per frame
	void Update () {
	}

	void animeFinish(){
		battleMain.gotoSnt();
		Destroy( gameObject );
	}


}
