/*
 * Drives one cat card in a scrolling reserve list: InitCatData fills the labels, icons, HP bar, ID
 * properties and lock button from a DeckEditDB.USER_CAT record and clears the loaded flag. Then
 * DispCat, called on later frames, loads the photo and background sprite once the card's x
 * position is below 7.5 or the load is forced. After that it sets the flag, so later calls return
 * at once. DeckStatusUpdate changes only the dimming and deck badges, and only after that load.
 * editMode picks the NEKONABE layout or the other layout in every step. Toggling the lock sends a
 * lock-status request through the shared database accessor.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ReserveCat : scrollButton
{
	/// <summary>
	/// World x position threshold: DispCat loads the images only for cards whose x is less than
	/// this, unless forced.
	/// </summary>
	private const float resorceLoadPos = 7.5f;

	public ReserveZone.EDIT_MODE editMode;

	private ElementConst    _catElement;
	private RarityConst     _catRarity;
	private DeckEditLockButton _deckEditLockButton;

	/// <summary>
	/// InitCatData clears this and DispCat or DispCat_Nekonabe sets it, so a card reused for
	/// another cat loads its images again.
	/// </summary>
	private bool	_flgResourceLoaded = false;
	
	//============================================================
	// member
	//============================================================

	public Action OnLockEnd = () => {};

	//============================================================
	// Property
	//============================================================
	//============================================================
	// プロパティ
	//============================================================
	public int CAT_ID
	{
		get;set;
	}
	public int CAT_CHARA_ID
	{
		get;set;
	}
	public int USER_CAT_ID
	{
		get;set;
	}
	public int DECK_NO
	{
		get;set;
	}
	public int DECK_ORDER
	{
		get;set;
	}
	public int NEKONABE_ORDER
	{
		get;set;
	}
	/// <summary>
	/// Reads and writes the active state of the "Check" child; InitCatData sets it in NEKONABE
	/// mode, and while it is on, lock clicks are ignored.
	/// </summary>
	public bool Check
	{
		get{
			GameObject check = transform.FindChild("Check").gameObject;
			return check.activeSelf;
		}
		set{
			GameObject check = transform.FindChild("Check").gameObject;
			check.SetActive(value);
		}
	}

	/// <summary>
	/// Passes the touch state on to the info button and the lock button; _deckEditLockButton is
	/// only found in InitCatData, so set this after that call.
	/// </summary>
	public override bool TOUCH_ENABLE{
		get{return base.TOUCH_ENABLE;}
		set{
			base.TOUCH_ENABLE = value;
			var info = transform.FindChild("btnInfo").gameObject.GetComponent<DeckEditCatInfoButton>();
			info.TOUCH_ENABLE = value;
			_deckEditLockButton.EnableTouch = value;
		}
	}
	public bool ShowNotPartyLabel
	{
		set{
			GameObject not_party_label = transform.FindChild("notPartyLabel").gameObject;
			not_party_label.SetActive(value);
		}
	}

	/// <summary>
	/// Reads the lock button's state, so it also depends on InitCatData having found that button.
	/// </summary>
	public bool IsLock{
		get{return _deckEditLockButton.IsLock;}
	}

	public bool flgResourceLoaded { get{ return _flgResourceLoaded; } }

	//============================================================
	// public 関数
	//============================================================
	
	public static GameObject Instantiate(GameObject prefab, DeckEditDB.USER_CAT userCat, ReserveZone.EDIT_MODE mode = ReserveZone.EDIT_MODE.NEKONABE)
	{
		// The single-argument call resolves to Unity's Object.Instantiate, and editMode is set
		// before InitCatData because InitCatData branches on it.
		GameObject obj = (GameObject)Instantiate (prefab);
		ReserveCat script = obj.transform.gameObject.GetComponent<ReserveCat> ();
		script.editMode = mode;
		script.InitCatData (userCat);
		return obj;
	}
	public static GameObject InstantiateReuse(GameObject prefabObj, DeckEditDB.USER_CAT userCat, ReserveZone.EDIT_MODE mode = ReserveZone.EDIT_MODE.NEKONABE)
	{
		if (prefabObj == null) {
			return Instantiate (prefabObj, userCat, mode);
		}
		// Fills the existing card in place instead of cloning it, and InitCatData clears the
		// loaded flag so DispCat redraws it.
		GameObject obj = prefabObj;
		ReserveCat script = obj.transform.gameObject.GetComponent<ReserveCat> ();
		script.editMode = mode;
		script.InitCatData (userCat);
		return obj;
	}
	public void InitCatData(DeckEditDB.USER_CAT userCat)
	{
		// Each key is a child name and each value is the element it shows; both frame variants of
		// the cat's element are turned on together.
		Dictionary<string, ElementConst> dictElementFrame = new Dictionary<string, ElementConst> (){
			{"frameFire1",	ElementConst.ELEMENT_TYPE_FIRE},
			{"frameWater1",	ElementConst.ELEMENT_TYPE_WATER},
			{"frameWind1",	ElementConst.ELEMENT_TYPE_WIND},
			{"frameShine1",	ElementConst.ELEMENT_TYPE_SHINE},
			{"frameDark1",	ElementConst.ELEMENT_TYPE_DARK},
			{"frameFire2",	ElementConst.ELEMENT_TYPE_FIRE},
			{"frameWater2",	ElementConst.ELEMENT_TYPE_WATER},
			{"frameWind2",	ElementConst.ELEMENT_TYPE_WIND},
			{"frameShine2",	ElementConst.ELEMENT_TYPE_SHINE},
			{"frameDark2",	ElementConst.ELEMENT_TYPE_DARK},
		};
		Dictionary<string, ElementConst> dictElementIcon = new Dictionary<string, ElementConst> (){
			{"fire",ElementConst.ELEMENT_TYPE_FIRE},
			{"water",ElementConst.ELEMENT_TYPE_WATER},
			{"wind",ElementConst.ELEMENT_TYPE_WIND},
			{"shine",ElementConst.ELEMENT_TYPE_SHINE},
			{"dark",ElementConst.ELEMENT_TYPE_DARK},
		};
		Dictionary<string, CatWeaponConst> dictWeapon = new Dictionary<string, CatWeaponConst> (){
			{"hammer",CatWeaponConst.CAT_WEAPON_TYPE_STRIKE},
			{"sword",CatWeaponConst.CAT_WEAPON_TYPE_SLASH},
			{"arrow",CatWeaponConst.CAT_WEAPON_TYPE_SHOOT},
			{"magic",CatWeaponConst.CAT_WEAPON_TYPE_MAGIC},
		};
		Dictionary<string, RarityConst> dictRarity = new Dictionary<string, RarityConst> (){
			{"N",RarityConst.RARITY_N},
			{"R",RarityConst.RARITY_R},
			{"SR",RarityConst.RARITY_SR},
			{"UR",RarityConst.RARITY_UR},
		};
		// Icon names mapped to the mood buckets 1 to 5 that DispExclusiveMood computes from the
		// raw mood value.
		Dictionary<string, int> dictMood = new Dictionary<string, int> (){
			{"mood1",1},
			{"mood2",2},
			{"mood3",3},
			{"mood4",4},
			{"mood5",5},
		};
		// The element frames are direct children of the card root, while the other icon groups
		// have their own parent objects.
		DispExclusiveElement (gameObject, dictElementFrame, (ElementConst)userCat.element);
		DispExclusiveElement (transform.FindChild ("iconElement").gameObject, dictElementIcon, (ElementConst)userCat.element);
		DispExclusiveWeapon (transform.FindChild ("iconWeapon").gameObject, dictWeapon, (CatWeaponConst)userCat.weapon_type);
		DispExclusiveRarity(transform.FindChild ("iconRarity").gameObject, dictRarity, (RarityConst)userCat.cat_rarity);
		DispExclusiveMood (transform.FindChild ("iconMood").gameObject, dictMood, userCat.mood);
		DispText (gameObject, "textLevel", userCat.cat_lv);
		// The plain number is shown in NEKONABE mode or when there is no bonus; otherwise, attack
		// 120 with a bonus of 30 shows "120(+30)". The text turns green whenever the bonus is
		// above 0.
		if(userCat.cat_atk_camera_plus == 0 || editMode == ReserveZone.EDIT_MODE.NEKONABE){
			DispText (gameObject, "textAttack", userCat.cat_atk, userCat.cat_atk_camera_plus>0);
		}else{
			DispText (gameObject, "textAttack", userCat.cat_atk + "(+" + userCat.cat_atk_camera_plus + ")", userCat.cat_atk_camera_plus>0);
		}
		if(userCat.cat_max_hp_camera_plus == 0 || editMode == ReserveZone.EDIT_MODE.NEKONABE){
			DispText (gameObject, "textHpMax", userCat.cat_max_hp, userCat.cat_max_hp_camera_plus>0);
		}else{
			DispText (gameObject, "textHpMax", userCat.cat_max_hp + "(+" + userCat.cat_max_hp_camera_plus + ")", userCat.cat_max_hp_camera_plus>0);
		}

		//mode毎に上2テキストによる表示分け
		if (editMode == ReserveZone.EDIT_MODE.NEKONABE){
			// NEKONABE mode shows the bonuses in their own "+N" labels instead of inside the main
			// text.
			DispText (gameObject, "textAttackPlus", "+" + userCat.cat_atk_camera_plus.ToString());
			DispText (gameObject, "textHpMaxPlus", "+" + userCat.cat_max_hp_camera_plus.ToString());
			Check = userCat.nekonabe_order > 0;
		}else{
			DispText (gameObject, "textSpeed", userCat.cat_speed);
			DispText (gameObject, "textHp", userCat.cat_hp);
		}
		// The awake level row appears only for a level of 1 or more.
		if(userCat.cat_awake_lv > 0){
			AwakeLevelObject.SetActive(true);
			AwakeLevelText.text = userCat.cat_awake_lv.ToString();
		}else{
			AwakeLevelObject.SetActive(false);
		}

		// HPバー
		float ratio    = (float)userCat.cat_hp / (float)userCat.cat_max_hp;
		Transform obj = gameObject.transform.FindChild ("barHP/bar");
		UI2DSprite sp = obj.GetComponent ("UI2DSprite") as UI2DSprite;
		sp.transform.localScale = new Vector3 (ratio, 1f, 1f);

		// Kept on the card so DispCat, DeckStatusUpdate and the lock handler can use them after
		// the record is gone.
		CAT_ID 		= userCat.cat_id;
		CAT_CHARA_ID 		= userCat.cat_chara_id;
		USER_CAT_ID = userCat.user_cat_id;
		DECK_NO 	= userCat.deck_no;
		DECK_ORDER	= userCat.deck_order;
		NEKONABE_ORDER = userCat.nekonabe_order;
		_catElement  = (ElementConst)userCat.element;
		_catRarity   = (RarityConst)userCat.cat_rarity;

		//button lock
		if(_deckEditLockButton==null){
			_deckEditLockButton = gameObject.GetComponentInChildren<DeckEditLockButton>();
		}
		_deckEditLockButton.ShowButton(userCat.lock_status);
		_deckEditLockButton.ShowFrame((ElementConst)userCat.element);
		// Assigned instead of added, so reusing the card does not stack handlers. The click sends
		// the flipped status and flips the button at once, without waiting for the server reply,
		// then calls OnLockEnd.
		_deckEditLockButton.OnClick = ()=>{
			if(!Check){
				SetLockStatus(USER_CAT_ID, !_deckEditLockButton.IsLock);
				_deckEditLockButton.ShowButton(!_deckEditLockButton.IsLock);
				OnLockEnd();
			}
		};

		// The camera icon shows when the sum of the attack, HP and speed bonuses is above 0;
		// NEKONABE mode leaves it as it is.
		if (editMode != ReserveZone.EDIT_MODE.NEKONABE) {
			gameObject.transform.FindChild("iconCamera").gameObject.SetActive((userCat.cat_atk_camera_plus + userCat.cat_max_hp_camera_plus + userCat.cat_speed_camera_plus) > 0);
		}

		// Cleared last, so the next DispCat call loads the images for this record's cat.
		_flgResourceLoaded = false;
	}

	//============================================================
	// private 関数
	//============================================================
	private void DispText(GameObject obj, string name, string str, bool camBonus = false){
		GameObject namesp = obj.transform.FindChild(name).gameObject;
		UILabel text = namesp.GetComponent<UILabel> ();
		text.text = str;
		if (camBonus)
			text.color = new Color (0.20784314f, 0.8666667f, 0f);
		else
			text.color = Color.black;
	}
	private void DispText(GameObject obj, string name, int num, bool camBonus = false){
		DispText (obj, name, num.ToString (), camBonus);
	}
	/// <summary>
	/// Turns on only the children whose mapped value equals sel and turns off the rest; names not
	/// found under obj are skipped.
	/// </summary>
	private void DispExclusiveElement(GameObject obj, Dictionary<string, ElementConst> dict, ElementConst sel)
	{
		foreach(KeyValuePair<string, ElementConst> kv in dict){
			Transform t = obj.transform.FindChild (kv.Key);
			if (t != null) {
				bool f = (kv.Value == sel);
				t.gameObject.SetActive (f);
			}
		}
	}
	/// <summary>
	/// Same exclusive toggle, keyed by weapon type.
	/// </summary>
	private void DispExclusiveWeapon(GameObject obj, Dictionary<string, CatWeaponConst> dict, CatWeaponConst sel)
	{
		foreach(KeyValuePair<string, CatWeaponConst> kv in dict){
			Transform t = obj.transform.FindChild (kv.Key);
			if (t != null) {
				bool f = (kv.Value == sel);
				t.gameObject.SetActive (f);
			}
		}
	}
	/// <summary>
	/// Same exclusive toggle, keyed by rarity.
	/// </summary>
	private void DispExclusiveRarity(GameObject obj, Dictionary<string, RarityConst> dict, RarityConst sel)
	{
		foreach(KeyValuePair<string, RarityConst> kv in dict){
			Transform t = obj.transform.FindChild (kv.Key);
			if (t != null) {
				bool f = (kv.Value == sel);
				t.gameObject.SetActive (f);
			}
		}
	}
	private void DispExclusiveMood (GameObject obj, Dictionary<string, int> dict, int mood)
	{
		// Groups mood into buckets of three: 1–3 gives 1, 4–6 gives 2, 7–9 gives 3, 10–12 gives 4,
		// and any other value, 0 and negatives included, gives 5. For example, mood 8 shows
		// "mood3".
		int n = 1;
		switch (mood) {
		case 1:
		case 2:
		case 3:
			n = 1;
			break;
		case 4:
		case 5:
		case 6:
			n = 2;
			break;
		case 7:
		case 8:
		case 9:
			n = 3;
			break;
		case 10:
		case 11:
		case 12:
			n = 4;
			break;
		default:
			n = 5;
			break;
		}
		foreach(KeyValuePair<string, int> kv in dict){
			Transform t = obj.transform.FindChild (kv.Key);
			if (t != null) {
				bool f = (kv.Value == n);
				t.gameObject.SetActive (f);
			}
		}
	}

	//============================================================
	// フレーム処理
	//============================================================
	public bool DispCat(int deckSelect, bool forced = false, bool check = false){
		if (_flgResourceLoaded) {
			return true;
		}
		Vector3 pos = gameObject.transform.position;
		if (( pos.x < resorceLoadPos ) || forced) {
			// NEKONABE mode gives control to DispCat_Nekonabe, which still depends on this
			// position check.
			if(editMode == ReserveZone.EDIT_MODE.NEKONABE){
				return DispCat_Nekonabe (deckSelect, forced, check);
			}

			// Rows are N, R and SR rarity, and columns follow the element order fire, water, wind,
			// shine, dark.
			Sprite[,] sprs = new Sprite[3, 5] {
				{ FireN, WaterN, WindN, ShineN, DarkN },
				{ FireR, WaterR, WindR, ShineR, DarkR },
				{ FireSR, WaterSR, WindSR, ShineSR, DarkSR },
			};
			// Set before the photo request starts, so a repeat call while the photo is loading
			// does not request it again.
			_flgResourceLoaded = true;

			GameObject objCat = gameObject.transform.FindChild ("sprCat").gameObject;
			UI2DSprite sprCat = objCat.GetComponent ("UI2DSprite") as UI2DSprite;
			// The callback keeps the photo only if the ID read from its texture still matches
			// CAT_ID, so a photo that arrives after the card has been reused for another cat is
			// dropped.
			Util.getPhotoSprite(CAT_ID, (Sprite sp)=>{
				if(sp != null && CAT_ID == Util.getIdFromPhotoSprite(sp.texture)){
					sprCat.sprite2D = sp;
				}
			});
			// Dimmed and half-transparent when the cat is in a deck or check is set.
			if ( (DECK_NO > 0) || check ) {
				sprCat.color = new Color (0.1f, 0.1f, 0.1f, 0.5f);
			} else {
				sprCat.color = new Color (1f, 1f, 1f, 1f);
			}

			GameObject objBack = gameObject.transform.FindChild ("sprBack").gameObject;
			UI2DSprite sprBack = objBack.GetComponent ("UI2DSprite") as UI2DSprite;
			// Row is min(rarity, 3) − 1 and column is element − 1, so a rarity value of 4 or more
			// uses the SR row. For example, rarity 2 and element 3 pick WindR.
			sprBack.sprite2D = sprs [Mathf.Min((int)_catRarity, sprs.GetLength(0)) - 1, (int)_catElement - 1];

			// At most one badge shows, for DECK_NO 1 to 4; 0 or any other value hides them all.
			Transform deckNo = gameObject.transform.FindChild ("DeckNo");
			deckNo.transform.FindChild ("SprDeck1").gameObject.SetActive (DECK_NO == 1);
			deckNo.transform.FindChild ("SprDeck2").gameObject.SetActive (DECK_NO == 2);
			deckNo.transform.FindChild ("SprDeck3").gameObject.SetActive (DECK_NO == 3);
			deckNo.transform.FindChild ("SprDeck4").gameObject.SetActive (DECK_NO == 4);
			ShowNotPartyLabel = check;
			return true;
		}
		return false;
	}
	/// <summary>
	/// Has no position check of its own, so a direct call always loads. It shows the optional
	/// selected wall instead of dimming, and hides every deck badge.
	/// </summary>
	public bool DispCat_Nekonabe(int deckSelect, bool forced = false, bool check = false){
		Sprite[,] sprs = new Sprite[3, 5] {
			{ FireN, WaterN, WindN, ShineN, DarkN },
			{ FireR, WaterR, WindR, ShineR, DarkR },
			{ FireSR, WaterSR, WindSR, ShineSR, DarkSR },
		};
		_flgResourceLoaded = true;

		GameObject objCat = gameObject.transform.FindChild ("sprCat").gameObject;
		UI2DSprite sprCat = objCat.GetComponent ("UI2DSprite") as UI2DSprite;
		Util.getPhotoSprite(CAT_ID, (Sprite sp)=>{
			if(sp != null && CAT_ID == Util.getIdFromPhotoSprite(sp.texture)){
				sprCat.sprite2D = sp;
			}
		});
		// The card may have no SelectedWall child; then this step is skipped.
		Transform selectedWall = gameObject.transform.FindChild("SelectedWall");
		if(selectedWall != null){
			bool selected_wall_flg = false;
			if ( NEKONABE_ORDER > 0 || check ) {
				selected_wall_flg = true;
			}  
			selectedWall.gameObject.SetActive(selected_wall_flg);
		}

		GameObject objBack = gameObject.transform.FindChild ("sprBack").gameObject;
		UI2DSprite sprBack = objBack.GetComponent ("UI2DSprite") as UI2DSprite;
		sprBack.sprite2D = sprs [Mathf.Min((int)_catRarity, sprs.GetLength(0)) - 1, (int)_catElement - 1];

		Transform deckNo = gameObject.transform.FindChild ("DeckNo");
		deckNo.transform.FindChild ("SprDeck1").gameObject.SetActive (false);
		deckNo.transform.FindChild ("SprDeck2").gameObject.SetActive (false);
		deckNo.transform.FindChild ("SprDeck3").gameObject.SetActive (false);
		deckNo.transform.FindChild ("SprDeck4").gameObject.SetActive (false);
		ShowNotPartyLabel = check;
		return true;
	}

	/// <summary>
	/// Updates dimming, badges and the not-party label after a deck change; before the first load
	/// it does nothing and returns false, and DispCat applies the same state later.
	/// </summary>
	public bool DeckStatusUpdate(bool check = false){
		if (_flgResourceLoaded) {
			GameObject objCat = gameObject.transform.FindChild ("sprCat").gameObject;
			UI2DSprite sprCat = objCat.GetComponent ("UI2DSprite") as UI2DSprite;
			if ( (DECK_NO > 0) || check ) {
				sprCat.color = new Color (0.1f, 0.1f, 0.1f, 0.5f);
			} else {
				sprCat.color = new Color (1f, 1f, 1f, 1f);
			}

			Transform deckNo = gameObject.transform.FindChild ("DeckNo");
			deckNo.transform.FindChild ("SprDeck1").gameObject.SetActive (DECK_NO == 1);
			deckNo.transform.FindChild ("SprDeck2").gameObject.SetActive (DECK_NO == 2);
			deckNo.transform.FindChild ("SprDeck3").gameObject.SetActive (DECK_NO == 3);
			deckNo.transform.FindChild ("SprDeck4").gameObject.SetActive (DECK_NO == 4);
			ShowNotPartyLabel = check;
			return true;
		}
		return false;
	}
	//============================================================
	// Sprite
	//============================================================
	public Sprite FireN;
	public Sprite FireR;
	public Sprite FireSR;
	public Sprite WaterN;
	public Sprite WaterR;
	public Sprite WaterSR;
	public Sprite WindN;
	public Sprite WindR;
	public Sprite WindSR;
	public Sprite ShineN;
	public Sprite ShineR;
	public Sprite ShineSR;
	public Sprite DarkN;
	public Sprite DarkR;
	public Sprite DarkSR;

	/// <summary>
	/// Row and label shown by InitCatData when the awake level is above 0.
	/// </summary>
	public GameObject AwakeLevelObject;
	public UILabel AwakeLevelText;

    /// <summary>
    /// Sends the lock change as 1 or 0 with the session UUID. The loading overlay is shown first
    /// and hidden in the callback, whatever the result.
    /// </summary>
    private void SetLockStatus(int userCatId, bool isLock)
	{
        Hashtable arg = new Hashtable ();
        arg.Add ("uniqueID"  , SceneBase.UUID);
        arg.Add ("userCatId" , userCatId);
        arg.Add ("lockStatus", isLock ? 1 : 0);
        NowLoading.setVisible(true, false);
        SceneBase.dbAccesser.loadStart ("setLockStatus", "DeckEdit", arg, (DBResult res)=>{
            NowLoading.setVisible(false, false);
        }, true, false);
    }
}
