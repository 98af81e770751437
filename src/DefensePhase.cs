using UnityEngine;

public class DefensePhase :MonoBehaviour {




	// Use this for initialization
	  void Awake(){
	}

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void animeFinish(){
		Destroy (this.transform.parent.gameObject);
	}
}
