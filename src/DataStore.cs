/*
 * Base of a row that Util.fixParseTable fills from a server map.
 */
using System.Collections.Generic;

public abstract class DataStore
{
	public abstract void storeValue(Dictionary<string, object> data);

	public static int ToInt(object obj)
	{
		return int.Parse(obj.ToString());
	}
}
