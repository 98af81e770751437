/*
 * Handles the yes answer of the continue prompt. With cans or fish it requests a rebirth from the
 * server; otherwise it opens an instant shop first. A successful reply refreshes the counts, shows
 * a white curtain, and after 1.2 seconds removes the prompt and resumes battle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ButtonContinueYes : ButtonBase {
	private BattleMain battleMain;
	public GameObject whitePrefab;
	GameObject whiteCurtain;
	public GameObject shopWindowPrefab;

	protected override void Awake() {
		base.Awake();
		battleMain = GameObject.Find("battleMain").GetComponent<BattleMain>();

		// The curtain is created hidden under Panel here and is shown only once a rebirth reply
		// succeeds.
		whiteCurtain = Instantiate(whitePrefab) as GameObject;
		whiteCurtain.transform.parent = GameObject.Find("Panel").transform;
		whiteCurtain.SetActive(false);
	}

	public void setEnable(bool enable) {
		// This is the same flag that exec sets on entry, so enabling maps to false.
		_execFlg = !enable;
	}

	protected override void exec() {
		_execFlg = true;

		transform.parent.parent.GetComponent<Continue>().setEnable(false);
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);

		int point = 0;
		// Cans take priority over fish: can 0 and fish 3 gives point 2, while both at 0 opens the
		// shop.
		if (battleMain.playerSts.can > 0) {
			point = 1;
		} else if (battleMain.playerSts.fish > 0) {
			point = 2;
		}

		if (point == 1 || point == 2) {
			load();
		} else {
			InstantShop instantShop = this.gameObject.AddComponent<InstantShop>();
			instantShop.OpenShopWindow(shopWindowPrefab, new VoidCallback(cancel), new VoidCallback(shopLoad), 10);
		}
	}

	private void cancel() {
		_execFlg = false;
		transform.parent.parent.GetComponent<Continue>().setEnable(true);
	}

	private void shopLoad() {
		// The counts are taken from the shop data before load, which picks the item type from
		// them.
		battleMain.playerSts.fish = LoadDataBase<ShopData>.Instance.dbUserDataFish;
		battleMain.playerSts.can = LoadDataBase<ShopData>.Instance.dbUserDataCan;
		load();
	}

	private void load() {
		int itemType = 0;
		if (battleMain.playerSts.can > 0) {
			itemType = 1;
		} else if (battleMain.playerSts.fish > 0) {
			itemType = 2;
		}

		NowLoading.setVisible(true);
		Hashtable hash = new Hashtable() {
			{"uniqueID", SceneBase.UUID},
			{"itemType", itemType}
		};
		SceneBase.dbAccesser.loadStart("rebirth", "Battle", hash, returnBattle);
	}

	public void returnBattle(DBResult res) {
		int result_code = res.getValue("result_code", 0);
		if (result_code == 200) {
			NowLoading.setVisible(false);
			whiteCurtain.SetActive(true);

			DBResult data = res.getNestResult("result");
			battleMain.playerSts.can = data.getValue("can", 0);
			battleMain.playerSts.fish = data.getValue("fish", 0);

			UtilSound.playVolumeSE(SEConst.SE_HEAL);
			// The prompt is destroyed and battle resumed only after this 1.2 second wait, which is
			// started by method name.
			StartCoroutine("waitRebirth", 1.2f);
		}
	}

	private IEnumerator waitRebirth(float time) {
		yield return new WaitForSeconds(time);
		_execFlg = false;
		Destroy(transform.parent.gameObject);
		battleMain.continueStart();
	}
}
