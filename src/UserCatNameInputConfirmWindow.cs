/*
 * Second step of naming a cat. It shows the chosen name and, on OK, sends it to the server; on
 * success it hides itself and opens the result window, handing on the cat id, the name and the
 * callbacks. isDialog stops further sends once that has happened, and Exit runs OnNo before
 * destroying the window.
 */
using System;
using System.Collections;
using UnityEngine;

public class UserCatNameInputConfirmWindow : MonoBehaviour
{
	private bool isDialog = false;

	private int catId = 0;
	public int CatId {
		set { this.catId = value; }
	}
	
	private int userCatId = 0;
	public int UserCatId {
		set { this.userCatId = value; }
	}
	
	public UILabel userCatName;
	public string UserCatName {
		set { this.userCatName.text = value; }
	}

	/// <summary>
	/// No-op defaults so Exit and the forwarded callbacks can be called without null checks.
	/// </summary>
	public System.Action OnYes = () => {};
	public System.Action OnNo = () => {};
	public System.Action<string> OnYesName;
	
	public GameObject resultWindowPrefab;
	public GameObject parentGameObject;
	
	void Start () {
		if(parentGameObject == null){
			// Without an explicit parent the window attaches to the scene object named Panel; the
			// scale is reset after reparenting.
			transform.parent = GameObject.Find("Panel").transform;
		}else{
			transform.parent = parentGameObject.transform;
		}
		transform.localScale = Vector3.one;
	}
	
	public void Exit() {
		OnNo ();
		UnityEngine.Object.Destroy(gameObject);
	}
	
	/// <summary>
	/// 「OK」Buttonで実行される処理
	/// </summary>
	public void ToWindowSendInputUserCatName() {
		if(!isDialog){
			SendInputUserCatName(userCatName.text, (success) => {
				// On failure the window stays open and active, so OK can be pressed again.
				if(!success){
					return;
				}
				GameObject gameObject = Instantiate(resultWindowPrefab) as GameObject;
				UserCatNameInputResultWindow window = gameObject.GetComponent<UserCatNameInputResultWindow>();
				window.CatId = this.catId;
				window.UserCatName = this.userCatName.text;
				window.OnYes = this.OnYes;
				window.OnYesName = this.OnYesName;
				window.parentGameObject = this.parentGameObject;
				// Hidden rather than destroyed, and the result window gets the same parent.
				this.gameObject.SetActive(false);
				isDialog = true;
			});
		}
	}
	
	private void SendInputUserCatName(string userCatName, Action<bool> callback) {
		NowLoading.setVisible(true);
		Hashtable vars = new Hashtable ();
		vars.Add ("uniqueID", SceneBase.UUID);
		vars.Add ("userCatId", userCatId);
		vars.Add ("userCatName", userCatName);

		SceneBase.dbAccesser.loadStart("sendUserCatName", "CameraLot", vars, (DBResult res) => {
			// A missing success field counts as failure.
			bool success = res.getNestResult("result").getValue<bool>("success", false);
			NowLoading.setVisible(false);
			callback(success);
		}, true);
	}
}
