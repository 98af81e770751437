/*
 * Describes a cat dropped in battle, with two constructors that fill the same fields and getters
 * that only read them back. The shorter constructor sets bonus HP, bonus attack and evolution step
 * to 0 and camera drop to false. The longer one takes those values explicitly, and its camera-drop
 * flag and feature ID are optional.
 */
using UnityEngine;

public class DropStatus {

	private int _catID;
	private int _charaID;
	private CatColorConst _color;
	private RarityConst _rarity;
	private string _name;
	private string _words;
	private int _addHp;
	private int _addAtk;
	private int _love;
	private int _addLove;

	private int _evoStep;				//進化ステップ
	private bool _isCameraDrop;			//カメラの前で生成される
	private int _featureID_1;			//特徴ID

	/// <summary>
	/// Nine-argument form: featureID_1 is required here, while addHp, addAtk and evoStep are fixed
	/// at 0.
	/// </summary>
	public DropStatus( int catID, int charaID, CatColorConst color, RarityConst rarity, string name, string words, int love, int addLove, int featureID_1 ){
		_catID = catID;
		_charaID = charaID;
		_color = color;
		_rarity = rarity;
		_name = name;
		_words = words;
		_addHp = 0;
		_addAtk = 0;
		_love = love;
		_addLove = addLove;
		_evoStep = 0;
		_isCameraDrop = false;
		_featureID_1 = featureID_1;
	}

	/// <summary>
	/// A call with the first eleven arguments gets the defaults isCameraDrop false and featureID_1
	/// 0.
	/// </summary>
	public DropStatus( int catID, int charaID, CatColorConst color, RarityConst rarity, string name, string words, int addHp, int addAtk, int love, int addLove, int evoStep, bool isCameraDrop = false, int featureID_1 = 0 ){
		_catID = catID;
		_charaID = charaID;
		_color = color;
		_rarity = rarity;
		_name = name;
		_words = words;
		_addHp = addHp;
		_addAtk = addAtk;
		_love = love;
		_addLove = addLove;
		_evoStep = evoStep;
		_isCameraDrop = isCameraDrop;
		_featureID_1 = featureID_1;
	}

	public int catID {
		get {
			return _catID;
		} 
	}
	public int charaID {
		get {
			return _charaID;
		} 
	}
	public CatColorConst color {
		get {
			return _color;
		} 
	}
	public RarityConst rarity {
		get {
			return _rarity;
		} 
	}
	public string name {
		get {
			return _name;
		} 
	}
	public string words {
		get {
			return _words;
		} 
	}
	public int addHp {
		get {
			return _addHp;
		} 
	}
	public int addAtk {
		get {
			return _addAtk;
		} 
	}
	public int love {
		get {
			return _love;
		} 
	}
	public int addLove {
		get {
			return _addLove;
		} 
	}
	public int evoStep {
		get {
			return _evoStep;
		} 
	}
	public bool isCameraDrop {
		get {
			return _isCameraDrop;
		}
	}
	public int featureID_1 {
		get {
			return _featureID_1;
		}
	}
}
