/*
 * Cat master row (DATA_CAT): profile, colour, weapon and evolution of one cat id.
 */
using System.Collections.Generic;

namespace DeckEditDB
{
		public class DATA_CAT : DATABASE
		{
				/// <summary>
				/// obj must be a Dictionary&lt;string, object&gt; or the cast throws, and every key
				/// read below must be present or the indexer throws KeyNotFoundException.
				/// </summary>
				public DATA_CAT (object obj)
				{
						Dictionary<string,object> LocalResponseData = (Dictionary<string,object>)obj;
						// Int columns go through toInt, which parses the value's text, so a null
						// or non-numeric value throws instead of becoming 0.
						cat_id = DATABASE.toInt (LocalResponseData ["cat_id"]);
						cat_chara_id = DATABASE.toInt (LocalResponseData ["cat_chara_id"]);
						cat_color = DATABASE.toInt (LocalResponseData ["cat_color"]);
						weapon_type = DATABASE.toInt (LocalResponseData ["weapon_type"]);
						// cat_age is parsed as an int, unlike the text profile fields, so the
						// server must send digits for it.
						cat_age = DATABASE.toInt (LocalResponseData ["cat_age"]);
						evo_step_num = DATABASE.toInt (LocalResponseData ["evo_step_num"]);
						evo_after_id = DATABASE.toInt (LocalResponseData ["evo_after_id"]);
						feature_id1 = DATABASE.toInt (LocalResponseData ["feature_id1"]);
						feature_id2 = DATABASE.toInt (LocalResponseData ["feature_id2"]);
						feature_id3 = DATABASE.toInt (LocalResponseData ["feature_id3"]);
						// String columns go through toString, which turns a null value into an
						// empty string.
						cat_birthday = DATABASE.toString (LocalResponseData ["cat_birthday"]);
						cat_hobby = DATABASE.toString (LocalResponseData ["cat_hobby"]);
						cat_talent = DATABASE.toString (LocalResponseData ["cat_talent"]);
						cat_like = DATABASE.toString (LocalResponseData ["cat_like"]);
						cat_hate = DATABASE.toString (LocalResponseData ["cat_hate"]);
						cat_detail = DATABASE.toString (LocalResponseData ["cat_detail"]);
						cast_name = DATABASE.toString (LocalResponseData ["cast_name"]);
						illustrator_name = DATABASE.toString (LocalResponseData ["illustrator_name"]);
						cat_comment = DATABASE.toString (LocalResponseData ["cat_comment"]);
				}

				/// <summary>
				/// The setters are public, so a row can be changed after parsing; nothing here
				/// reads the dictionary again.
				/// </summary>
				public int cat_id { get; set; }

				public int cat_chara_id { get; set; }

				public int cat_color { get; set; }

				public int weapon_type { get; set; }

				public int cat_age { get; set; }

				public int evo_step_num { get; set; }

				public int evo_after_id { get; set; }

				public int feature_id1 { get; set; }

				public int feature_id2 { get; set; }

				public int feature_id3 { get; set; }

				public string cat_birthday { get; set; }

				public string cat_hobby { get; set; }

				public string cat_talent { get; set; }

				public string cat_like { get; set; }

				public string cat_hate { get; set; }

				public string cat_detail { get; set; }

				public string cast_name { get; set; }

				public string illustrator_name { get; set; }

				public string cat_comment { get; set; }
		}
}
