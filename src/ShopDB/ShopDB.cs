/*
 * Converts server records, given as string-keyed dictionaries, into shop item and user item
 * objects. DATABASE supplies parsers that go through each value's ToString. A missing key throws,
 * and so does an unparseable number.
 */
using System;
using System.Collections.Generic;

namespace ShopDB
{
	public class DATABASE
	{
		public bool toBool(object obj)
		{
			// Any integer other than 0 is true, so "2" gives true; text such as "true" cannot be
			// parsed and throws.
			return !(this.toInt(obj) == 0);
		}
		
		public int toInt(object obj)
		{
			// A null value throws here, because ToString is called on it.
			return int.Parse(obj.ToString());
		}
		
		public float toFloat(object obj)
		{
			return float.Parse(obj.ToString());
		}
		
		public string toString(object obj)
		{
			// このままだとNULLが出ちまうので・・・
			return (obj == null) ? string.Empty : obj.ToString();
		}
		
		public string[] toStringArray(object obj)		// 文字列を配列で取得
		{
			// Splits on commas only, so "a,,b" gives three parts with an empty middle.
			return obj.ToString().Split(',');
		}
		
		public int[] toIntArray(object obj)
		{
			// Every part must parse: "1,2,3" gives {1,2,3}, while "1,,3" throws on the empty part.
			string[] strArray = obj.ToString().Split(',');
			
			List<int> valArray = new List<int>();
			foreach (string str in strArray)
			{
				valArray.Add( int.Parse(str) );
			}
			
			return valArray.ToArray();
		}
		
		public float[] toFloatArray(object obj)
		{
			string[] strArray = obj.ToString().Split(',');
			
			List<float> valArray = new List<float>();
			foreach (string str in strArray)
			{
				valArray.Add( float.Parse(str) );
			}
			
			return valArray.ToArray();
		}
	}

	public class USER_ITEM : DATABASE
	{
		public int    user_id { get; set; }
		public int    item_id { get; set; }
		public int    item_num { get; set; }

		public USER_ITEM(object obj)
		{
			// A missing key throws KeyNotFoundException, so all three fields must be present.
			Dictionary<string, object> dic = (Dictionary<string, object>)obj;

			user_id      = this.toInt(dic["user_id"]);
			item_id      = this.toInt(dic["item_id"]);
			item_num     = this.toInt(dic["item_num"]);
		}

	}
	
	public class DATA_SHOP : DATABASE
	{
		public int    payment_id { get; set; }
		public int    payment_type { get; set; }
		public string item_name { get; set; }
		public int    item_type { get; set; }
		public int    item_id { get; set; }
		public int    item_num { get; set; }
		public int    item_price { get; set; }
		public string item_comment { get; set; }
		public int    otoku_view { get; set; }
		public string item_start_time { get; set; }
		public string item_end_time { get; set; }


		public DATA_SHOP(object obj)
		{
			Dictionary<string, object> dic = (Dictionary<string, object>)obj;

			payment_id   = this.toInt(dic["payment_id"]);
			payment_type = this.toInt(dic["payment_type"]);
			item_name    = this.toString(dic["item_name"]);
			item_type    = this.toInt(dic["item_type"]);
			item_id      = this.toInt(dic["item_id"]);
			item_num     = this.toInt(dic["item_num"]);
			item_price   = this.toInt(dic["item_price"]);
			item_comment = this.toString(dic["item_comment"]);
			// This property is filled from the key otoku_icon_view, not otoku_view.
			otoku_view   = this.toInt(dic["otoku_icon_view"]);
			// Start and end times are kept as unparsed strings.
			item_start_time  = this.toString(dic["item_start_time"]);
			item_end_time    = this.toString(dic["item_end_time"]);
		}
	}
}
