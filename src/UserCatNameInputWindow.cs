/*
 * First step of naming a cat. It checks the typed name, then opens the confirm window and hides
 * itself until that window's OnNo reactivates it. Empty input falls back to the default name and,
 * like an unchanged default, passes without a server call. Other names go to the server's validate
 * request, and on failure its detail text is shown in an OK dialog. isDialog blocks new checks
 * while either popup is open.
 */
using System;
using System.Collections;
using UnityEngine;

public class UserCatNameInputWindow : MonoBehaviour
{
	public UIInput userCatName;
	
	public GameObject dialogPopupPrefab;
	public GameObject confirmPopupPrefab;
	
	public GameObject parentGameObject;
	public GameObject exitButton;
	
	private bool isDialog = false;
	
	private int catId = 0;
	public int CatId {
		set { this.catId = value; }
	}
	
	private int userCatId = 0;
	public int UserCatId {
		set { this.userCatId = value; }
	}

	private string defaultCatName = string.Empty;
	public string DefaultCatName {
		get{ 
			return userCatName.defaultText; 
		}
		// Setting the default also fills the input, so an untouched field equals the default and
		// skips server validation.
		set{ 
			userCatName.defaultText = value; 
			userCatName.value = value;
		}
	}
	
	public System.Action OnEnd = () => {};
	public System.Action OnClose = () => {};
	public System.Action<string> OnYesName = null;

	/// <summary>
	/// 呼ぶとき実行
	/// </summary>
	void Start () {
		if(parentGameObject == null){
			transform.parent = GameObject.Find("Panel").transform;
		}else{
			transform.parent = parentGameObject.transform;
		}
		transform.localScale = Vector3.one;
	}
	
	/// <summary>
	/// 「OK」Buttonで実行される処理
	/// </summary>
	public void ToWindowCheckInputUserCatName() {
		if(!isDialog){
			CheckInputUserCatName(userCatName.value, (success, message) => {
				if (success == true) {
					GameObject gameObject = Instantiate(confirmPopupPrefab) as GameObject;
					UserCatNameInputConfirmWindow window = gameObject.GetComponent<UserCatNameInputConfirmWindow>();
					window.CatId = this.catId;
					window.UserCatId = this.userCatId;
					window.UserCatName = userCatName.value;
					window.OnYes = this.OnEnd;
					window.OnYesName = this.OnYesName;
					// Cancelling the confirm window brings this one back and allows OK again.
					window.OnNo = () => {
						this.gameObject.SetActive(true);
						isDialog = false;
					};
					window.parentGameObject = this.parentGameObject;
					this.gameObject.SetActive(false);
				} else {
					// The dialog's close callback clears isDialog, so another check can start only
					// after it is dismissed.
					DialogPopup.popup(dialogPopupPrefab, message, string.Empty, () => {
						isDialog = false;
					}, null, DialogPopup.Type.OK);
				}
				// Runs after either branch; for empty or default names the callback runs
				// synchronously, before ToWindowCheckInputUserCatName returns.
				isDialog = true;
			});
		}
	}
	
	private void CheckInputUserCatName(string userCatName, Action<bool, string> callback) {
		if (userCatName.Length <= 0) {
			// Writes the default back into the input, so the confirm window reads and shows it.
			this.userCatName.value = this.userCatName.defaultText;
			callback(true, string.Empty);
		} else if (string.Equals(this.userCatName.defaultText, userCatName) == true) {
			callback(true, string.Empty);
		} else {
			NowLoading.setVisible(true);
			Hashtable vars = new Hashtable ();
			vars.Add ("uniqueID", SceneBase.UUID);
			vars.Add ("name", userCatName);

			SceneBase.dbAccesser.loadStart("validate", "Index", vars, (DBResult res) => {
				bool success = res.getNestResult("result").getValue<bool>("success", false);
				string detail = res.getNestResult("result").getValue<string>("detail");
				NowLoading.setVisible(false);
				callback(success, detail);
			}, true);
		}
	}
	
	public void ClosePopup() {
		OnClose ();
		UnityEngine.Object.Destroy(gameObject);
	}
}
