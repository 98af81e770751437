/*
 * Shows a combo count as a UI label at the spot where this effect was spawned. Instantiate stores
 * the count before Start runs. Start converts the world position into Panel's local space, parents
 * a new label there and writes text such as 5HIT!. OnDestroy removes the label along with the
 * effect.
 */
using UnityEngine;

public class ComboEffect : MonoBehaviour {
	
	private const int MAX_CHAIN_NUM 			= 6;

	public GameObject labelPrefab;
	private GameObject label;
	private int _comboVal;

	void Start () {
	    GameObject panel = GameObject.Find("Panel");
		Vector3 panelPos =  panel.transform.InverseTransformPoint(transform.position);
		label = (GameObject) GameObject.Instantiate(labelPrefab);
		label.transform.parent = panel.transform;
		label.transform.localPosition = new Vector3(panelPos.x,panelPos.y,0);
		UILabel comboLabel = label.transform.FindChild ("Label").GetComponent<UILabel>();
		comboLabel.text = _comboVal + "HIT!";
	}
	
	void OnDestroy()
	{
		GameObject.Destroy (label);
	}

	public void setComboVal(int comboVal)
	{
		_comboVal = comboVal;
	}
	
	public static GameObject Instantiate(GameObject prefab, Vector3 pos , int comboVal)
	{
		GameObject hitEffect = (GameObject) GameObject.Instantiate(prefab, pos, Quaternion.identity);
		ComboEffect script = hitEffect.transform.gameObject.GetComponent<ComboEffect>();
		script.setComboVal(comboVal);
		
		return hitEffect;
	}
	
	void Update () {
	}
}
