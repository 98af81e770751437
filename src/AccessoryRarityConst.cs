/*
 * Accessory rarity; the server's ints, 1-based (bronze, silver, gold).
 */
public enum AccessoryRarityConst
{
	RARITY_N = 1,
	RARITY_R,
	RARITY_SR,
}
