/*
 * Reads bell, bell_gold, fish and can from a string-keyed dictionary into int properties through
 * toInt.
 */
using System;
using System.Collections.Generic;

public class USER_DATA : DeckEditDB.DATABASE {
	public USER_DATA(System.Object obj)
	{
		// The cast throws if obj is another type, and a missing key throws KeyNotFoundException.
		Dictionary<string, System.Object> dic = (Dictionary<string, System.Object>)obj;
		this.bell = toInt (dic ["bell"]);
		this.bell_gold = toInt (dic ["bell_gold"]);
		this.fish = toInt (dic ["fish"]);
		this.can = toInt (dic ["can"]);
	}

	public int bell{get;set;}
	public int bell_gold{get;set;}
	public int fish{get;set;}
	public int can{get;set;}
}
