/*
 * Drives the invite-code screen. InviteCodeData fetches the player's invite status and rewards
 * from the server into public fields, and it submits a code the player types. InviteCodeMain
 * creates that data in Start, waits for init to finish, then shows the selection window. The other
 * windows are picked by index on activeManager: 0 is select, 1 is own invite status, 2 is code
 * entry and 3 is the entry result. The display and share methods read the fields init filled, so
 * they rely on that first request having completed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 招待コードの教会

// Webでは動作しません。必ずビルドして端末画面で挙動をご確認ください。

[System.Serializable]
public class InviteCodeData
{
	// key からデータを参照する
	public bool 	enableInputInviteCode;
	public int 		numPersonToBeInvited;
	public int 		invite_gift_type;
	public int 		invite_gift_item_id;
	public int 		invite_gift_item_num;
	public string 	playerCode;
	public int 		numPersonInvited;
	public int 		input_invite_code_gift_type;
	public int 		input_invite_code_gift_item_id;
	public int 		input_invite_code_gift_item_num;
	


	public void init(System.Action callback )
	{
		NowLoading.setVisible(true, false);
		


		Hashtable opt = new Hashtable();
		opt.Add( ("uniqueID"), (SceneBase.UUID));
		Hashtable postData = opt;
		
		SceneBase.dbAccesser.loadStart( ("clientInfo"), ("Invite"), postData, delegate(DBResult res) {


			NowLoading.setVisible(false, false);
			DBResult result = res. getNestResult("result");
			
			// Each key falls back to a default when it is missing: false, 0, or null for
			// playerCode, which the display, clipboard and share methods below use directly.
			enableInputInviteCode			= result.getValue<bool>( "enableInputInviteCode", false	);
			numPersonToBeInvited			= result.getValue<int>( "numPersonToBeInvited", 0	);
			invite_gift_type				= result.getValue<int>( "invite_gift_type", 0	);
			invite_gift_item_id				= result.getValue<int>( "invite_gift_item_id", 0	);
			invite_gift_item_num			= result.getValue<int>( "invite_gift_item_num", 0	);
			playerCode						= result.getValue<string>( "playerCode", null	);
			numPersonInvited				= result.getValue<int>( "numPersonInvited", 0	);
			input_invite_code_gift_type		= result.getValue<int>( "input_invite_code_gift_type", 0	);
			input_invite_code_gift_item_id	= result.getValue<int>( "input_invite_code_gift_item_id", 0	);
			input_invite_code_gift_item_num	= result.getValue<int>( "input_invite_code_gift_item_num", 0	);
			
			// Runs only after the fields above are filled, which lets Start show the selection
			// window with current data.
			callback();
		}, true, false);
	}
	
	public virtual void inputInviteCode(string inviteCode, System.Action<bool> callback )
	{
		NowLoading.setVisible(true, false);
		string id = Util.ChangeIdString( inviteCode );

		
		Hashtable opt = new Hashtable();
		opt.Add( ("uniqueID"), (SceneBase.UUID));
		opt.Add( ("inviteCode"), (id));
		Hashtable postData = opt;
		
		SceneBase.dbAccesser.loadStart( ("invitedBy"), ("Invite"), postData, delegate(DBResult res) {
			NowLoading.setVisible(false, false);
			
			// A missing success key counts as failure.
			bool success =
				res. getNestResult("result" ). getValue<bool>(	"success",	false	);
			
			callback(success);
			
		}, false, false);
	}

	
}

public class InviteCodeMain : MonoBehaviour {

	public GameObject					confirmPopupPrefab;
		
	public 		ActiveManager		activeManager;

	[SerializeField]
	InviteCodeData 					data;

	public NGUIButtonBase						w1_buttonMyInvite; // 招待自身
	public NGUIButtonBase						w1_buttonInputInviteCode; // 招待入力 ( パネルが有効かどうか
	public ActiveManager						spriteInputInviteCode; // コード入力枠(パネル) active


	public UILabel				w11_numPersonToBeInvited;
	public	UI2DSprite			w11_item;
	public	UILabel				w11_num_item;

	public 	UILabel				w11_playerCode;
	public	UILabel				w11_numPersonInvited;

	public 	UIInput				w12_inviteCodeInput;

	public	UI2DSprite					w121_item;
	public	UILabel 					w121_num_item;



	// Use this for initialization
	void Start () {
		data = new InviteCodeData();		
		data.init( 
			delegate( ) {
				toWindowSelect();


			}
		);
	}
	
	public void exit(){
		// Asks HomeData to reload, then removes the whole invite screen object.
		LoadDataBase<HomeData>.Instance.homeReload();
		Destroy(this.gameObject);
	}
	
	// 招待選択
	public void toWindowSelect()
	{
		w1_buttonInputInviteCode.isEnabled = 
			data.enableInputInviteCode;

		// The entry panel shows targets[0] when code entry is allowed and targets[1] otherwise.
		int pi = 1;
		if( data.enableInputInviteCode ){
			pi = 0;
		}
		spriteInputInviteCode.setUnique( spriteInputInviteCode.targets[pi], true);

		// window 1 : 選択画面用
		
		activeManager.setUnique( activeManager.targets[0], true);
		
	}
	
	// 招待状況確認
	public void toWindowMyInvite()
	{
		w11_numPersonToBeInvited.text = data.numPersonToBeInvited.ToString();

		
		Util.getRewardSprite(
			delegate(Sprite sp) { w11_item.sprite2D = sp; },
			data.invite_gift_type,
			data.invite_gift_item_id,
			"s");

		w11_num_item.text = data.invite_gift_item_num.ToString();

		// Dots in the code become spaces for display, so "AB.CD" shows as "AB CD". The shared
		// message removes them instead ("ABCD"), and the clipboard gets the code unchanged.
		w11_playerCode.text = data.playerCode.ToString().Replace( ".", " "  );
		w11_numPersonInvited.text = data.numPersonInvited.ToString();
		
		activeManager.setUnique( activeManager.targets[1], true);
	}
	
	// 招待コードをクリップボードへコピー
	public void copyToClipboard()
	{
		UniPasteBoard.SetClipBoardString( data.playerCode );
	}

	public void inviteByLine(){
		// 招待送信したことをログに書き込む
		sendLogForInviteCodeSend();
		// The send is logged before the message is handed to the share helper, with the code's
		// dots removed.
		Util.postToLine( InviteMessage( data.playerCode.ToString().Replace(".",string.Empty ) ) );
	}

	public void inviteByTwitter(){
		// 招待送信したことをログに書き込む
		sendLogForInviteCodeSend();

		Util.postToTwitter( InviteMessage( 
			data.playerCode.ToString().Replace(".",string.Empty ) )
		                   ,"#ねこさば" );
	}

	private string InviteMessage( string playerCode ){
		// The message has four lines: a fixed line, the player code, a second fixed line, and the
		// store URL taken from Environment.
		string retStr = "招待コードにゃ！\n" + playerCode + "\n" + "ここからダウンロードして欲しいにゃ！\n";

		retStr += Environment.GOOGLE_PLAY_URL +"\n";

		return retStr;
	}

	// 招待コードを入力して貰う
	public void toWindowInputInvite(){
		activeManager.setUnique( activeManager.targets[2], true);
	}
	
	// 招待コードを反映する
	public void toWindowInputInviteResult()
	{

		string inviteCode = w12_inviteCodeInput.value;
		// 招待コードの確認

		Debug.Log( "inviteCode:" + inviteCode);
		// On success, the reward shown comes from the input_invite_code_gift_* fields that init
		// loaded, not from this reply. Otherwise an OK dialog reports a wrong code.
		data.inputInviteCode( inviteCode, delegate(bool success) {
			if( success ){
				Util.getRewardSprite(
					delegate(Sprite sp) { w121_item.sprite2D = sp; },
					data.input_invite_code_gift_type,
					data.input_invite_code_gift_item_id,
					"s"
				);
				w121_num_item.text = data.input_invite_code_gift_item_num.ToString();
				
				activeManager.setUnique( activeManager.targets[3], true);
			}
			else {

				DialogPopup.popup(
					confirmPopupPrefab,
					"入力したコードが間違ってるにゃ！",
					null, null, null, DialogPopup.Type.OK);

			}
		});
	}


	// ------------------------------------------------------
	// 招待送信をログを送る
	private void sendLogForInviteCodeSend(){
		Dictionary<string, object> jsonPostData = new Dictionary<string, object>();
		// Both uid and invite_code carry the user id, and the service and campaign fields are
		// fixed to 0 or empty.
		jsonPostData[ "uid" ]					= SceneBase.userID;
		jsonPostData[ "social_service_id" ]		= 0;
		jsonPostData[ "campaign_id" ]			= 0;
		jsonPostData[ "campaign_name" ]			= string.Empty;
		jsonPostData[ "invite_code" ]			= SceneBase.userID;
		jsonPostData[ "version" ]				= "177";

		// Both callbacks only write to the debug log, so a failed send leaves the screen
		// unchanged.
		OnSuccess onSuccess = () => {
			Debug.Log( "SendLogData:Success" );
		};

		// 失敗時の処理
		OnError onError = (errorCode, errorMsg ) => {
			Debug.Log( "SendLogData:Error_ErrorCode:"+ errorCode +"_ErrorMsg:"+errorMsg );
		};

		// ログを送る
		AppTreasureData.SendLogData("invite_send", jsonPostData, onSuccess, onError);
	}
}
