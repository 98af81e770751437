/*
 * Screenshot button. On press it plays a shutter sound and hides the home UI and panel children,
 * keeping the status and label objects. It then captures the screen to a file, and 0.2 seconds
 * later calls the push callback and opens the share window under the panel. finish undoes the
 * hiding and is called from the window's close button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ButtonSpread : ButtonBase {
	public const string CAPTURE_IMG_NAME = "nekosaba.png";
	public GameObject spreadWindowPrefab;
	public GameObject panel;
	public GameObject homeUI;

	private VoidCallback _pushCallback = null;
	private VoidCallback _finishCallback = null;

	protected override void Awake() {
		base.Awake ();
		// This reparents the object two levels above this button under Panel, where exec and
		// finish look for buttonSpread(Clone).
		this.transform.parent.parent.parent = GameObject.Find ("Panel").transform;
	}

	public void buttonExec() {
		base.hitTest ();
	}

	//ゲームUIを隠す
	protected override void exec() {
		_execFlg = true;
		UtilSound.playVolumeSE (SEConst.SE_CAM_SHUTTER);

		panel = GameObject.Find ("Panel");
		homeUI = GameObject.Find ("homeUI(Clone)");

		if(homeUI != null){
			foreach (Transform child in homeUI.transform) { 
				if(child.gameObject.name != "status"){
					child.gameObject.SetActive (false); 
				}
			}

			foreach (Transform child in panel.transform) {
				switch ( child.gameObject.name ) {
				case "buttonSpread(Clone)":
					// The share button is faded to alpha 0 instead of deactivated, because this
					// component lives under that object and deactivating it would stop the
					// waitCapture coroutine started below.
					child.FindChild ("root").FindChild ("button").GetComponent<UI2DSprite> ().alpha = 0f;
					break;

				case "statusLabel(Clone)":
				case "lvLabel(Clone)":
				case "bellLabel(Clone)":
				case "nameLabel(Clone)":
					break;

				default:
					child.gameObject.SetActive (false); 
					break;
				}
			}
		}
		// On mobile a bare file name is written under persistentDataPath, which is where
		// SpreadWindow and ButtonSpreadExec read it.
		Application.CaptureScreenshot (CAPTURE_IMG_NAME);
		//画像に書き込まれるまで少し待つ↓
		StartCoroutine ("waitCapture", 0.2f);
	}

	IEnumerator waitCapture (float time) {
		yield return new WaitForSeconds (time);
		if (_pushCallback != null)
			_pushCallback ();

		// モーダル生成
		GameObject obj = Instantiate (spreadWindowPrefab) as GameObject;
		obj.transform.parent = panel.transform;
	}

	//メソッド
	public void offExecFlg() {
		this._execFlg = false; 
	}

	public void setAutoExecFlg(bool autoExecFlg) {
		this._autoExecFlg = autoExecFlg;
	}

	public void setPushCallback ( VoidCallback pushCallback )
	{
		_pushCallback = pushCallback;
	}

	public void setFinishCallback ( VoidCallback finishCallback )
	{
		_finishCallback = finishCallback;
	}

	public void finish()
	{
		if (_finishCallback != null)
			_finishCallback ();

		if(homeUI != null){
			foreach (Transform child in homeUI.transform) { 
				if(child.gameObject.name == "buttonVoteList"){
					// The vote list button comes back only when a vote id is set; a vote_id of 0
					// keeps it hidden.
					if (LoadDataBase<HomeData>.Instance.dbVoteTimeData.vote_id == 0) {
						child.gameObject.SetActive (false);
					} else {
						child.gameObject.SetActive (true); 
					}
				}else if(child.gameObject.name != "status"){
					child.gameObject.SetActive (true); 
				}
			}

			foreach (Transform child in panel.transform) {
				switch ( child.gameObject.name ) {
				case "buttonSpread(Clone)":
					child.FindChild ("root").FindChild ("button").GetComponent<UI2DSprite> ().alpha = 1f;
					break;

				case "statusLabel(Clone)":
				case "lvLabel(Clone)":
				case "bellLabel(Clone)":
				case "nameLabel(Clone)":
					break;
					
				default:
					child.gameObject.SetActive (true); 
					break;
				}
			}
		}
	}
}
