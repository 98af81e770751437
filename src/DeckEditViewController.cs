/*
 * Two DeckEditButton subtypes, each carrying a deck id or an element filter.
 */
using UnityEngine;

public class DeckEditDeckSelectButton : DeckEditButton {
		public int deckID;
}

public class DeckEditElementSelectButton : DeckEditButton {
		public ReserveZone.FILTER_ELEMENT elementFilter;
}
