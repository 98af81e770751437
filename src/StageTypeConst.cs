/*
 * Entry condition of a stage; the server's stage_type, 0 (absent) for none.
 */
public enum StageTypeConst
{
	STAGE_TYPE_NONE = 0,
	STAGE_TYPE_ELEMENT,
	STAGE_TYPE_WEAPON,
	STAGE_TYPE_COLOR,
}
