/*
 * Buff/debuff slot of a battle unit, also its StatusIcon index; a guard's icons per weapon/element follow it.
 */
public enum BattleStatusConst
{
	STATUS_ATK,
	STATUS_SPEED,
	STATUS_SKILL_DISABLE,
	STATUS_BARRIER,
	STATUS_GUTS,
	STATUS_GORO_SPEED,
	STATUS_TRADE_DISABLE,
	STATUS_ATK_DOWN_ICON,
	STATUS_SPEED_DOWN_ICON,
	STATUS_GORO_SPEED_DOWN_ICON,
	STATUS_WEAPON_GUARD,
	STATUS_ELEMENT_GUARD = STATUS_WEAPON_GUARD + 5,
}
