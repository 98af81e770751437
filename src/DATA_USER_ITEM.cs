/*
 * An owned item row (user_id, item_id, item_num), the same as the shop's.
 */
public class DATA_USER_ITEM : ShopDB.USER_ITEM
{
	public DATA_USER_ITEM(object obj) : base(obj)
	{
	}
}
