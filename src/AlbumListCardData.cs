/*
 * One card of an album page.
 */
public class AlbumListCardData
{
	public int catId;
	public RarityConst rarity;
	public ElementConst element;
	public int catAlbumId;
	/// <summary>
	/// When false, AlbumMain adds " ？" to the card's "No." label and a click opens no detail, so
	/// catId is only used for collected cards.
	/// </summary>
	public bool collected;

	public AlbumListCardData(int catId, RarityConst rarity, ElementConst element, int catAlbumId, bool collected)
	{
		this.catId = catId;
		this.rarity = rarity;
		this.element = element;
		this.catAlbumId = catAlbumId;
		this.collected = collected;
	}
}
