/*
 * Weapon of an enemy dog; the server's ints, equal to CatWeaponConst where the attack is alike.
 */
public enum DogWeaponConst
{
	DOG_WEAPON_TYPE_SWORD = 1,
	DOG_WEAPON_TYPE_HAMMER,
	DOG_WEAPON_TYPE_DISC,
	DOG_WEAPON_TYPE_MAGIC,
	DOG_WEAPON_TYPE_HARISEN,
	DOG_WEAPON_TYPE_BALL,
}
