/*
 * Shows the raid ranking points gained as "+" followed by the stored value, then closes on the
 * first tap by running the finish callback and destroying itself.
 */
using UnityEngine;

public class RaidRankingWindow : MonoBehaviour {

	public UILabel pointText;
	private bool execFlg;

	/// <summary>
	/// This is a no-op default, because Awake runs inside Instantiate before setFunc assigns the
	/// real callback.
	/// </summary>
	private System.Action onFinish = () => {};

	public void setFunc(System.Action finishFunc){

		onFinish = finishFunc;
	}

	public static GameObject Instantiate(GameObject prefab, System.Action finishFunc){
		
		GameObject obj = Instantiate(prefab) as GameObject;
		RaidRankingWindow script = obj.transform.gameObject.GetComponent<RaidRankingWindow>();
		script.setFunc(finishFunc);
		return obj;
	}

	// Use this for initialization
	void Awake () {

		transform.parent = GameObject.Find("Panel").transform;

		string tmpPoint = "+" + LoadDataBase<BattleData>.Instance.resultRaidRankingData.getValue<string>( "ranking_point", null );
		pointText.text = tmpPoint;

		UtilSound.playVolumeSE(SEConst.SE_MINI_FANFARE);
	}

	// Update is called once per frame
	void Update () {
		if ( !execFlg ){
			bool shot = Util.shotTest();
			
			if ( shot ) {
				
				// The flag is set before Destroy, which takes effect only at frame end, so
				// onFinish runs once.
				execFlg = true;
				
				UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
				onFinish();
				
				Destroy(gameObject);
			}
		}
	}

}
