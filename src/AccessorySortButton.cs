/*
 * Declares the sort keys that AccessorySortMenu stores in m_SortType and switches on.
 */
using UnityEngine;

public class AccessorySortButton : NGUIButtonBase
{
    public enum SORT_KEY
    {
        NONE = 0,
        NOW_SETTING = 1,
        CREATE_DESC = 2,
        CREATE_ASC = 3,
        RARITY_DESC = 4,
        RARITY_ASC = 5,
        ID_ASC = 6
    }
}
