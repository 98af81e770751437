/*
 * Weapon type of a cat; the server's ints, 1-based like CatWeaponNameConst, 0 for none.
 */
public enum CatWeaponConst
{
	CAT_WEPONE_TYPE_NONE = 0,
	CAT_WEAPON_TYPE_SLASH,
	CAT_WEAPON_TYPE_STRIKE,
	CAT_WEAPON_TYPE_SHOOT,
	CAT_WEAPON_TYPE_MAGIC,
	CAT_WEAPON_TYPE_NORMAL = CAT_WEPONE_TYPE_NONE,
}
