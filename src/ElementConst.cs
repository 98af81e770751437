/*
 * Element of a cat, enemy or skill; the server's ints, 0 for none.
 */
public enum ElementConst
{
	ELEMENT_TYPE_NONE = 0,
	ELEMENT_TYPE_FIRE,
	ELEMENT_TYPE_WATER,
	ELEMENT_TYPE_WIND,
	ELEMENT_TYPE_SHINE,
	ELEMENT_TYPE_DARK,
	NONE = ELEMENT_TYPE_NONE,
}
