/*
 * The title scene. The first SceneBase.Awake registers the device; a tap on the title starts the
 * game: a player who has not finished the opening battle registers through StartMain's popup
 * (terms, name, then the opening battle), a returning player logs in and goes home. The transfer
 * button takes over a player from another device.
 */
using UnityEngine;
using System.Collections;

public class TitleMain : SceneBase
{
	public StartMain startMainPrefab;

	public GameObject deviceChangeCodeInputPrefab;

	private bool starting;

	void Update()
	{
		if (starting || moving || !Util.shotTest()) {
			return;
		}
		starting = true;
		if (PlayerPrefs.GetInt(Tutorial.getOpeningBattlePlayerPrefs(), 0) == 0) {
			StartMain.popup(startMainPrefab, false);
		} else {
			dbAccesser.loadStart("login", "Index", new Hashtable() { {"uniqueID", UUID} }, login);
		}
	}

	// The title's transfer button (inspector): takes over a player from another device.
	public void onDeviceChange()
	{
		if (!starting) {
			starting = true;
			Instantiate(deviceChangeCodeInputPrefab);
		}
	}

	void LateUpdate()
	{
		// Declining the terms or closing the transfer: the title waits for the next tap.
		if (starting && !moving && FindObjectOfType(typeof(StartMain)) == null
			&& FindObjectOfType(typeof(DeviceChangeCodeInputMain)) == null && !dbAccesser.nowLoading) {
			starting = false;
		}
	}

	// The login's master data: asset bundle versions, loading tips and the cat exp table.
	void login(DBResult res)
	{
		DBResult result = res.getNestResult("result");
		Environment.RESOURCE_VERSION		= result.getValue("resource_version", 0);
		Environment.OTHER_BUNDLE_VERSION	= result.getValue("other_bundle_version", 0);
		Environment.SKILL_BUNDLE_VERSION	= result.getValue("skill_bundle_version", 0);
		Environment.EVENT_BUNDLE_VERSION	= result.getValue("event_bundle_version", 0);
		Environment.CHARA_BUNDLE_VERSION	= result.getValue("chara_bundle_version", 0);
		Environment.CHARA2_BUNDLE_VERSION	= result.getValue("chara2_bundle_version", 0);
		Environment.CHARA3_BUNDLE_VERSION	= result.getValue("chara3_bundle_version", 0);
		Environment.VOICE_BUNDLE_VERSION	= result.getValue("voice_bundle_version", 0);
		Environment.VOICE2_BUNDLE_VERSION	= result.getValue("voice2_bundle_version", 0);
		Environment.VOICE3_BUNDLE_VERSION	= result.getValue("voice3_bundle_version", 0);
		Environment.VER1_BUNDLE_CAT_ID		= result.getValue("ver1_bundle_cat_id", 0);
		Environment.VER2_BUNDLE_CAT_ID		= result.getValue("ver2_bundle_cat_id", 0);
		Environment.VER1_BUNDLE_CHARA_ID	= result.getValue("ver1_bundle_chara_id", 0);
		Environment.VER2_BUNDLE_CHARA_ID	= result.getValue("ver2_bundle_chara_id", 0);
		Environment.APRILFOOL_FLG			= result.getValue("aprilfool_flg", 0);
		LoadDataBase<LoadingData>.Instance.initLoadingData(result);
		LoadDataBase<CatExpTableData>.Instance.initCatExpData(result);
		LoadDataBase<HomeData>.Instance.homeInit();
	}
}
