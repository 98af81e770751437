/*
 * Fills a cat card prefab from a DeckEditDB.USER_CAT record. The static factory instantiates the
 * prefab and immediately runs InitCatData, so the card is populated before Start. InitCatData
 * keeps the record for UserCat and shows exactly one matching child in each of the frame, weapon
 * and mood groups. It also writes the stat labels, requests the face sprite, scales the HP gauge
 * and, when a "Status" child exists, fills its extra labels. The three DispExclusive helpers share
 * one pattern: they walk a name-to-value map and activate only the child whose value equals the
 * selection.
 */
using UnityEngine;
using System.Collections.Generic;

public class NekonabeCat : MonoBehaviour
{
	/// <summary>
	/// Stays null until InitCatData runs.
	/// </summary>
	private DeckEditDB.USER_CAT _userCat = null;
	
	public DeckEditDB.USER_CAT UserCat {get{return _userCat;}}
	
	public static GameObject Instantiate(GameObject prefab, DeckEditDB.USER_CAT userCat)
	{
		GameObject instance = Instantiate(prefab) as GameObject;
		NekonabeCat script = instance.transform.gameObject.GetComponent<NekonabeCat>();
		script.InitCatData(userCat);
		return instance;
	}
	
	private void InitCatData(DeckEditDB.USER_CAT userCat)
	{
		//共通のデータ
		_userCat = userCat;
		
		//背景フレームの切り替え
		Dictionary<string, ElementConst> frameList = new Dictionary<string, ElementConst>();
		frameList.Add("frameFire"  , ElementConst.ELEMENT_TYPE_FIRE ) ;
		frameList.Add("frameWater" , ElementConst.ELEMENT_TYPE_WATER) ;
		frameList.Add("frameWind"  , ElementConst.ELEMENT_TYPE_WIND ) ;
		frameList.Add("frameShine" , ElementConst.ELEMENT_TYPE_SHINE) ;
		frameList.Add("frameDark"  , ElementConst.ELEMENT_TYPE_DARK ) ;
		
		//武器アイコンの切り替え
		Dictionary<string, CatWeaponConst> weaponList = new Dictionary<string, CatWeaponConst>();
		weaponList.Add("hammer", CatWeaponConst.CAT_WEAPON_TYPE_STRIKE) ;
		weaponList.Add("sword" , CatWeaponConst.CAT_WEAPON_TYPE_SLASH ) ;
		weaponList.Add("arrow" , CatWeaponConst.CAT_WEAPON_TYPE_SHOOT ) ;
		weaponList.Add("magic" , CatWeaponConst.CAT_WEAPON_TYPE_MAGIC ) ;
		
		//ムードアイコンの切り替え
		Dictionary<string,int> moodList = new Dictionary<string, int>();
		moodList.Add("mood1", 1) ;
		moodList.Add("mood2", 2) ;
		moodList.Add("mood3", 3) ;
		moodList.Add("mood4", 4) ;
		moodList.Add("mood5", 5) ;
		
		//各UIパーツの表示切替
		DispExclusiveElement     (gameObject                             , frameList, (ElementConst)userCat.element) ;
		DispExclusiveWeapon      (transform.FindChild("iconWeapon").gameObject, weaponList,    (CatWeaponConst)userCat.weapon_type);
		DispExclusiveMood        (transform.FindChild("iconMood").gameObject  , moodList,                               userCat.mood) ;
		DispText(gameObject, "textAttack" , userCat.cat_atk  );
		DispText(gameObject, "textSpeed"  , userCat.cat_speed);
		DispText(gameObject, "textLevel"  , userCat.cat_lv   );
		
		//猫画像設定
		var sprCatObj = gameObject.transform.FindChild("sprCat").gameObject;
		UI2DSprite sprCat = sprCatObj.GetComponent<UI2DSprite>();
		// The sprite is assigned whenever Util.getFaceSprite invokes the delegate, which reaches
		// the component through the captured sprCat.
		Util.getFaceSprite(userCat.cat_id, delegate(Sprite sp)
		{
			sprCat.sprite2D = sp;
		}, "m");
		
		//HP表示の初期設定
		float hpRatio = (float)userCat.cat_hp/(float)userCat.cat_max_hp;
		transform.FindChild("barHP").FindChild("hpGauge").transform.localScale = new Vector3(hpRatio, 1.0f);
		
		//↓ビルドインの猫用
		var statusTransform = gameObject.transform.FindChild("Status");
		// Only prefabs that contain a "Status" child get these labels. The bonus values are
		// prefixed by string concatenation, so 15 becomes "+15".
		if(statusTransform != null) {
			DispText(statusTransform.gameObject, "textStatusAttack", userCat.cat_atk);
			DispText(statusTransform.gameObject, "textStatusAttackPlus", "+"+userCat.cat_atk_camera_plus);
			DispText(statusTransform.gameObject, "textStatusHP"    , userCat.cat_max_hp);
			DispText(statusTransform.gameObject, "textStatusHPPlus"    , "+"+userCat.cat_max_hp_camera_plus);
		}
	}
	
	/// <summary>
	/// The named child must exist and carry a UILabel. The int overload just forwards
	/// num.ToString().
	/// </summary>
	private void DispText(GameObject obj, string name, string str) {
		GameObject textObj = obj.transform.FindChild(name).gameObject;
		UILabel label = textObj.GetComponent<UILabel>();
		label.text = str;
	}
	
	private void DispText(GameObject obj, string name, int num) {
		DispText(obj, name, num.ToString());
	}

	private void DispExclusiveElement(GameObject obj,Dictionary<string,ElementConst> dict, ElementConst sel)
	{
		foreach(KeyValuePair<string,ElementConst> pair in dict)	{
			var child = obj.transform.FindChild(pair.Key);
			if(child != null)	{
				child.gameObject.SetActive(pair.Value == sel);
			}
		}
	}
	
	private void DispExclusiveWeapon(GameObject obj,Dictionary<string, CatWeaponConst> dict, CatWeaponConst sel)
	{
		foreach(KeyValuePair<string, CatWeaponConst> pair in dict)	{
			var child = obj.transform.FindChild(pair.Key);
			if(child != null)	{
				child.gameObject.SetActive(pair.Value == sel);
			}
		}
	}
	
	private void DispExclusiveMood(GameObject obj,Dictionary<string, int> dict, int mood)
	{
		// Mood values are bucketed in threes: 1–3→1, 4–6→2, 7–9→3, 10–12→4, and anything else,
		// including 0, negatives and values above 12, falls to 5. For example, mood 8 gives
		// selMood 3 and activates only "mood3".
		int selMood = 1 ;
		switch(mood)	{
		case 1:
		case 2:
		case 3:
			selMood = 1 ;
			break;
		case 4:
		case 5:
		case 6:
			selMood = 2 ;
			break;
		case 7:
		case 8:
		case 9:
			selMood = 3 ;
			break;
		case 10:
		case 11:
		case 12:
			selMood = 4 ;
			break;
		default:
			selMood = 5 ;
			break;
		}
		
		foreach(KeyValuePair<string, int> pair in dict)	{
			var child = obj.transform.FindChild(pair.Key);
			if(child != null)	{
				child.gameObject.SetActive(pair.Value == selMood);
			}
		}
	}
	// Use this for initialization
	void Start ()
	{		
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
