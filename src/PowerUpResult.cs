/*
 * Shows the result of a power-up as a window under "Panel", with before and after labels for
 * level, max HP, attack and speed taken from ItemUseWindow.catDetailData and catUpdateData. Start
 * fills the experience gauge from the power-up row, and close runs the stored callback and then
 * destroys the window.
 */
using UnityEngine;

public class PowerUpResult : MonoBehaviour {
	//************************************************************
	// member
	//************************************************************
	VoidCallback	closeCallback;

	UILabel	lvLabelBefore;
	UILabel	lvLabelAfter;
	UILabel	hpLabelBefore;
	UILabel	hpLabelAfter;
	UILabel	atkLabelBefore;
	UILabel	atkLabelAfter;
	UILabel	speedLabelBefore;
	UILabel	speedLabelAfter;
	GaugeNGUI	gauge;

	//************************************************************
	// method
	//************************************************************
	static public GameObject Instantiate(GameObject prefab, VoidCallback closeCallback_)
	{
		GameObject	newObj = Instantiate(prefab) as GameObject;
		PowerUpResult	e = newObj.GetComponent<PowerUpResult>();
		e.closeCallback = closeCallback_;
		return newObj;
	}

	void Awake()
	{
		// Parenting and scale are set in Awake, so the window sits under the UI panel before its
		// labels are filled.
		transform.parent = GameObject.Find("Panel").transform;
		transform.localScale = new Vector3(1f, 1f);

		Transform windowTransform = transform.FindChild("window");

		lvLabelBefore = windowTransform.FindChild("lv_before").GetComponent<UILabel>();
		lvLabelAfter = windowTransform.FindChild("lv_after").GetComponent<UILabel>();
		hpLabelBefore = windowTransform.FindChild("hp_before").GetComponent<UILabel>();
		hpLabelAfter = windowTransform.FindChild("hp_after").GetComponent<UILabel>();
		atkLabelBefore = windowTransform.FindChild("atk_before").GetComponent<UILabel>();
		atkLabelAfter = windowTransform.FindChild("atk_after").GetComponent<UILabel>();
		speedLabelBefore = windowTransform.FindChild("speed_before").GetComponent<UILabel>();
		speedLabelAfter = windowTransform.FindChild("speed_after").GetComponent<UILabel>();
		
		lvLabelBefore.text = ItemUseWindow.catDetailData.cat_lv;
		hpLabelBefore.text = ItemUseWindow.catDetailData.cat_max_hp;
		atkLabelBefore.text = ItemUseWindow.catDetailData.cat_atk;
		speedLabelBefore.text = ItemUseWindow.catDetailData.cat_speed;

		lvLabelAfter.text = ItemUseWindow.catUpdateData.cat_lv;
		hpLabelAfter.text = ItemUseWindow.catUpdateData.cat_max_hp;
		atkLabelAfter.text = ItemUseWindow.catUpdateData.cat_atk;
		speedLabelAfter.text = ItemUseWindow.catUpdateData.cat_speed;

		// 経験値
		gauge = windowTransform.FindChild("expGauge").GetComponent<GaugeNGUI>();
	}

	// Use this for initialization
	void Start() {
		// 経験値ゲージ
		int exp = LoadDataBase<UserCatDeckData>.Instance.dbDataCatPowerUp.getValue<int>("cat_exp", 0);
		int minExp = LoadDataBase<UserCatDeckData>.Instance.dbDataCatPowerUp.getValue<int>("cat_now_min_exp", 0);
		int maxExp = LoadDataBase<UserCatDeckData>.Instance.dbDataCatPowerUp.getValue<int>("cat_now_max_exp", 0);
		// The gauge shows progress within the current level: cat_exp 150, min 100 and max 300 give
		// a maximum of 200 and a value of 50; missing keys read as 0.
		gauge.setMaxValue(maxExp - minExp);
		gauge.setValue(exp - minExp);
	}

	public void close()
	{
		// The callback runs before the window is destroyed, and a null callback just closes it.
		if (closeCallback != null) {
			closeCallback();
		}

		Destroy(gameObject);
	}
}
