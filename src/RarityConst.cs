/*
 * Card rarity; the server's ints, 1-based.
 */
public enum RarityConst
{
	RARITY_N = 1,
	RARITY_R,
	RARITY_SR,
	RARITY_UR,
}
