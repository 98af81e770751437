/*
 * Fur colour of a cat; the server's ints (also the escape and drop sprite numbers).
 */
public enum CatColorConst
{
	CAT_COLOR_MIKE = 1,
	CAT_COLOR_GRAY,
	CAT_COLOR_PINK,
	CAT_COLOR_BLACK,
	CAT_COLOR_BLUE,
	CAT_COLOR_WHITE,
}
