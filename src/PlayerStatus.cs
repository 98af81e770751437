/*
 * Holds the player's profile and counters: name, level, experience bounds, currencies, room limit
 * and several pending-count numbers. The constructor forwards every argument to init, so init can
 * later refresh the whole record in place on an existing instance. Fish and can also have public
 * setters and level has setLv; every other field changes only through init.
 */
using UnityEngine;

public class PlayerStatus {

	#region
	private string _name;
	private int _lv;
	/// <summary>
	/// Experience values are stored as given, with no check that minExp &lt;= exp &lt;= maxExp.
	/// </summary>
	private int _maxExp;
	private int _minExp;
	private int _exp;
	private int _bell;
	private int _goldBell;
	private int _fish;
	private int _can;

	private int _roomMaxNum;
	private int _presentNum;
	private int _noticeNum;

	private int _missionItemNum;

	private int _friendRequestNum;

	#endregion

	public PlayerStatus(string name, int lv, int maxExp, int minExp, int exp, int bell, int goldBell, int fish, int can
		, int roomMaxNum, int presentNum, int noticeNum
		, int missionItemNum
		, int friendRequestNum
		){

		// Delegates to init so that building and later refreshing share one assignment path.
		init(name, lv, maxExp, minExp, exp, bell, goldBell, fish, can
			, roomMaxNum, presentNum, noticeNum
			, missionItemNum
			, friendRequestNum
			);
	
	}

	//初期化処理
	public void init(string name, int lv, int maxExp, int minExp, int exp, int bell, int goldBell, int fish, int can
		, int roomMaxNum, int presentNum, int noticeNum
		, int missionItemNum
		, int friendRequestNum
		){

		// Overwrites every field, including any fish, can or level changes made through the
		// setters since the last call.
		this._name = name;
		this._lv = lv;
		this._maxExp = maxExp;
		this._minExp = minExp;
		this._exp = exp;
		this._bell = bell;
		this._goldBell = goldBell;
		this._fish = fish;
		this._can = can;
		this._roomMaxNum = roomMaxNum;
		this._presentNum = presentNum;
		this._noticeNum = noticeNum;
		this._missionItemNum = missionItemNum;
		this._friendRequestNum = friendRequestNum;
	}

	#region
	public string name {
		get {
			return _name;
		}
	}
	public int lv {
		get {
			return _lv;
		}
	}
	public int exp {
		get {
			return _exp;
		} 
	}
	public int maxExp {
		get {
			return _maxExp;
		} 
	}
	public int minExp {
		get {
			return _minExp;
		} 
	}
	public int bell {
		get {
			return _bell;
		}
	}
	public int goldBell {
		get {
			return _goldBell;
		}
	}
	public int fish {
		get {
			return _fish;
		} 
		set {
			this._fish = value;
		}
	}
	public int can {
		get {
			return _can;
		}
		set {
			this._can = value;
		}
	}
	public int roomMaxNum {
		get {
			return _roomMaxNum;
		}
	}
	public int presentNum {
		get {
			return _presentNum;
		}
	}
	public int noticeNum {
		get {
			return _noticeNum;
		}
	}
	public int missionItemNum {
		get {
			return _missionItemNum;
		}
	}
	public int friendRequestNum {
		get {
			return _friendRequestNum;
		}
	}
	#endregion
	/*
	 * レベル設定
	 */
	public void setLv(int lv){
		// No bounds check, and the experience fields are left as they are when the level changes.
		this._lv = lv;
	}
}
