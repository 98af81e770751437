/*
 * Sort button that carries, per instance, the sort key it applies.
 */
using UnityEngine;
public class DeckEditSortButton : DeckEditButton {
    public ReserveZone.SORT_KEY sort;
}
