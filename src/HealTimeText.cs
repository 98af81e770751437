/*
 * Shows a time value in a label placed on the scene object "Panel" at the point over this object.
 * The static Instantiate stores the value before Start runs; Start builds the label and shows the
 * raw number; setText later formats seconds as h:mm:ss or m:ss, and setActive toggles and
 * re-aligns the label.
 */
using UnityEngine;

public class HealTimeText : MonoBehaviour {

	public GameObject labelPrefab;

	private UILabel scriptLabel;
	private int _timeVal;
	private GameObject panel,timeText;

	public void setTimeVal(int timeVal){
		_timeVal = timeVal;
	}

	public static GameObject Instantiate( GameObject prefab , Vector3 pos , int timeVal ){

		GameObject obj = Instantiate( prefab , pos , Quaternion.identity ) as GameObject;
		HealTimeText component = obj.transform.gameObject.GetComponent<HealTimeText>();
		// Set right after spawning and before Start, so the label's first text uses this value.
		component.setTimeVal(timeVal);
		return obj;
		
	}
	// Use this for initialization
	void Start () {
		panel = GameObject.Find("Panel");
		Vector3 panelPosition = panel.transform.InverseTransformPoint(transform.position);

		Vector3 scale = Vector3.zero;
		
		timeText = Instantiate(labelPrefab) as GameObject;
		// Scale is saved and reapplied because assigning parent keeps the world transform, which
		// would otherwise change localScale under Panel.
		scale = timeText.transform.localScale;
		timeText.transform.parent = panel.transform;
		timeText.transform.localScale = scale;
		
		timeText.transform.localPosition = new Vector3(panelPosition.x,panelPosition.y,0.0f);
		scriptLabel = timeText.transform.FindChild("Label").GetComponent<UILabel>();
		scriptLabel.text = _timeVal.ToString();
	}
	
	void Update () {
	
	}

	public void setActive( bool active ){

		if( timeText != null ){
			timeText.SetActive(active);
		}

		if( active ){
			Vector3 panelPosition = panel.transform.InverseTransformPoint(transform.position);
			if( timeText != null ){
				timeText.transform.localPosition = new Vector3(panelPosition.x,panelPosition.y,0.0f);
			}
		}

	}

	public void setText(int time) {
		// Example: 3725 gives hour 1, min 2, sec "05", shown as "1:02:05"; 125 gives hour 0 and is
		// shown as "2:05".
		int hour	= Mathf.FloorToInt(time / 3600);
		int min 	= Mathf.FloorToInt(time % 3600 / 60);
		string sec 	= Util.fillZero(time % 60, 2);

		if(hour>0){
			scriptLabel.text = hour+":"+Util.fillZero(min, 2)+":"+sec;
		}else{
			scriptLabel.text = min+":"+sec;
		}
	}

}
