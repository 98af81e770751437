/*
 * Lays out the collection grid and feeds icons to its cells. setupPageItems hides every cell, then
 * fills cells in order from the current page's data. It creates hidden cells only when the page
 * has more items than cells exist. Each frame, the loader walks the cells and reuses sprites from
 * a shared cache keyed by accessory id. It starts at most one new icon load per frame, so icons
 * arrive a few at a time. Unrecorded cells get the question icon instead.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Cache entry. A null sprite means a load for that id has been requested but has not returned yet.
/// </summary>
public class ACCESSORY_SPRITE_LOAD_DATA
{
    public Sprite sprite;
    public int accessory_id;

    public ACCESSORY_SPRITE_LOAD_DATA(Sprite sp, int acc_id)
    {
        this.sprite = sp;
        this.accessory_id = acc_id;
    }
}

public class AccessoryBoxWindow : MonoBehaviour
{
    public AccessoryBoxMain m_AccessoryBoxmMain;
    public GameObject m_TransObj;
    public GameObject m_AccessoryItemPrefab;

    /// <summary>
    /// Six columns, with 0.8 units between cells and rows going downward.
    /// </summary>
    private int _colNum = 6;
    private Vector2 _itemRange = new Vector2(0.8f, -0.8f);

    public List<GameObject> m_AccessoryGameObjList = new List<GameObject>();

    /// <summary>
    /// Static, so all windows share the cache; Awake empties it when a window starts.
    /// </summary>
    public static List<ACCESSORY_SPRITE_LOAD_DATA> _loadSpriteList = new List<ACCESSORY_SPRITE_LOAD_DATA>();

	void Awake ()
    {
        _loadSpriteList.Clear();
	}
	
    void Start()
    {

    }

	// Update is called once per frame
	void Update ()
    {
        AccessorySpriteLoadManagement();
	}

    private float _loadDelta = 0.0f;

    public void AccessorySpriteLoadManagement()
    {
        foreach (GameObject it in m_AccessoryGameObjList)
        {
            AccessoryBoxItem item = it.GetComponent<AccessoryBoxItem>();
            if (item != null)
            {
                if (item.m_AccessoryData != null)
                {
                    if (item.m_AccessoryData.record_flag)
                    {
                        int accessoryID = item.m_AccessoryData.accessory_data.accessory_id;
                        SpriteRenderer sr = item.gameObject.GetComponent<SpriteRenderer>();
                        if (sr != null)
                        {
                            // Refreshes when the cell has no sprite, or when its sprite maps to a
                            // different id, as happens when a reused cell receives another page's
                            // item.
                            if (sr.sprite == null || Util.getIdFromAccessorySprite(sr.sprite.texture) != accessoryID)
                            {
                                bool fFind = false;
                                bool loaded = false;
                                foreach (ACCESSORY_SPRITE_LOAD_DATA elem in _loadSpriteList)
                                {
                                    if (elem.accessory_id == accessoryID)
                                    {
                                        fFind = true;
                                        if (elem.sprite != null)
                                        {
                                            sr.sprite = elem.sprite;
                                            loaded = true;
                                        }
                                        break;
                                    }
                                }
                                if (!fFind)
                                {
                                    // The placeholder is added before the request so later frames
                                    // see the id as pending and don't request it again.
                                    _loadSpriteList.Add(new ACCESSORY_SPRITE_LOAD_DATA(null, accessoryID));

                                    getAccessorySprite(item.m_AccessoryData.accessory_data, delegate(Sprite obj)
                                    {
                                        // The callback files the sprite under the id read back
                                        // from the returned texture. It fills the pending entry,
                                        // or adds one if none matches.
                                        int id = Util.getIdFromAccessorySprite(obj.texture);
                                        fFind = false;
                                        foreach (ACCESSORY_SPRITE_LOAD_DATA elem in _loadSpriteList)
                                        {
                                            if (elem.accessory_id == id)
                                            {
                                                fFind = true;
                                                elem.sprite = obj;
                                                break;
                                            }
                                        }
                                        if (!fFind)
                                        {
                                            _loadSpriteList.Add(new ACCESSORY_SPRITE_LOAD_DATA(obj, id));
                                        }
                                    });
                                }
                                // Stopping at the first cell whose icon isn't ready makes the
                                // cells after it wait, so each frame starts no more than one new
                                // load. Cached icons are assigned without stopping.
                                if (!loaded) { break; }
                            }
                        }
                    }
                    else
                    {
                        // Unrecorded items always show the question icon and never trigger a load.
                        item.setQuestionSprite();
                    }
                }
            }
        }
    }

    public static void getAccessorySprite(DB_DATA_ACCESSORY accData, System.Action<Sprite> func = null)
    {
        // A missing callback becomes an empty one, so the load call always gets a delegate.
        if (func == null)
        {
            func = delegate(Sprite obj)
            {
            };
        }
        Util.getAccessorySprite(accData.accessory_id, func, "s");
    }


    private void AddAccessory(ACCESSORY_BOX_ITEM_DATA itemData)
    {
        if (m_AccessoryItemPrefab != null && m_TransObj != null)
        {
            GameObject itemObj = Instantiate(m_AccessoryItemPrefab) as GameObject;
            if (itemObj != null)
            {
                itemObj.transform.parent = m_TransObj.transform;
                // A new cell's slot is its index in the list, so cells are placed in creation
                // order.
                itemObj.transform.localPosition = getPositionByIndex(m_AccessoryGameObjList.Count);
                itemObj.transform.localScale = m_AccessoryItemPrefab.transform.localScale;

                AccessoryBoxItem item = itemObj.GetComponent<AccessoryBoxItem>();
                if (item != null)
                {
                    item.setAccessory(itemData);
                }
                m_AccessoryGameObjList.Add(itemObj);
            }
        }
    }

    public Vector3 getPositionByIndex(int index)
    {
        // Example: index 7 gives column 7 % 6 = 1 and row 7 / 6 = 1, so the position is (0.8,
        // -0.8, -2).
        return new Vector3(((index % _colNum) * _itemRange.x), (int)(index / _colNum) * _itemRange.y, -2.0f);
    }

    public void ClearAllAccessory()
    {
        foreach (GameObject it in m_AccessoryGameObjList)
        {
            AccessoryBoxItem item = it.GetComponent<AccessoryBoxItem>();
            if (item != null)
            {
                item.clearAccessory();
            }
        }
    }

    public void setAccessory(int index, ACCESSORY_BOX_ITEM_DATA itemData)
    {
        // Grows the list with hidden cells up to index. Cells are never destroyed and are reused
        // by later pages.
        for (int i = m_AccessoryGameObjList.Count; i <= index; ++i)
        {
            AddAccessory(null);
        }
        AccessoryBoxItem item = m_AccessoryGameObjList[index].GetComponent<AccessoryBoxItem>();
        if (item != null)
        {
            item.setAccessory(itemData);
        }
    }

    public void setupPageItems()
    {
        // Clearing first leaves cells past the new page's item count hidden.
        ClearAllAccessory();
        List<ACCESSORY_BOX_ITEM_DATA> items = LoadDataBase<AccessoryBoxData>.Instance.pageAccessoryListData;
        int cnt = 0;
        foreach (ACCESSORY_BOX_ITEM_DATA it in items)
        {
            setAccessory(cnt, it);
            ++cnt;
        }
    }


}
