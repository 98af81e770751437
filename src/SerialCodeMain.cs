/*
 * Sends a typed serial code to the server and shows the reply in a popup. Success closes the
 * screen and reloads home, while failure clears the input so another code can be tried.
 */
using UnityEngine;
using System.Collections;

public class SerialCodeMain : MonoBehaviour
{
	public GameObject confirmPopupPrefab;
	public UIInput serialCode;

	private bool isDialog;

	private void Start()
	{
		transform.parent = GameObject.Find("Panel").transform;
		serialCode.defaultText = string.Empty;
	}

	public void Exit()
	{
		LoadDataBase<HomeData>.Instance.homeReload();
		Destroy(gameObject);
	}

	public void ToWindowSendInputSerialCode()
	{
		if(!isDialog)
		{
			SendInputSerialCode(serialCode.value,(success,message)=>
			{
				if(success){
					DialogPopup.popup(confirmPopupPrefab,message,string.Empty,new VoidCallback(this.Exit),null,DialogPopup.Type.OK);
				}else{
					DialogPopup.popup(confirmPopupPrefab,message,string.Empty,new VoidCallback(()=>{isDialog=false;}),null,DialogPopup.Type.OK);
					serialCode.defaultText = string.Empty;
					serialCode.value = string.Empty;
				}
				// Set after either popup opens; only the failure popup's close callback clears it,
				// so submits are ignored until then.
				isDialog = true;
				
			});
		}
	}

	private void SendInputSerialCode(string serialCode,System.Action<bool,string> callback)
	{
		NowLoading.setVisible(true,false);
		Hashtable postData;
		Hashtable query = new Hashtable();
		query.Add("uniqueID",SceneBase.UUID);
		query.Add("serialCode",serialCode);
		postData = query;

		// Reads result.success (false if absent) and result.message, and hides the loading
		// indicator before handing both to the callback.
		SceneBase.dbAccesser.loadStart("sendSerialCode","SerialCode",postData,(res) =>
		{
			bool success = res.getNestResult("result").getValue<bool>("success",false);
			string message = res.getNestResult("result").getValue<string>("message",null);
			NowLoading.setVisible(false,false);
			callback(success,message);

		},false,false);
	}
}
