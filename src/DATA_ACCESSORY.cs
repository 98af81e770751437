/*
 * Two plain record classes built from typed constructor arguments: DATA_ACCESSORY holds one master
 * accessory row and USER_ACCESSORY one accessory a user owns, with its position. Every property
 * has a private setter, so values are fixed once the constructor has run.
 */
using UnityEngine;

/**
* DATA_ACCESSORYテーブル 1レコード分のクラス
*/
public class DATA_ACCESSORY
{
	//コンストラクタ
	public DATA_ACCESSORY(int accessory_id_, int accessory_rarity_, string accessory_name_, int accessory_type_, int accessory_value_, string accessory_comment_)
	{
		accessory_id = accessory_id_;            // あいてむID
		accessory_rarity = accessory_rarity_;    // レアリティ
		accessory_name = accessory_name_;        // 名称
		accessory_type = accessory_type_;        // タイプ
		accessory_value = accessory_value_;      // 買取り値段
		accessory_comment = accessory_comment_;  // コメント
	}

	public int accessory_id { get; private set; }
	public int accessory_rarity { get; private set; }
	public string accessory_name { get; private set; }
	public int accessory_type { get; private set; }
	public int accessory_value { get; private set; }
	public string accessory_comment { get; private set; }
}

//ユーザー保持アクセサリー
public class USER_ACCESSORY {
	//コンストラクタ
	public USER_ACCESSORY( int user_accessory_id_, int user_id_, int accessory_id_, int user_cat_id_, int pos_x_, int pos_y_ )
	{
		user_accessory_id = user_accessory_id_;  // ユーザーアクセサリーID (primary-key)
		user_id = user_id_;                      // ユーザーID
		accessory_id = accessory_id_;            //アクセサリーID
		user_cat_id = user_cat_id_;              // ユーザー猫ID
		pos_x = pos_x_;                          // X座標
		pos_y = pos_y_;                          // Y座標
	}
	
	/// <summary>
	/// Unlike DB_USER_ACCESSORY, this record carries no order_no or cat_name and is not built from
	/// a server dictionary.
	/// </summary>
	public int user_accessory_id { get; private set; }
	public int user_id { get; private set; }
	public int accessory_id { get; private set; }
	public int user_cat_id { get; private set; }
	public int pos_x { get; private set; }
	public int pos_y { get; private set; }
}
