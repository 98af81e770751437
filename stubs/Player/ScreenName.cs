// Stands in for the eye that tells alike objects apart on screen: once the code has found them by
// their prefab name, a reserve cat takes its user cat's id ("cat4") and a sort button its order
// ("sortLEVEL_ASC"), so that a tap can name the one it means.
using UnityEngine;

class ScreenName : MonoBehaviour
{
    void LateUpdate()
    {
        ReserveCat cat = GetComponent<ReserveCat>();
        DeckEditSortButton sort = GetComponent<DeckEditSortButton>();
        name = cat != null ? "cat" + cat.USER_CAT_ID : "sort" + sort.sort;
    }
}
