/// <summary>
/// A cat icon in the deck zone; shows a cat the way NekonabeCat does in the pot zone.
/// </summary>
public class DeckCat : NekonabeCat
{
}
