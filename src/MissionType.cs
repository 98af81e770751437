/*
 * What a mission asks for; the server's mission_type.
 */
public enum MissionType
{
	NADE = 1,
	RESCUE,
	SLASH,
}
