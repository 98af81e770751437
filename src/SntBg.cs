using UnityEngine;

public class SntBg : MonoBehaviour {

	void Awake(){
		animation.Stop();
	}

	// Use this for initialization
	void Start () {
		if( ! animation.isPlaying ){
			animation.Play( "fadeIn" );
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	///	フェードアウト
	/// </summary>
	public void FadeOut(){
		animation.Play("fadeOut");
	}

	void DestroyParent(){
		Destroy( transform.parent.gameObject );
	}
}
