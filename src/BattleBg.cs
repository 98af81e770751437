/*
 * Keeps every background sprite loaded for the battle in a list and shows each one as its load
 * callback runs; setBg can later switch to any loaded index.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleBg : MonoBehaviour {
	SpriteRenderer sRenderer;
	private List<Sprite> bg; 

	// Use this for initialization
	void Awake(){
		sRenderer = GetComponent<SpriteRenderer>();
		bg = new List<Sprite> ();
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void load(int id){
		Util.getBattleBgSprite (id, delegate(Sprite obj){
			// The sprite's index is its place in callback arrival order, not in load call order.
			bg.Add(obj);
			setBg(bg.Count-1);
		});
	}

	public void setBg(int no){
		// An index past the end logs an error, and a null entry keeps the current sprite.
		if (bg.Count > no) {
			if (bg [no] != null) {
				sRenderer.sprite = bg [no];
			}
		} else {
			Debug.LogError ("battle bgNo is over");
		}
	}
}
