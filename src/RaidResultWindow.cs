/*
 * Shows the raid reward window. Awake attaches it to the Panel, fills the picture, title and text
 * from the stored raid result, and plays a fanfare. The first tap runs the finish callback once
 * and destroys the window.
 */
using UnityEngine;

public class RaidResultWindow : MonoBehaviour {

	private bool execFlg;

	/// <summary>
	/// This is a no-op default, since Awake runs during Instantiate before setFunc replaces it.
	/// </summary>
	private System.Action onFinish = () => {};

	public void setFunc(System.Action finishFunc){

		onFinish = finishFunc;
	}

	public static GameObject Instantiate(GameObject prefab, System.Action finishFunc){
		
		GameObject obj = Instantiate(prefab) as GameObject;
		RaidResultWindow script = obj.transform.gameObject.GetComponent<RaidResultWindow>();
		script.setFunc(finishFunc);
		return obj;
	}

	// Use this for initialization
	void Awake () {

		transform.parent = GameObject.Find("Panel").transform;

		int rewardType = LoadDataBase<BattleData>.Instance.resultRaidResultData.getValue<int>( "reward_type", 0 );
		int rewardId = LoadDataBase<BattleData>.Instance.resultRaidResultData.getValue<int>( "reward_id", 0 );

		// The sprite is applied inside the callback to the window/pic child; reward_type and
		// reward_id read as 0 when they are absent.
		Util.getRewardSprite(
			(Sprite sp) => {
			transform.FindChild("window").FindChild("pic").GetComponent<UI2DSprite>().sprite2D = sp;
		},
			rewardType,
			rewardId,
			"s");

		string title = LoadDataBase<BattleData>.Instance.resultRaidResultData.getValue<string>( "reward_title", null );
		transform.FindChild("window").FindChild("timesText").GetComponent<UILabel>().text = title;

		string text = LoadDataBase<BattleData>.Instance.resultRaidResultData.getValue<string>( "reward_text", null );
		transform.FindChild("window").FindChild("text").GetComponent<UILabel>().text = text;

		UtilSound.playVolumeSE(SEConst.SE_MINI_FANFARE);
	}

	// Update is called once per frame
	void Update () {
		if ( !execFlg ){
			bool shot = Util.shotTest();
			
			if ( shot ) {
				
				// Latching execFlg stops later frames from calling onFinish again before the
				// deferred Destroy removes the object.
				execFlg = true;
				
				UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
				onFinish();
				
				Destroy(gameObject);
			}
		}
	}
}
