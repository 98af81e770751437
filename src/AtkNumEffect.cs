/*
 * Pops a damage number. The static Instantiate places the effect at a world position and stores
 * the number before Start runs. Start then puts a label prefab under the scene's "Panel" at the
 * same spot. Destroying the effect also destroys its label.
 */
using UnityEngine;

public class AtkNumEffect : MonoBehaviour {
	public GameObject labelPrefab;
	private GameObject label;
	private int _num;

	// Use this for initialization
	void Start () {

		GameObject panel = GameObject.Find("Panel");
		// Converts this world position into Panel's local space; z is then set to 0 so the label
		// lies on the panel plane.
		Vector3 pos = panel.transform.InverseTransformPoint (transform.position);

		// ラベル
		label = (GameObject)Instantiate (labelPrefab);
		label.transform.parent = panel.transform;
		label.transform.localPosition = new Vector3 (pos.x, pos.y, 0);
		UILabel l = label.transform.FindChild ("Label").GetComponent<UILabel> ();
		// For example, num 120 shows "120にゃー!".
		l.text = _num + "にゃー!";
		

	}

	// Update is called once per frame
	void Update () {
	}

	void OnDestroy(){
		Destroy (label);
	}

	public void setNum(int num){
		_num = num;
	}

	public static GameObject Instantiate(GameObject prefab, Vector3 pos, int num)
	{
		GameObject obj = Instantiate(prefab, pos, Quaternion.identity) as GameObject;
		AtkNumEffect sfx = obj.transform.gameObject.GetComponent<AtkNumEffect>();
		sfx.setNum (num);
		return obj;
	}

}
