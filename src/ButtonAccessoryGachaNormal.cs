/*
 * Button that starts a free accessory draw. When the held count has reached the maximum, a dialog
 * offers the shop exchange instead. Otherwise a confirm dialog shows the loading screen and sends
 * the playGachaNormal request. gotoResult then queues each returned accessory and moves to the
 * result scene. Cancelling either dialog clears _execFlg.
 */
using UnityEngine;
using System.Collections;

public class ButtonAccessoryGachaNormal : ButtonBase {

	public GameObject dialogPrefab;
	
	protected override void exec()
	{
        _execFlg = true;
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_LONG);

		// Treated as full once the held count equals or exceeds the maximum.
		if(LoadDataBase<AccessoryGachaData>.Instance.accessoryNumMax <= LoadDataBase<AccessoryGachaData>.Instance.haveAccessoryNum) {
			DialogPopup.popup(
				dialogPrefab,
				"所持数を増やすにゃ？",
				"アクセサリーがいっぱいにゃ！",
				delegate() {

                    LoadDataBase<ShopData>.Instance.shopInit(ShopMain.Mode.Exchange, null);
				},
				delegate() {
                    _execFlg = false;
				},
				DialogPopup.Type.IIE_HAI
			);
		} else {
			DialogPopup.popup(
				dialogPrefab,
				"無料アクセサリーガチャをひくかにゃ？",
				"無料アクセサリーガチャ",
				delegate() {
					NowLoading.setVisible(true, true);
					NowLoading.fadeIn();
					
					Hashtable param = new Hashtable() {
						{"uniqueID", SceneBase.UUID},
					};

					SceneBase.dbAccesser.loadStart("playGachaNormal",
				               "AccessoryGacha",
						       param,
						       gotoResult,
						       true);
				},
                delegate () {
                    _execFlg = false;
                },
				DialogPopup.Type.IIE_HAI
			);
		}
	}
	public void gotoResult(DBResult res) {

		// The reply must nest an accessoryData list of dictionaries under result; any other shape
		// makes these casts throw.
		DBResult rs = res.getNestResult("result");

		System.Collections.Generic.List<System.Object> accessory = (System.Collections.Generic.List<System.Object>)rs["accessoryData"];

		NowLoading.setVisible(false,false);
		int i = 0;
		
		foreach(System.Collections.Generic.Dictionary<string, System.Object> obj in accessory)
		{

			int _id = int.Parse(obj["accessory_id"].ToString());
			int _rarity = int.Parse(obj["accessory_rarity"].ToString());
			string _name = obj["accessory_name"].ToString();

			i += 1;

			// i counts from 1, so only the last entry matches Count. With three accessories,
			// entries 1 and 2 reload the result scene and entry 3 calls accessoryGachaInit.
			if(i == accessory.Count) {
				AccessoryGachaResult.addParam(_id, _name, (AccessoryRarityConst)_rarity, 
			                              delegate() {
						LoadDataBase<AccessoryGachaData>.Instance.accessoryGachaInit();
				});
			} else {		
				AccessoryGachaResult.addParam(_id, _name, (AccessoryRarityConst)_rarity, 
			                              delegate() {
						SceneBase.moveScene("AccessoryGachaResult");
				});
			}
		}

		// Runs even when the list is empty, leaving no entries queued.
		SceneBase.moveScene("AccessoryGachaResult");
	}
}
