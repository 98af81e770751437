// Stands in for the eye that tells alike objects apart on screen: once the code has found them by
// their prefab name, a reserve cat takes its user cat's id ("cat4") and a sort button its order
// ("sortLEVEL_ASC"), so that a tap can name the one it means.
using UnityEngine;

class ScreenName : MonoBehaviour
{
    void LateUpdate()
    {
        foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
        {
            if (mb is ReserveCat) name = "cat" + ((ReserveCat)mb).USER_CAT_ID;
            if (mb is DeckEditSortButton) name = "sort" + ((DeckEditSortButton)mb).sort;
        }
    }
}
