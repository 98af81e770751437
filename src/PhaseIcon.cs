using UnityEngine;

public class PhaseIcon : MonoBehaviour {

    SpriteRenderer sRenderer;

	public Sprite catIcon;
	public Sprite dogIcon;

	// Use this for initialization
	void Awake () {

		sRenderer = GetComponent<SpriteRenderer>();
	}

	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	//猫アイコンをセットする
	public void setCatIcon(){
		sRenderer.sprite = catIcon;
	}
	//犬アイコンをセットする
	public void setDogIcon(){

		sRenderer.sprite = dogIcon;
	}

}
