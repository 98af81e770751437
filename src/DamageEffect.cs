/*
 * Spawns a damage number styled by damage status, then removes itself. Instantiate places it 0.9
 * below the hit point and stores the value and status before Start runs. Start writes the text,
 * color and scale onto the Label child of labelPrefab itself. It then copies that prefab under
 * Panel at the matching local position, so the copy carries the styling.
 */
using UnityEngine;

public class DamageEffect : MonoBehaviour {
	
	public GameObject labelPrefab;
	private int _damageVal;
	private DamageStatusConst _status;


	public void setDamageVal(int damageVal, DamageStatusConst status)
	{
		_damageVal = damageVal;
		_status = status;
	}
	
	public static GameObject Instantiate(GameObject prefab, Vector3 pos , int damageVal , DamageStatusConst status)
	{
		GameObject hitEffect = (GameObject) GameObject.Instantiate(prefab, pos - Vector3.up*0.9f , Quaternion.identity);
		DamageEffect script = hitEffect.transform.gameObject.GetComponent<DamageEffect>();
		script.setDamageVal(damageVal, status);
		
		return hitEffect;
	}
	
	void Start () {
		 
		Transform labelScale = labelPrefab.transform.FindChild ("Label");
		UILabel label = labelScale.GetComponent<UILabel>();
		label.text = "" + _damageVal;
		Color col = new Color();
		Vector3 vec = new Vector3();
		// Critical gives yellow at scale 0.007; a status not listed here leaves transparent black
		// at zero scale.
		switch(_status){
		case DamageStatusConst.DAMAGE_STATUS_NORMAL:
			col = Color.white;
			vec = new Vector3(0.005f, 0.005f, 0.005f);
		break;
		case DamageStatusConst.DAMAGE_STATUS_CRITICAL:
			col = new Color(1f, 0.9f, 0f);
			vec = new Vector3(0.007f, 0.007f, 0.007f);
		 break;
		case DamageStatusConst.DAMAGE_STATUS_UP:
			col = new Color(1f, 0.0f, 0.2f);
			vec = new Vector3(0.007f, 0.007f, 0.007f);
		 break;
		case DamageStatusConst.DAMAGE_STATUS_DOWN:
			col = new Color(0.0f, 0.8f, 1f);
			vec = new Vector3(0.004f, 0.004f, 0.004f);
		 break;	
		}
		label.color = col;
		labelScale.transform.localScale = vec;
		
	    GameObject panel = GameObject.Find("Panel");
		Vector3 panelPos =  panel.transform.InverseTransformPoint(transform.position);
		GameObject hitLabel = (GameObject) GameObject.Instantiate(labelPrefab);
		hitLabel.transform.parent = panel.transform;
		hitLabel.transform.localPosition = new Vector3(panelPos.x,panelPos.y,0);
		
		// The label copy stays after this object is destroyed.
		Destroy (this.gameObject);
	}
	
	void Update () {
	}
}
