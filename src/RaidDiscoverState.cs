/*
 * Who found the raid boss shown at home.
 */
public enum RaidDiscoverState
{
	NONE,
	USER,
	FRIEND,
}
