/*
 * One entry of the accessory gacha list, like CAMERA_GACHA_LIST_ITEM_DATA for cats.
 */
public class ACCESSORY_GACHA_LIST_ITEM_DATA
{
	public DB_DATA_ACCESSORY accessory_data;
}
