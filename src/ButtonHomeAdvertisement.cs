/*
 * Shows this button only when the lottery for the adsId 1 entry passes. Pressing it asks for
 * confirmation and then plays a rewarded video. A finished view requests the reward and hides the
 * button, and the result dialog follows. Every step looks up the same adsId 1 entry in the shared
 * advertisement list.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class ButtonHomeAdvertisement : ButtonBase
{
		public GameObject rewardItemDialog;
		public GameObject confirmDialog;
		public GameObject errorDialogPrefab;

		protected void Start ()
		{
				var adsData = LoadDataBase<AdvertisementData>.Instance.userAdvertisementDataList
						.Find (i => i.adsId == 1);
				// Visibility is decided once, at Start, from the lottery result.
				var lottery = adsData.Lot ();
				gameObject.SetActive (lottery);
		}

		protected override void exec ()
		{
				PopupConfirmDialog ();
		}

		private void PopupConfirmDialog ()
		{
				var ads = LoadDataBase<AdvertisementData>.Instance.userAdvertisementDataList
						.Find (i => i.adsId == 1);
				string message = "CM動画を最後まで見ると\n" + Util.getItemName (ads.rewardType, ads.rewardId) + "が貰えるにゃ！";
				GameObject mgr = DialogPopup.popup (confirmDialog, message, "動画を見るにゃ", ViewAdvertisement, null, DialogPopup.Type.IIE_HAI);
		}

		private void ViewAdvertisement ()
		{
				var view = AdvertisementHandler.NewInstance ();
				// On a handler error the error popup shows and the handler object is destroyed,
				// with no reward requested.
				view.onError += (errorMessage) => {
						DialogPopup.popup (errorDialogPrefab, errorMessage, "エラー", null, null, DialogPopup.Type.OK);
						Destroy (view.gameObject);
				};
				view.Show (result => {
						Debug.Log ("received advertise callback. status => " + result.ToString ());

						if (result == ShowResult.Finished) {
								LoadDataBase<AdvertisementData>.Instance.RequestReward (1, PopupResultDialog);
								// Hiding the button right after a finished view keeps it from
								// being pressed again while the reward request is pending.
								gameObject.SetActive (false);
						} else if (result == ShowResult.Failed) {
								// A failed view reopens the confirm dialog through the OK
								// callback. Any other result only destroys the handler.
								DialogPopup.popup (errorDialogPrefab, "通信に失敗したのにゃ", "エラー", PopupConfirmDialog, null, DialogPopup.Type.OK);
						}

						Destroy (view.gameObject);
				});
		}

		private void PopupResultDialog (bool success, string message)
		{
				var ads = LoadDataBase<AdvertisementData>.Instance.userAdvertisementDataList
						.Find (i => i.adsId == 1);
				// Literal backslash-n pairs in the message become real line breaks before display.
				DialogPopup.popup (rewardItemDialog, message.Replace ("\\n", "\n"), Util.getItemName (ads.rewardType, ads.rewardId) + "プレゼントにゃ", null, null, DialogPopup.Type.OK);
		}
}
