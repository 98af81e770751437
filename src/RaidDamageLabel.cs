using UnityEngine;

public class RaidDamageLabel : scrollButton {

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Awake () {
		
		//親を呼ぶ
		base.Awake ();
	}

	/// <summary>
	/// データをセット
	/// </summary>
	/// <param name="userRaidDamageData">User raid damage data.</param>
	public void Init(UserRaidDamageData userRaidDamageData) {

		//名前の表示
		UILabel userText = gameObject.transform.FindChild ("userText").GetComponent<UILabel> ();
		userText.text = userRaidDamageData.user_name;
		
		//ダメージの表示
		UILabel damageText = gameObject.transform.FindChild ("damageText").GetComponent<UILabel> ();
		damageText.text = userRaidDamageData.damage.ToString() + "ダメージ";
	}
}
