/*
 * State of a mission; the server's mission_status (NEW also when isNew is set).
 */
public enum MissionStatus
{
	NEW = 0,
	FINISH,
	RECEIVED,
}
