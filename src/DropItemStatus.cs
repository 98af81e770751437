/*
 * Record of one dropped item: the constructor stores its ID, type, rarity and name, and the
 * getters only read them back, since there are no setters.
 */
using UnityEngine;

public class DropItemStatus {

	private int _itemID;	//アイテムID
	private int _itemType;	//アイテムタイプ
	private RarityConst _rarity;	//レアリティ
	private string _name;	//アイテム名

	/// <summary>
	/// Values are kept exactly as passed, without checks.
	/// </summary>
	public DropItemStatus( int itemID, int itemType, RarityConst rarity, string name ){
		_itemID = itemID;
		_itemType = itemType;
		_rarity = rarity;
		_name = name;
	}
	
	//=============================================================================
	// get/setの初期化
	//=============================================================================
	public int itemType {
		get {
			return _itemType;
		} 
	}
	public int itemID {
		get {
			return _itemID;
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
}
