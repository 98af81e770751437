/*
 * Holds one enemy's battle state. The constructor copies fixed stats and parses three
 * comma-separated integer tables. It also decides from the weapon type whether the enemy fights at
 * the front, and marks it as a cat when its ID minus DIF_ENEMY_CAT_ID appears in BattleData's
 * enemyCatID list. Afterwards only position, HP and the buff values change, through setters. HP is
 * clamped to 0..maxHp, the attack multiplier to 0..10 and the speed bonus to -1..10.
 */
using UnityEngine;
using System.Collections.Generic;

public class DogStatus {

	/// <summary>
	/// Offset between enemy IDs and cat IDs: dog 50003 matches an enemyCatID entry of "3".
	/// </summary>
	public const int DIF_ENEMY_CAT_ID = 50000;
	/// <summary>
	/// Bounds applied by setAtkPlusPer and setSpeedPlusValue; the barrier value has no such bound.
	/// </summary>
	private const float ATK_PLUS_MAX = 10;
	private const float SPEED_PLUS_MAX = 10;
	private const float SPEED_PLUS_MIN = -1;

	private Vector3 _pos;		//場所

	private int _dogID;			//犬種別ID
	private int _maxHp;			//最大HP
	private int _hp;			//HP
	private int _atk;			//攻撃力
	private ElementConst _element;			//属性タイプ
	private DogWeaponConst _weaponType;		//ダメージ種別
	/// <summary>
	/// Filled in the constructor from comma-separated strings; the getters hand out these same
	/// arrays, so callers can change their contents.
	/// </summary>
	private int[] _waitTable;
	private int[] _skillTable;
	private int[] _skillPerTable;
	/// <summary>
	/// Neutral defaults until a setter runs: multiplier 1, speed bonus 0, barrier 1.
	/// </summary>
	private float _atkPlusPer = 1.0f;
	private float _speedPlusValue = 0f;
	private float _barrierPer = 1.0f;

	/// <summary>
	/// Guards stay NONE until setWeaponGuard or setElementGuard is called.
	/// </summary>
	private CatWeaponConst _weaponGuardType = CatWeaponConst.CAT_WEPONE_TYPE_NONE;	//ねこガード：武器
	private ElementConst _elementGuardType = ElementConst.ELEMENT_TYPE_NONE;		//ねこガード：属性

	private DogSizeConst _size;			//てき大きさ

	private bool _isFront;

	private int _bossSts;
	private DropStatus _dropStatus;
	private DropItemStatus _dropItemStatus;

	private int _tradeHp;	//連携HP
	private int _tradeCnt;	//連携回数
	private int _tradePer;	//連携タイプ
	private int _eventPoint;	//イベントポイント

	private bool _isCat;

	#region
	public Vector3 pos {
		get {
			return _pos;
		}
	}
	public int dogID {
		get {
			return _dogID;
		} 
	}
	public int maxHp {
		get {
			return _maxHp;
		} 
	}
	public int hp {
		get {
			return _hp;
		} 
	}
	public int atk {
		get {
			return _atk;
		} 
	}
	public ElementConst element {
		get {
			return _element;
		} 
	}
	public DogWeaponConst weaponType {
		get {
			return _weaponType;
		} 
	}
	public int[] waitTable {
		get {
			return _waitTable;
		} 
	}
	public int[] skillTable {
		get {
			return _skillTable;
		} 
	}
	public int[] skillPerTable {
		get {
			return _skillPerTable;
		} 
	}
	public DogSizeConst size {
		get {
			return _size;
		}
	}
	/// <summary>
	/// Only a status value of exactly 1 counts as a boss.
	/// </summary>
	public bool isBoss {
		get {
			return _bossSts == 1;
		}
	}
	public DropStatus dropStatus {
		get {
			return _dropStatus;
		}
	}
	public DropItemStatus dropItemStatus {
		get {
			return _dropItemStatus;
		}
	}

	public int tradeHp {
		get {
			return _tradeHp;
		}
	}
	public int tradeCnt {
		get {
			return _tradeCnt;
		}
	}
	public int tradePer {
		get {
			return _tradePer;
		}
	}
	public int eventPoint {
		get {
			return _eventPoint;
		}
	}

	public bool isFront {
		get {
			return _isFront;
		}
	}

	/// <summary>
	/// True while HP is above zero; setHp clamps at 0, so an enemy brought down through setHp reads
	/// exactly 0.
	/// </summary>
	public bool isSurvive {
		get {
			return _hp > 0;
		}
	}

	public bool isCat {
		get {
			return _isCat;
		}
	}

	public float atkPlusPer {
		get {
			return _atkPlusPer;
		} 
	}
	public float speedPlusValue {
		get {
			return _speedPlusValue;
		} 
	}
	public float barrierPer {
		get {
			return _barrierPer;
		} 
	}
	public CatWeaponConst weaponGuardType {
		get {
			return _weaponGuardType;
		} 
	}
	public ElementConst elementGuardType {
		get {
			return _elementGuardType;
		}
	}
	#endregion

	/*
	 * constructor
	 */
	public DogStatus(int dogID, int hp, int atk
		, ElementConst element, DogWeaponConst weaponType
		, string waitTable, string skillTable, string skillPerTable
		, DogSizeConst size
		, int bossSts, DropStatus dropStatus, DropItemStatus dropItemStatus
		, int tradeHp, int tradeCnt, int tradePer
		, int eventPoint
		){
		
		_pos = Vector3.zero;			//位置初期化
		_dogID = dogID;
		// Starts at full HP; this maxHp stays fixed and later caps setHp.
		_maxHp = hp;
		_hp = hp;
		_atk = atk;
		_size = size;
		_element = element;
		_weaponType = weaponType;
		_bossSts = bossSts;

		//連携
		_tradeHp = tradeHp;
		_tradeCnt = tradeCnt;
		_tradePer = tradePer;

		//csvで読み込んだ配列を変換してstatus情報を作成する
		//カンマ区切りの文字列を切り分けて待機時間テーブル情報を作成
		string[] table = waitTable.Split(',');
		List<int> numList = new List<int>();
		foreach(string t in table)
			numList.Add(int.Parse(t));
		this._waitTable = numList.ToArray();

		//カンマ区切りの文字列を切り分けてリーダースキルテーブル情報を作成
		string[] tableLS = skillTable.Split(',');
		List<int> numListLS = new List<int>();
		foreach(string t in tableLS)
			numListLS.Add(int.Parse(t));
		this._skillTable = numListLS.ToArray();

		//カンマ区切りの文字列を切り分けてスキル確率テーブル情報を作成
		string[] tableLSP = skillPerTable.Split(',');
		List<int> numListLSP = new List<int>();
		foreach(string t in tableLSP)
			numListLSP.Add(int.Parse(t));
		this._skillPerTable = numListLSP.ToArray();

		//ドロップ情報追加
		_dropStatus = dropStatus;
		_dropItemStatus = dropItemStatus;
		_eventPoint = eventPoint;
		Debug.Log("_eventPoint:" + _eventPoint);


		//敵の種類によって近接・遠隔に分ける
		switch( _weaponType ){
			case DogWeaponConst.DOG_WEAPON_TYPE_HAMMER:
			case DogWeaponConst.DOG_WEAPON_TYPE_SWORD: 
			case DogWeaponConst.DOG_WEAPON_TYPE_HARISEN:
				_isFront = true;
				break;
			case DogWeaponConst.DOG_WEAPON_TYPE_BALL:
			case DogWeaponConst.DOG_WEAPON_TYPE_DISC:
			case DogWeaponConst.DOG_WEAPON_TYPE_MAGIC:
				_isFront = false;
				break;	
			default:
				_isFront = true;
				break;
		}			

		// A null list leaves _isCat false; every entry is parsed, so a non-numeric entry throws.
		if (LoadDataBase<global::BattleData>.Instance.enemyCatID != null) {
			foreach (string s in LoadDataBase<global::BattleData>.Instance.enemyCatID) {
				if (int.Parse(s) == dogID - DIF_ENEMY_CAT_ID) {
					_isCat = true;
				}
			}
		}

	}

	//攻撃力UP（乗算）
	public void setAtkPlusPer(float atkPlusPer){
		// Stored as a multiplier: 12 becomes 10 and -0.5 becomes 0.
		_atkPlusPer = atkPlusPer;
		if (_atkPlusPer > ATK_PLUS_MAX) {
			_atkPlusPer = ATK_PLUS_MAX;
		}
		if (_atkPlusPer < 0) {
			_atkPlusPer = 0;
		}
	}

	//速度UP（加算）
	public void setSpeedPlusValue(float speedPlusValue){
		// Stored as an additive bonus: -3 becomes -1 and 15 becomes 10.
		_speedPlusValue = speedPlusValue;
		if (_speedPlusValue > SPEED_PLUS_MAX) {
			_speedPlusValue = SPEED_PLUS_MAX;
		}
		if (_speedPlusValue < SPEED_PLUS_MIN) {
			_speedPlusValue = SPEED_PLUS_MIN;
		}
	}

	//バリアパーセント設定（小数点値）
	public void setBarrierPer(float barrierPer){
		// Stored as given, with no range check.
		_barrierPer = barrierPer;
	}

	//武器ガード設定
	public void setWeaponGuard(CatWeaponConst weaponGuardType){
		_weaponGuardType = weaponGuardType;
	}

	//属性ガード設定
	public void setElementGuard(ElementConst elementGuardType){
		_elementGuardType = elementGuardType;
	}

	//位置設定
	public void setPos( Vector3 pos ) {
		_pos = pos;
	}

	//HP設定
	public void setHp( int hp ) {
		// With maxHp 500, setHp(620) stores 500 and setHp(-40) stores 0.
		_hp = hp;

		//超えてたら
		if( _hp > _maxHp ) {	//上限値補正
			_hp = _maxHp;
		}
		if( _hp < 0 ) {		//下限値補正
			_hp = 0;
		}
	}
}
