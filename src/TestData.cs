/*
 * Serves canned API responses from an in-memory table in place of a server call. The static
 * constructor fills data once, before TestData is first used, with one entry per API call keyed by
 * the API name joined to the class name. getData rebuilds that key from its arguments, looks the
 * entry up, wraps it in a DBResult together with the names and post table, logs it and returns it.
 * Since data is a public static field, anything that replaces or edits it changes what every later
 * getData call returns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// テスト用データ格納クラス
/// </summary>
public class TestData
{
	/// <summary>
	/// データ
	/// </summary>
	public static Dictionary<string, object> data;

	/// <summary>
	/// static関数
	/// </summary>
	static TestData()
	{
		// Each value is a Dictionary<string, object> whose result entry carries the payload, and
		// payload shapes differ by call: a nested dictionary for initHome and nadeHealHome, a list
		// of dictionaries for the gift and album lists, a list of strings for
		// getCollectionRatesAlbum and a plain true for the two receive calls. Numbers in initHome
		// are ints while gift and album fields are strings, so code reading them must expect the
		// type used here. getCollectionDataAlbum holds a null between its two entries, and the
		// three gift rows are identical, including user_gift_id.
		data = new Dictionary<string, object>{			
			{ "getAllAreaDataStory",         // apiNameとclassNameの結合
				new Dictionary<string, object>()
				{
					{ "result",
						new Dictionary<string, object>()
						{
							{ "AllAreaData",
								new List<object>{
									//いつもの公園
									new Dictionary<string, object>{
										{"area_id",1},
										{"area_name","いつもの公園"},
										{"area_comment","猫がいつも集まるひだまりが温かい公園ローカル"},
										{"bg_id",1},
										{"area_x",-40},
										{"area_y",-20}
									}
								}
							}
						}
					},			
				}
			},
			{ "initHome",
				new Dictionary<string, object>()
				{
					{ "result",
						new Dictionary<string, object>()
						{
							{ "UserData",
								new Dictionary<string, object>{
									//プレイヤー
									{ "player_name", "あいうえおかきあくけこ"},
									{ "player_lv", 999},
									{ "player_max_exp", 100},
									{ "player_exp", 50},
									{ "cat_max", 50},
									{ "room_max", 2},
									{ "leader_user_cat_id", 0},
									{ "bell", 123456789},
									{ "bell_gold", 1},
									{ "fish", 3},
									{ "can", 5},
									{ "present_num", 20},
									{ "notice_num", 10},
								}
							},
							{ "UserCatData",
								new Dictionary<string, object>{
									{ "1", 	//room_id
										new Dictionary<string, object>{
											{ "1",	//deck_order
												new Dictionary<string, object>{
													{ "deck_no", 1},
													{ "deck_order", 1},
													{ "cat_id", 1},
													{ "cat_lv",	 1},
													{ "cat_exp",  0},
													{ "cat_next_exp", 100},
													{ "cat_max_hp", 100},
													{ "cat_hp", 50},
													{ "cat_atk", 100},
													{ "cat_speed", 5},
													{ "element", ElementConst.ELEMENT_TYPE_SHINE},
													{ "cat_rarity", RarityConst.RARITY_R},
													{ "weapon_type", CatWeaponConst.CAT_WEAPON_TYPE_STRIKE},
													{ "cat_color", CatColorConst.CAT_COLOR_MIKE},
													{ "cat_hp_left_time", 60},
													{ "nade_left_time", 120},
													{ "cancel_value", 10},
													}
											},	
											{ "2",
												new Dictionary<string, object>{
													{ "deck_no", 1},
													{ "deck_order", 2},
													{ "cat_id", 2},
													{ "cat_lv",	 1},
													{ "cat_exp",  0},
													{ "cat_next_exp", 100},
													{ "cat_max_hp", 100},
													{ "cat_hp", 50},
													{ "cat_atk", 150},
													{ "cat_speed", 3},
													{ "element", ElementConst.ELEMENT_TYPE_WIND},
													{ "cat_rarity", RarityConst.RARITY_R},
													{ "weapon_type", CatWeaponConst.CAT_WEAPON_TYPE_SLASH},
													{ "cat_color", CatColorConst.CAT_COLOR_BLUE},
													{ "cat_hp_left_time", 0},
													{ "nade_left_time", 0},
													{ "cancel_value", 10},
												}
											},	
											{ "3",
												new Dictionary<string, object>{
													{ "deck_no", 1},
													{ "deck_order", 3},
													{ "cat_id", 3},
													{ "cat_lv",	 1},
													{ "cat_exp",  0},
													{ "cat_next_exp", 100},
													{ "cat_max_hp", 50},
													{ "cat_hp", 30},
													{ "cat_atk", 250},
													{ "cat_speed", 3},
													{ "element", ElementConst.ELEMENT_TYPE_WATER},
													{ "cat_rarity", RarityConst.RARITY_R},
													{ "weapon_type", CatWeaponConst.CAT_WEAPON_TYPE_SHOOT},
													{ "cat_color", CatColorConst.CAT_COLOR_GRAY},
													{ "cat_hp_left_time", 0},
													{ "nade_left_time", 60},
													{ "cancel_value", 100},
												}
											},	
											{ "4",
												new Dictionary<string, object>{
													{ "deck_no", 1},
													{ "deck_order", 4},
													{ "cat_id", 4},
													{ "cat_lv",	 1},
													{ "cat_exp",  0},
													{ "cat_next_exp", 100},
													{ "cat_max_hp", 50},
													{ "cat_hp", 30},
													{ "cat_atk", 150},
													{ "cat_speed", 3},
													{ "element", ElementConst.ELEMENT_TYPE_WATER},
													{ "cat_rarity", RarityConst.RARITY_R},
													{ "weapon_type", CatWeaponConst.CAT_WEAPON_TYPE_MAGIC},
													{ "cat_color", CatColorConst.CAT_COLOR_GRAY},
													{ "cat_hp_left_time", 0},
													{ "nade_left_time", 60},
													{ "cancel_value", 100},
												}
											},	
										}
									},
									{ "2", 	//room_id
										new Dictionary<string, object>{
											{ "1",	//deck_order
												new Dictionary<string, object>{
													{ "deck_no", 2},
													{ "deck_order", 1},
													{ "cat_id", 1},
													{ "cat_lv",	 1},
													{ "cat_exp",  0},
													{ "cat_next_exp", 100},
													{ "cat_max_hp", 100},
													{ "cat_hp", 50},
													{ "cat_atk", 100},
													{ "cat_speed", 5},
													{ "element", ElementConst.ELEMENT_TYPE_SHINE},
													{ "cat_rarity", RarityConst.RARITY_R},
													{ "weapon_type", CatWeaponConst.CAT_WEAPON_TYPE_STRIKE},
													{ "cat_color", CatColorConst.CAT_COLOR_MIKE},
													{ "cat_hp_left_time", 0},
													{ "nade_left_time", 120},
													{ "cancel_value", 10},
												}
											},	
											{ "2",
												new Dictionary<string, object>{
													{ "deck_no", 2},
													{ "deck_order", 2},
													{ "cat_id", 2},
													{ "cat_lv",	 1},
													{ "cat_exp",  0},
													{ "cat_next_exp", 100},
													{ "cat_max_hp", 100},
													{ "cat_hp", 50},
													{ "cat_atk", 150},
													{ "cat_speed", 3},
													{ "element", ElementConst.ELEMENT_TYPE_WIND},
													{ "cat_rarity", RarityConst.RARITY_R},
													{ "weapon_type", CatWeaponConst.CAT_WEAPON_TYPE_SLASH},
													{ "cat_color", CatColorConst.CAT_COLOR_BLUE},
													{ "cat_hp_left_time", 0},
													{ "nade_left_time", 0},
													{ "cancel_value", 10},
												}
											},	
											{ "3",
												new Dictionary<string, object>{
													{ "deck_no", 2},
													{ "deck_order", 3},
													{ "cat_id", 3},
													{ "cat_lv",	 1},
													{ "cat_exp",  0},
													{ "cat_next_exp", 100},
													{ "cat_max_hp", 50},
													{ "cat_hp", 30},
													{ "cat_atk", 250},
													{ "cat_speed", 3},
													{ "element", ElementConst.ELEMENT_TYPE_WATER},
													{ "cat_rarity", RarityConst.RARITY_R},
													{ "weapon_type", CatWeaponConst.CAT_WEAPON_TYPE_SHOOT},
													{ "cat_color", CatColorConst.CAT_COLOR_GRAY},
													{ "cat_hp_left_time", 0},
													{ "nade_left_time", 60},
													{ "cancel_value", 100},
												}
											},	
										}
									},
									{ "3", 	//room_id
										new Dictionary<string, object>{
											{ "1",	//deck_order
												new Dictionary<string, object>{
													{ "deck_no", 3},
													{ "deck_order", 1},
													{ "cat_id", 5},
													{ "cat_lv",	 1},
													{ "cat_exp",  0},
													{ "cat_next_exp", 100},
													{ "cat_max_hp", 200},
													{ "cat_hp", 150},
													{ "cat_atk", 200},
													{ "cat_speed", 1},
													{ "element", ElementConst.ELEMENT_TYPE_FIRE},
													{ "cat_rarity", RarityConst.RARITY_R},
													{ "weapon_type", CatWeaponConst.CAT_WEAPON_TYPE_SLASH},
													{ "cat_color", CatColorConst.CAT_COLOR_PINK},
													{ "cat_hp_left_time", 0},
													{ "nade_left_time", 120},
													{ "cancel_value", 0},
												}
											},	
											{ "2",
												new Dictionary<string, object>{
													{ "deck_no", 3},
													{ "deck_order", 2},
													{ "cat_id", 6},
													{ "cat_lv",	 1},
													{ "cat_exp",  0},
													{ "cat_next_exp", 100},
													{ "cat_max_hp", 100},
													{ "cat_hp", 50},
													{ "cat_atk", 200},
													{ "cat_speed", 4},
													{ "element", ElementConst.ELEMENT_TYPE_DARK},
													{ "cat_rarity", RarityConst.RARITY_R},
													{ "weapon_type", CatWeaponConst.CAT_WEAPON_TYPE_SLASH},
													{ "cat_color", CatColorConst.CAT_COLOR_BLACK},
													{ "cat_hp_left_time", 0},
													{ "nade_left_time", 0},
													{ "cancel_value", 100},
												}
											},								
										}
									},
									{ "4", 	//room_id
										new Dictionary<string, object>{
											{ "1",	//deck_order
												new Dictionary<string, object>{
													{ "deck_no", 4},
													{ "deck_order", 1},
													{ "cat_id", 6},
													{ "cat_lv",	 1},
													{ "cat_exp",  0},
													{ "cat_next_exp", 100},
													{ "cat_max_hp", 100},
													{ "cat_hp", 50},
													{ "cat_atk", 200},
													{ "cat_speed", 4},
													{ "element", ElementConst.ELEMENT_TYPE_DARK},
													{ "cat_rarity", RarityConst.RARITY_R},
													{ "weapon_type", CatWeaponConst.CAT_WEAPON_TYPE_SLASH},
													{ "cat_color", CatColorConst.CAT_COLOR_BLACK},
													{ "cat_hp_left_time", 0},
													{ "nade_left_time", 0},
													{ "cancel_value", 100},
												}
											},	
										}
									}
								}
							}
						}
					}
				}
			},	
			{ "nadeHealHome",
				new Dictionary<string, object>()
				{
					{ "result",
						new Dictionary<string, object>()
						{
							{
								"healStatus",
								new Dictionary<string, object>{
									{ "heal_value", 5},
									{ "cat_hp", 50},
									{ "nade_left_time", 10},
								}
							}
						}
					}
				}
			},
			{ "getAllGiftsGift",
				new Dictionary<string, object>()
				{
					{ "result",
						new List<object>{
							new Dictionary<string, object>{
							{"user_gift_id", "53"},
							{"user_id", "4"},
							{"gift_type", "5"},
							{"gift_id", "0"},
							{"gift_num", "11"},
							{"gift_text","can"},
							{"create_time","2014-07-15 19:45:47"},
							{"last_update_time","2014-07-15 19:45:47"},
							{"gift_name","猫缶"},
							},
							new Dictionary<string, object>{
							{"user_gift_id", "53"},
							{"user_id", "4"},
							{"gift_type", "5"},
							{"gift_id", "0"},
							{"gift_num", "11"},
							{"gift_text","can"},
							{"create_time","2014-07-15 19:45:47"},
							{"last_update_time","2014-07-15 19:45:47"},
							{"gift_name","猫缶"},
							},
							new Dictionary<string, object>{
							{"user_gift_id", "53"},
							{"user_id", "4"},
							{"gift_type", "5"},
							{"gift_id", "0"},
							{"gift_num", "11"},
							{"gift_text","can"},
							{"create_time","2014-07-15 19:45:47"},
							{"last_update_time","2014-07-15 19:45:47"},
							{"gift_name","猫缶"},
							}
						}
					}
				}
			},
			{ "receiveGiftGift",
				new Dictionary<string, object>()
				{									
						{ "result", true}							
				}
			},
			{ "receiveManyGiftsGift",
				new Dictionary<string, object>()
				{									
						{ "result", true}
				}
			},
												
			{ "getCollectionRatesAlbum",
				new Dictionary<string, object>()
				{
					{ "result", 
						new List<object>{
								"70",
								"30",
						}
					}
				}
			},
			{ "getCollectionDataAlbum",
				new Dictionary<string, object>()
				{									
					{ "result", 
						new List<object>{
							new Dictionary<string, object>{
								{"cat_id", "1"},
								{"element", "4"},
								{"cat_rarity", "2"},
							},
							null,
							new Dictionary<string, object>{
								{"cat_id", "2"},
								{"element", "3"},
								{"cat_rarity", "2"},
							},
						}
					}
				} 
			},
			{ "getDetailDataAlbum",
				new Dictionary<string, object>()
				{
					{ "result", 
						new Dictionary<string, object>{
							{"cat_id", "1"},
							{"cat_album_id", "1"},
							{"cat_chara_id", "1"},	
							{"season_id", "1"},
							{"cat_name", "名前"},
							{"cat_sex", "1"},
							{"cat_color", "1"},
							{"cat_age", "17"},
							{"cat_birthday", "04/28"},
							{"cat_hobby", "テキスト"},
							{"cat_talent", "テキスト"},
							{"cat_like", "テキスト"},
							{"cat_hate", "テキスト"},
							{"cat_rarity", "2"},										
							{"weapon_type", "2"},
							{"element", "4"},
							{"feature_id1", "0"},
							{"feature_id2", "0"},
							{"feature_id3", "0"},
							{"cat_detail", "テキスト"},
							{"cat_comment", "テキスト"},
							{"cast_name", "テキスト"},
							{"cat_lv", "10"},
							{"cat_hp", "54"},
							{"cat_atk", "59"},
							{"cat_speed", "5"},
							{"cat_leader_skill_id", "0"},
							{"cat_skill_id", "1"},
						}
					}
				}
			},							
						
		};
	}

	/// <summary>
	/// テストデータ取得
	/// </summary>
	/// <param name="apiName">api名</param>
	/// <param name="className">class名</param>
	public static DBResult getData(string apiName = "", string className = "", Hashtable post = null)
	{
		// Assigned only after the lookup below succeeds, so a failed lookup throws before any
		// DBResult is built.
		DBResult res;
		// The key is apiName followed directly by className, so getData("nadeHeal", "Home") looks
		// up nadeHealHome and getData("getAllGifts", "Gift") looks up getAllGiftsGift. A null
		// argument joins as an empty string, and with both defaults the key is empty, which no
		// entry uses; any key not present in data makes the Dictionary indexer throw
		// KeyNotFoundException. The cast to IDictionary<string, object> succeeds for every listed
		// entry because each top-level value is a Dictionary<string, object>, but it would throw
		// InvalidCastException if a value of another type were stored.
		IDictionary<string, object> rawdata = (IDictionary<string, object>)data[apiName + className];

		// apiName, className and post are passed on unchanged alongside the raw entry; post is not
		// read here, so the same canned response comes back whatever parameters the caller sends.
		res = new DBResult(rawdata, apiName, className, post);
		// Debug.Log prints res to the Unity console through its ToString on every call, so each
		// test lookup shows up in the log.
		Debug.Log(res);
		// Returned directly to the caller, with no callback or delay.
		return res;
	}
}
