/*
 * Holds the player's chosen accessory sort order in a static field and orders window item objects
 * by it. Instantiate places the menu prefab and stores a callback. Each sort button sets
 * m_SortType, then exeFinish runs the callback and destroys the menu, so the callback can re-sort
 * with the new key. Cancel destroys the menu without calling back.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Holds the sort keys read from one window item, paired with its object.
/// </summary>
public class AccessorySortData
{
    public int user_accessory_id;
    public int accessort_id;
    public int rarity;
    public GameObject game_object;

    public AccessorySortData(int userAccId, int accId, int rarity, GameObject go)
    {
        this.user_accessory_id = userAccId;
        this.accessort_id = accId;
        this.rarity = rarity;
        this.game_object = go;
    }
}

public class AccessorySortMenu : MonoBehaviour {
    /// <summary>
    /// Static, so the choice is shared by every menu and kept after a menu is destroyed.
    /// </summary>
    public static AccessorySortButton.SORT_KEY m_SortType = AccessorySortButton.SORT_KEY.CREATE_DESC;
    public System.Action m_callbackAction;

    public static GameObject Instantiate(GameObject prefab,Transform parent,System.Action callback)
    {
        GameObject ret = GameObject.Instantiate(prefab) as GameObject;
        // The scale is reset to the prefab's after reparenting.
        ret.transform.parent = parent;

        ret.transform.localPosition = new Vector3(470, 0, -5);
        ret.transform.localScale = prefab.transform.localScale;

        AccessorySortMenu menu = ret.GetComponent<AccessorySortMenu>();
        if(menu != null)
        {
            menu.m_callbackAction = callback;
        }
        
        
        return ret;
    }

	private void Start()
	{
	}

	// Update is called once per frame
	void Update () {
	
	}

    public static List<GameObject> sortObjectList(List<GameObject> goList, AccessorySortButton.SORT_KEY sortType = AccessorySortButton.SORT_KEY.NOW_SETTING)
    {
        if (goList == null)
        {
            return new List<GameObject>();
        }

        List<AccessorySortData> dataList = new List<AccessorySortData>();
        // Objects without an AccessoryWindowItem are left out of the result.
        foreach(GameObject obj in goList)
        {
            AccessoryWindowItem item = obj.GetComponent<AccessoryWindowItem>();
            if (item != null)
            {
                dataList.Add(new AccessorySortData(item.m_UserAccessory.user_accessory_id, item.m_UserAccessory.accessory_id, item.m_DataAccessory.rarity, obj));
            }
        }

        // NOW_SETTING uses the stored choice; NONE matches no case and keeps the input order. List.Sort is unstable, so
        // items with equal keys, such as two of the same rarity, may come back in any order.
        switch(sortType == AccessorySortButton.SORT_KEY.NOW_SETTING ? m_SortType : sortType)
        {
            case AccessorySortButton.SORT_KEY.CREATE_DESC:
                // Sorts descending by user accessory id, so ids 5, 9, 2 come back as 9, 5, 2.
                dataList.Sort((x, y) => sortOrder(x.user_accessory_id, y.user_accessory_id, false));
                break;
            case AccessorySortButton.SORT_KEY.CREATE_ASC:
                dataList.Sort((x, y) => sortOrder(x.user_accessory_id, y.user_accessory_id, true));
                break;
            case AccessorySortButton.SORT_KEY.RARITY_DESC:
                dataList.Sort((x, y) => sortOrder(x.rarity, y.rarity, false));
                break;
            case AccessorySortButton.SORT_KEY.RARITY_ASC:
                dataList.Sort((x, y) => sortOrder(x.rarity, y.rarity, true));
                break;
            case AccessorySortButton.SORT_KEY.ID_ASC:
                dataList.Sort((x, y) => sortOrder(x.accessort_id, y.accessort_id, true));
                break;
        }

        List<GameObject> retList = new List<GameObject>();
        foreach(AccessorySortData data in dataList)
        {
            retList.Add(data.game_object);
        }

        return retList;
    }

    /// <summary>
    /// Returns a negative value when x should come first: x - y when ascending and y - x when
    /// descending. For example, x 3 and y 1 give 2 ascending, which puts 1 first, and -2
    /// descending.
    /// </summary>
    static int sortOrder(int x, int y, bool asc)
    {
        if(asc)
        {
            return x - y;
        }else
        {
            return y - x;
        }
    }

    public void onSortByCreateDesc()
    {
        m_SortType = AccessorySortButton.SORT_KEY.CREATE_DESC;
        exeFinish();
    }

    public void onSortByCreateAsc()
    {
        m_SortType = AccessorySortButton.SORT_KEY.CREATE_ASC;
        exeFinish();
    }
    
    public void onSortByRarityDesc()
    {
        m_SortType = AccessorySortButton.SORT_KEY.RARITY_DESC;
        exeFinish();
    }

    public void onSortByRarityAsc()
    {
        m_SortType = AccessorySortButton.SORT_KEY.RARITY_ASC;
        exeFinish();
    }

    public void onSortByAccessoryId()
    {
        m_SortType = AccessorySortButton.SORT_KEY.ID_ASC;
        exeFinish();
    }

    public void exeFinish()
    {
        // The callback runs after m_SortType has been set and before the menu is destroyed.
        if (m_callbackAction != null)
        {
            m_callbackAction();
        }
        GameObject.DestroyObject(gameObject);
    }

    public void onCancelButton()
    {
        GameObject.DestroyObject(gameObject);
    }
}
