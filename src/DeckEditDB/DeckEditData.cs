/*
 * Each class here builds one typed record from a response entry, passed as an object that must be
 * a Dictionary<string,object>. Its constructor reads fixed keys and converts each value with the
 * DATABASE helpers toInt, toString or toBool. Every key is read up front with the indexer, so a
 * missing key throws KeyNotFoundException and no object is returned; there are no defaults for
 * absent data. Several properties take values from keys with other names (cat_name, combo_atk_per,
 * pw_id, item_detail and others), so a rename on either side must keep each pair in step. USER_CAT
 * points to skills through cat_skill_id and cat_leader_skill_id, which are the same key names that
 * DATA_CAT_SKILL and DATA_CAT_LEADER_SKILL read as their own ids.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DeckEditDB
{
		/// <summary>
		/// Holds one cat entry: its ids, deck slot, levels, experience bounds, base stats with
		/// separate camera and love bonus values, skill and feature ids, and upgrade levels;
		/// timestamps stay as strings.
		/// </summary>
		public class USER_CAT : DATABASE
		{
				public USER_CAT (object obj)
				{
						// A non-dictionary argument makes this cast throw InvalidCastException,
						// and a null argument passes the cast but then fails with
						// NullReferenceException on the first key lookup below.
						Dictionary<string,object> LocalResponseData = (Dictionary<string,object>)obj;
						user_cat_id = DATABASE.toInt (LocalResponseData ["user_cat_id"]);
						user_id = DATABASE.toInt (LocalResponseData ["user_id"]);
						cat_id = DATABASE.toInt (LocalResponseData ["cat_id"]);
						// The key is "cat_name", not "user_cat_name"; the property name and the
						// response key differ here.
						user_cat_name = DATABASE.toString (LocalResponseData ["cat_name"]);
						deck_no = DATABASE.toInt (LocalResponseData ["deck_no"]);
						deck_order = DATABASE.toInt (LocalResponseData ["deck_order"]);
						cat_love = DATABASE.toInt (LocalResponseData ["cat_love"]);
						cat_lv = DATABASE.toInt (LocalResponseData ["cat_lv"]);//じょうたい　レベル
						cat_lv_cap = DATABASE.toInt (LocalResponseData ["cat_lv_cap"]);
						cat_max_lv = DATABASE.toInt (LocalResponseData ["cat_max_lv"]);//じょうたい　レベルMax
						cat_exp = DATABASE.toInt (LocalResponseData ["cat_exp"]);
						cat_max_hp = DATABASE.toInt (LocalResponseData ["cat_max_hp"]);
						// Each stat is stored in three separate parts: base, camera bonus and love
						// bonus. The constructor does not add them, so a caller that needs a total
						// has to add them itself.
						cat_max_hp_camera_plus = DATABASE.toInt (LocalResponseData ["cat_max_hp_camera_plus"]);
						cat_love_max_hp = DATABASE.toInt (LocalResponseData ["cat_love_max_hp"]);
						cat_hp = DATABASE.toInt (LocalResponseData ["cat_hp"]);
						// The recovery time is kept as the raw converted string; this class never
						// parses it into a date or time type.
						cat_hp_recover_time = DATABASE.toString (LocalResponseData ["cat_hp_recover_time"]);
						cat_atk = DATABASE.toInt (LocalResponseData ["cat_atk"]);//こうげき力
						cat_atk_camera_plus = DATABASE.toInt (LocalResponseData ["cat_atk_camera_plus"]);
						cat_love_atk = DATABASE.toInt (LocalResponseData ["cat_love_atk"]);
						cat_speed = DATABASE.toInt (LocalResponseData ["cat_speed"]);
						cat_speed_camera_plus = DATABASE.toInt (LocalResponseData ["cat_speed_camera_plus"]);
						element = DATABASE.toInt (LocalResponseData ["element"]);
						cat_rarity = DATABASE.toInt (LocalResponseData ["cat_rarity"]);
						weapon_type = DATABASE.toInt (LocalResponseData ["weapon_type"]);
						mood = DATABASE.toInt (LocalResponseData ["mood"]);
						mood_recover_time = DATABASE.toString (LocalResponseData ["mood_recover_time"]);
						next_nade_time = DATABASE.toString (LocalResponseData ["next_nade_time"]);
						cat_leader_skill_id = DATABASE.toInt (LocalResponseData ["cat_leader_skill_id"]);
						cat_skill_id = DATABASE.toInt (LocalResponseData ["cat_skill_id"]);
						feature_id1 = DATABASE.toInt (LocalResponseData ["feature_id1"]);
						feature_id2 = DATABASE.toInt (LocalResponseData ["feature_id2"]);
						feature_id3 = DATABASE.toInt (LocalResponseData ["feature_id3"]);
						// The only boolean field; it goes through toBool, unlike the integer flags
						// that use toInt.
						lock_status = DATABASE.toBool (LocalResponseData ["lock_status"]);
						accessory_slot_num = DATABASE.toInt (LocalResponseData ["accessory_slot_num"]);
						create_time = DATABASE.toString (LocalResponseData ["create_time"]);
						last_update_time = DATABASE.toString (LocalResponseData ["last_update_time"]);
						// cat_start_exp and cat_next_exp are read as plain integers next to
						// cat_exp; no check here keeps cat_exp between them.
						cat_start_exp = DATABASE.toInt (LocalResponseData ["cat_start_exp"]);
						cat_next_exp = DATABASE.toInt (LocalResponseData ["cat_next_exp"]);
						cat_chara_id = DATABASE.toInt (LocalResponseData ["cat_chara_id"]);
						limit_break_need_num = DATABASE.toInt (LocalResponseData ["limit_break_need_num"]);
						// These three keys differ from their properties: "combo_max" fills
						// cat_combo_max, "combo_atk_per" fills cat_combo_damage and "def" fills
						// cat_def.
						cat_combo_max = DATABASE.toInt (LocalResponseData ["combo_max"]);
						cat_combo_damage = DATABASE.toInt (LocalResponseData ["combo_atk_per"]);
						cat_def = DATABASE.toInt (LocalResponseData ["def"]);
						cat_awake_lv = DATABASE.toInt (LocalResponseData ["cat_awake_lv"]);
						cat_grow_lv = DATABASE.toInt (LocalResponseData ["cat_grow_lv"]);
						cat_grow_max_lv = DATABASE.toInt (LocalResponseData ["cat_grow_max_lv"]);
						// For the upgrade levels the pattern is reversed: the keys carry the
						// "cat_" prefix and the properties drop it, for example "cat_def_lv" into
						// def_lv.
						combo_damage_lv = DATABASE.toInt (LocalResponseData ["cat_combo_damage_lv"]);
						combo_max_lv = DATABASE.toInt (LocalResponseData ["cat_combo_max_lv"]);
						def_lv = DATABASE.toInt (LocalResponseData ["cat_def_lv"]);
						// The plus values drop the "cat_" prefix in their keys, and "def_plus"
						// fills cat_defense_plus.
						cat_damage_plus = DATABASE.toInt (LocalResponseData ["damage_plus"]);
						cat_defense_plus = DATABASE.toInt (LocalResponseData ["def_plus"]);
						cat_combo_plus = DATABASE.toInt (LocalResponseData ["combo_plus"]);
				}
		
				public int user_cat_id { get; set; }

				public int user_id { get; set; }

				public int cat_id { get; set; }

				public string user_cat_name { get; set; }

				public int deck_no { get; set; }

				public int deck_order { get; set; }

				/// <summary>
				/// The constructor never sets this, so it stays at the int default of 0 until other
				/// code assigns it.
				/// </summary>
				public int nekonabe_order {get;set;}

				public int cat_love { get; set; }
		
				public int cat_lv { get; set; }//じょうたい　レベル
		
				public int cat_lv_cap { get; set; }
		
				public int cat_max_lv { get; set; }//じょうたい　レベルMax
		
				public int cat_exp { get; set; }

				public int cat_max_hp { get; set; }

				public int cat_max_hp_camera_plus { get; set; }

				public int cat_love_max_hp { get; set; }

				public int cat_hp { get; set; }

				public string cat_hp_recover_time { get; set; }

				public int cat_atk { get; set; }//こうげき力
		
				public int cat_atk_camera_plus { get; set; }

				public int cat_love_atk { get; set; }

				public int cat_speed { get; set; }

				public int cat_speed_camera_plus { get; set; }

				public int element { get; set; }

				public int cat_rarity { get; set; }

				public int weapon_type { get; set; }

				public int mood { get; set; }

				public string mood_recover_time { get; set; }

				public string next_nade_time { get; set; }

				public int cat_leader_skill_id { get; set; }

				public int cat_skill_id { get; set; }

				public int feature_id1 { get; set; }

				public int feature_id2 { get; set; }

				public int feature_id3 { get; set; }

				public bool lock_status { get; set; }

				public string create_time { get; set; }

				public int accessory_slot_num { get; set; }

				public string last_update_time { get; set; }

				public int cat_start_exp { get; set; }

				public int cat_next_exp { get; set; }

				public int cat_chara_id { get; set; }

				public int limit_break_need_num { get; set; }

				public int cat_combo_max { get; set; }

				public int cat_awake_lv { get; set; }

				public int cat_grow_lv { get; set; }

				public int cat_grow_max_lv { get; set; }

				public int combo_damage_lv { get; set; }

				public int combo_max_lv { get; set; }

				public int def_lv { get; set; }

				public int cat_combo_damage { get; set; }

				public int cat_def { get; set; }

				public int cat_damage_plus { get; set; }

				public int cat_defense_plus { get; set; }

				public int cat_combo_plus { get; set; }
		}

		/// <summary>
		/// Holds one skill definition. Its effect is described only by two codes and three generic
		/// integer values, and this class does not interpret any of them.
		/// </summary>
		public class DATA_CAT_SKILL : DATABASE
		{
				public DATA_CAT_SKILL (object obj)
				{
						Dictionary<string,object> LocalResponseData = (Dictionary<string,object>)obj;
						cat_skill_id = DATABASE.toInt (LocalResponseData ["cat_skill_id"]);
						// The name and comment strings are stored exactly as converted and are
						// meant for display.
						cat_skill_name = DATABASE.toString (LocalResponseData ["cat_skill_name"]);//スキル
						cat_skill_comment = DATABASE.toString (LocalResponseData ["cat_skill_comment"]);
						cat_skill_type = DATABASE.toInt (LocalResponseData ["cat_skill_type"]);//スキルが何に影響するか
						cat_skill_target_type = DATABASE.toInt (LocalResponseData ["cat_skill_target_type"]);//スキルの効果の適用される属性
						cat_skill_value1 = DATABASE.toInt (LocalResponseData ["cat_skill_value1"]);//スキルの効果量１
						cat_skill_value2 = DATABASE.toInt (LocalResponseData ["cat_skill_value2"]);//スキルの効果量２
						cat_skill_value3 = DATABASE.toInt (LocalResponseData ["cat_skill_value3"]);//スキルの効果量３
						// cat_skill_cnt is the only field with no counterpart in
						// DATA_CAT_LEADER_SKILL, which otherwise has the same layout.
						cat_skill_cnt = DATABASE.toInt (LocalResponseData ["cat_skill_cnt"]);
				}

				public int cat_skill_id { get; set; }

				public string cat_skill_name { get; set; }

				public string cat_skill_comment { get; set; }

				public int cat_skill_type { get; set; }

				public int cat_skill_target_type { get; set; }

				public int cat_skill_value1 { get; set; }

				public int cat_skill_value2 { get; set; }

				public int cat_skill_value3 { get; set; }

				public int cat_skill_cnt { get; set; }
		}

		/// <summary>
		/// Holds one leader skill definition with the same layout as DATA_CAT_SKILL, apart from the
		/// count field, and with every key and property name prefixed "cat_leader_skill_".
		/// </summary>
		public class DATA_CAT_LEADER_SKILL : DATABASE
		{
				public DATA_CAT_LEADER_SKILL (object obj)
				{
						Dictionary<string,object> LocalResponseData = (Dictionary<string,object>)obj;
						cat_leader_skill_id = DATABASE.toInt (LocalResponseData ["cat_leader_skill_id"]);
						cat_leader_skill_name = DATABASE.toString (LocalResponseData ["cat_leader_skill_name"]);//リーダースキル
						cat_leader_skill_comment = DATABASE.toString (LocalResponseData ["cat_leader_skill_comment"]);
						cat_leader_skill_type = DATABASE.toInt (LocalResponseData ["cat_leader_skill_type"]);//リーダースキルが何に影響するか
						cat_leader_skill_target_type = DATABASE.toInt (LocalResponseData ["cat_leader_skill_target_type"]);//リーダースキルの効果の適用される属性
						cat_leader_skill_value1 = DATABASE.toInt (LocalResponseData ["cat_leader_skill_value1"]);//スキルの効果量１
						cat_leader_skill_value2 = DATABASE.toInt (LocalResponseData ["cat_leader_skill_value2"]);//スキルの効果量２
						cat_leader_skill_value3 = DATABASE.toInt (LocalResponseData ["cat_leader_skill_value3"]);//スキルの効果量３
				}

				public int cat_leader_skill_id { get; set; }

				public string cat_leader_skill_name { get; set; }

				public string cat_leader_skill_comment { get; set; }

				public int cat_leader_skill_type { get; set; }

				public int cat_leader_skill_target_type { get; set; }

				public int cat_leader_skill_value1 { get; set; }

				public int cat_leader_skill_value2 { get; set; }

				public int cat_leader_skill_value3 { get; set; }
		}

		/// <summary>
		/// Holds two pairs of integers, each a per-level coefficient and a base, one pair for bell
		/// and one for bellgold. The class only stores them and applies no formula.
		/// </summary>
		public class CAT_BELL_EXCHANGE : DATABASE
		{
				public CAT_BELL_EXCHANGE (object obj)
				{
						Dictionary<string,object> LocalResponseData = (Dictionary<string,object>)obj;
						bell_lv_coef = DATABASE.toInt (LocalResponseData ["bell_lv_coef"]);
						bell_base = DATABASE.toInt (LocalResponseData ["bell_base"]);
						bellgold_lv_coef = DATABASE.toInt (LocalResponseData ["bellgold_lv_coef"]);
						bellgold_base = DATABASE.toInt (LocalResponseData ["bellgold_base"]);
				}

				public int bell_lv_coef { get; set; }

				public int bell_base { get; set; }

				public int bellgold_lv_coef { get; set; }

				public int bellgold_base { get; set; }
		}

		/// <summary>
		/// Reads only the "bell" and "bell_gold" keys; any other entries in the dictionary are
		/// ignored.
		/// </summary>
		public class USER_INFO : DATABASE
		{
				public USER_INFO (object obj)
				{
						Dictionary<string,object> LocalResponseData = (Dictionary<string,object>)obj;
						bell = DATABASE.toInt (LocalResponseData ["bell"]);
						bell_gold = DATABASE.toInt (LocalResponseData ["bell_gold"]);
				}
		
				public int bell { get; set; }

				public int bell_gold { get; set; }
		}

		/// <summary>
		/// Holds one accessory placement. pos_x and pos_y are stored as whole integers, and
		/// order_no is kept as given with no check for duplicates.
		/// </summary>
		public class ATTACH_ACCESSORY : DATABASE
		{
				public ATTACH_ACCESSORY (object obj)
				{
						Dictionary<string,object> LocalResponseData = (Dictionary<string,object>)obj;
						user_accessory_id = DATABASE.toInt (LocalResponseData ["user_accessory_id"]);
						accessory_id = DATABASE.toInt (LocalResponseData ["accessory_id"]);
						rarity = DATABASE.toInt (LocalResponseData ["rarity"]);
						order_no = DATABASE.toInt (LocalResponseData ["order_no"]);
						pos_x = DATABASE.toInt (LocalResponseData ["pos_x"]);
						pos_y = DATABASE.toInt (LocalResponseData ["pos_y"]);
				}

				public int user_accessory_id { get; set; }

				public int accessory_id { get; set; }

				public int rarity { get; set; }

				public int order_no { get; set; }

				public int pos_x { get; set; }

				public int pos_y { get; set; }
		}

		/// <summary>
		/// Holds one resource requirement. The keys "pw_id" and "pw_level" fill power_up_id and
		/// power_up_lv, and the key names needNum and myNum match their property names exactly.
		/// </summary>
		public class CAFE_RESOURCE : DATABASE
		{
				public CAFE_RESOURCE (object obj)
				{
						Dictionary<string,object> LocalResponseData = (Dictionary<string,object>)obj;
						power_up_id = DATABASE.toInt (LocalResponseData ["pw_id"]);
						power_up_lv = DATABASE.toInt (LocalResponseData ["pw_level"]);
						item_id = DATABASE.toInt (LocalResponseData ["item_id"]);
						// needNum and myNum are stored side by side but never compared here, so
						// deciding whether the requirement is met is left to callers.
						needNum = DATABASE.toInt (LocalResponseData ["needNum"]);
						myNum = DATABASE.toInt (LocalResponseData ["myNum"]);
				}

				public int power_up_id { get; set; }

				public int power_up_lv { get; set; }

				public int item_id { get; set; }

				public int needNum { get; set; }

				public int myNum { get; set; }
		}

		/// <summary>
		/// Holds one item entry with its count; the key "item_detail" fills item_desc.
		/// </summary>
		public class CAFE_RESOURCE_DATA : DATABASE
		{
				public CAFE_RESOURCE_DATA (object obj)
				{
						Dictionary<string,object> LocalResponseData = (Dictionary<string,object>)obj;
						item_id = DATABASE.toInt (LocalResponseData ["item_id"]);
						item_num = DATABASE.toInt (LocalResponseData ["item_num"]);
						item_name = DATABASE.toString (LocalResponseData ["item_name"]);
						item_desc = DATABASE.toString (LocalResponseData ["item_detail"]);
				}

				public int item_id { get; set; }

				public int item_num { get; set; }

				public string item_name { get; set; }

				public string item_desc { get; set; }
		}
}
