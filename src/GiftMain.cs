/*
 * Runs the gift box screen. Start loads all gifts for the device UUID, converts them to GiftData
 * and then either shows an "empty" popup that closes the screen or fills the list. receiveGift and
 * receiveManyGifts call the server, update the local list and show a result popup. Its OK button
 * either refreshes the list or calls exit, which reloads home data and destroys the screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public class GiftMain : MonoBehaviour {
	public GameObject confirmPopupPrefab;
	public GiftListArea giftListArea;
    public UILabel labelNumGiftNow;

	private IList<GiftData> gifts = new List<GiftData> ();

	/// <summary>
	/// Each element must be a string-keyed dictionary holding every key read below. Enum.Parse
	/// accepts a numeric string such as "5" (CAN), and it also accepts numbers the enum does not
	/// define.
	/// </summary>
	private static IList<GiftData> convert_to_gifts (object resValue) {
		var gifts = new List<GiftData> ();
		var res = (List<object>)resValue;
		foreach (var item in res) {
			var g = (Dictionary<string, object>)item;
			var gift = new GiftData ();
			gift.user_gift_id = Convert.ToInt32 (g ["user_gift_id"]);
			gift.gift_type = (GiftData.GiftType)Enum.Parse (typeof(GiftData.GiftType), g ["gift_type"].ToString ());
			gift.gift_id = Convert.ToInt32 (g ["gift_id"]);
            gift.gift_name = Convert.ToString(g["gift_name"]);
            gift.gift_num = Convert.ToInt32 (g ["gift_num"]);
			gift.gift_text = Convert.ToString (g ["gift_text"]);
			gifts.Add (gift);
		}

		return gifts;
	}

	private void localRefresh () {
		giftListArea.setData (gifts);
        int num = gifts.Count();
        labelNumGiftNow.text = num.ToString();
	}

	void Start () {
		transform.parent = GameObject.Find ("Panel").transform;
		transform.localScale = Vector3.one;
		// The loading indicator stays visible until the server response arrives.
		NowLoading.setVisible (true, false);
		Hashtable args;
		args = new Hashtable ();
		args.Add ("uniqueID", SceneBase.UUID);
		SceneBase.dbAccesser.loadStart ("getAllGifts", "Gift", args, (res) => {
			NowLoading.setVisible (false, false);
			gifts = convert_to_gifts (res ["result"]);
            // With no gifts, the popup's OK calls exit, so the list is never filled.
            if(gifts.Count() == 0) {
                DialogPopup.popup(confirmPopupPrefab,
					                  "贈り物はないにゃ！",
					                  string.Empty,
										new VoidCallback(exit), null, DialogPopup.Type.OK);
            } else {
				localRefresh ();
			}
		});
	}

	/// <summary>
	/// Reloads home data so the home screen's present count matches what is left.
	/// </summary>
	public void exit(){
        // プレゼント所持数表示のためにプレイヤー上げる
        LoadDataBase<HomeData>.Instance.homeReload();

		GameObject.Destroy(gameObject);
	}

	public void receiveGift (int userGiftID, string giftName) {
		NowLoading.setVisible (true, false);
		Hashtable args;
		args = new Hashtable ();
		args.Add ("uniqueID", SceneBase.UUID);
		args.Add ("userGiftID", userGiftID);
		SceneBase.dbAccesser.loadStart ("receiveGift", "Gift", args, (res) => {
			NowLoading.setVisible (false, false);
			bool result = res.getValue<bool> ("result");
			if (result) {
                // Removes only the local copy. Single throws if no entry, or more than one, has
                // this id.
                gifts.Remove(gifts.Where(x => x.user_gift_id == userGiftID).Single());

                // After the last gift is received, OK closes the screen; otherwise it redraws the
                // shorter list.
                if(gifts.Count == 0) {
					DialogPopup.popup (confirmPopupPrefab,
					                   "贈り物を受け取ったにゃ！",
					                   string.Empty,
										new VoidCallback (exit), null, DialogPopup.Type.OK);
				} else {
					DialogPopup.popup (confirmPopupPrefab,
					                   "贈り物を受け取ったにゃ！",
					                   null,
					                   new VoidCallback(localRefresh), null, DialogPopup.Type.OK);
				}
			} else {
				// On a false result the list is left unchanged and the popup has no callback.
				DialogPopup.popup (confirmPopupPrefab,
				                   "いっぱいで受け取れないにゃ！",
				                   null,null, null, DialogPopup.Type.OK);
			}
		}, false);
	}

	public void receiveManyGifts () {
		NowLoading.setVisible (true, false);
		Hashtable args;
		args = new Hashtable ();
		args.Add ("uniqueID", SceneBase.UUID);

		SceneBase.dbAccesser.loadStart ("receiveManyGifts", "Gift", args, (response) => {
			NowLoading.setVisible (false, false);
			// The server returns a nested result holding a success flag and the full remaining
			// gift list. The local list is replaced with it in both outcomes.
			var result = response.getNestResult ("result");
			var success = result.getValue<bool> ("success");
			gifts = convert_to_gifts (result["allGifts"]);
			if (success) {
				if(gifts.Count == 0) {
					DialogPopup.popup (confirmPopupPrefab,
					                   "贈り物を受け取ったにゃ！",
					                   string.Empty,
										new VoidCallback(exit), null, DialogPopup.Type.OK);
				} else {
					DialogPopup.popup (confirmPopupPrefab,
					                   "贈り物を受け取ったにゃ！",
					                   null,
					                   new VoidCallback(localRefresh), null, DialogPopup.Type.OK);
				}

			} else {
				// On failure the popup still redraws with the list the server returned.
				DialogPopup.popup (confirmPopupPrefab,
					"所持数がいっぱいで、にゃんこが受け取れなかったにゃ！",
					null,
					new VoidCallback(localRefresh), null, DialogPopup.Type.OK);
			}
		}, false);
	}
}
