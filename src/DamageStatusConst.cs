/*
 * Result of an element match-up or a hit, as shown by DamageEffect.
 */
public enum DamageStatusConst
{
	DAMAGE_STATUS_NONE = 0,
	DAMAGE_STATUS_NORMAL,
	DAMAGE_STATUS_UP,
	DAMAGE_STATUS_DOWN,
	DAMAGE_STATUS_CRITICAL,
}
