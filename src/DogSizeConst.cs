/*
 * Size of an enemy dog; the server's enemy_size, 3 for a big one.
 */
public enum DogSizeConst
{
	DOG_SIZE_S = 1,
	DOG_SIZE_M,
	DOG_SIZE_L,
}
