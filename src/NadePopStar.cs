/*
 * Links a spawned star to a Cat: the static Instantiate injects the cat, and sntUpdate forwards
 * each finished star to the cat's incSnt.
 */
using UnityEngine;

public class NadePopStar : MonoBehaviour {

    Cat _cat;

	public void setCat(Cat cat){

        _cat = cat;

	}

	public static GameObject Instantiate(GameObject prefab, Vector3 pos, Cat cat){
		
		GameObject obj = Instantiate(prefab, pos, Quaternion.identity) as GameObject;
		NadePopStar script = obj.transform.gameObject.GetComponent<NadePopStar>();
		script.setCat(cat);
		return obj;
	}

	// Use this for initialization
	void Awake () {
	}

	public void sntUpdate(){

		_cat.incSnt();
	}

}
