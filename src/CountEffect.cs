/*
 * Shows a count on a label under Panel. Awake runs inside GameObject.Instantiate and fetches the
 * label, so setCountVal can write to it right afterwards. Start then reparents this object to
 * Panel and lifts the label 3.2 units.
 */
using UnityEngine;

public class CountEffect : MonoBehaviour {
	
	private int _countVal;
	private UILabel scriptLabel;

	public void setCountVal(int countVal)
	{
		_countVal = countVal;
		scriptLabel.text = _countVal.ToString();
	}
	
	public static GameObject Instantiate(GameObject prefab, Vector3 pos , int countVal)
	{
		GameObject hitEffect = (GameObject) GameObject.Instantiate(prefab, pos, Quaternion.identity);
		CountEffect script = hitEffect.transform.gameObject.GetComponent<CountEffect>();
		script.setCountVal(countVal);
		
		return hitEffect;
	}
	
	void Awake () 
	{
		scriptLabel = transform.FindChild ("Label").GetComponent<UILabel>();
		scriptLabel.text = _countVal.ToString();
	}
	void Start () {
	    GameObject panel = GameObject.Find("Panel");
		transform.parent = panel.transform;
		scriptLabel.transform.Translate(0, 3.2f, 0);
	}
}
