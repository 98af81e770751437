/*
 * Lays out three accessory slot items side by side under this object and routes calls to them by
 * 0-based index. Awake must run before any other method, since every method indexes the item list
 * it fills. The selected slot is kept both as the 1-based selectedSlotNo and as the visible
 * cursor, and ChangeSelectSlot updates the two together.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

/// <summary>
/// メインホームの携行アクセサリースロット（3個）
/// </summary>

public class AccessorySlot : MonoBehaviour
{
	public GameObject accessorySlotItemPrefab;
    public int selectedSlotNo = 1;  // 現在選択中のアクセサリスロット番号（1始まり）

    System.Action[] pushAccessorySlotActions = new System.Action[MAX_SLOT_COUNT];
    List<AccessorySlotItem> accessorySlotItemList = new List<AccessorySlotItem>();

    public const int MAX_SLOT_COUNT = 3;

	/* Initialize */
	void Awake()
	{
        for (int i = 0; i < MAX_SLOT_COUNT; i++)
        {
            GameObject obj = GameObject.Instantiate(accessorySlotItemPrefab) as GameObject;
            obj.transform.parent = this.gameObject.transform;
            // Slots sit 160 units apart, so index 0, 1 and 2 land at x = -160, 0 and 160.
            obj.transform.localPosition = new Vector3(-160 + (160 * i), -10, 0);
            // The scale is reset to the prefab's after reparenting.
            obj.transform.localScale = accessorySlotItemPrefab.transform.localScale;
            AccessorySlotItem item = obj.GetComponent<AccessorySlotItem>();
            accessorySlotItemList.Add(item);
        }
	}

    // Update is called once per frame
    void Update()
    {
	
	}

    public void SetSlotOderNo(int index)
    {
        // Items get a 1-based order number, so index 0 gets 1, and PushAccessorySlot later passes
        // that number to the assigned callback.
        accessorySlotItemList[index].setOrderNo(index + 1);
    }

    public void SetPushAccessorySlotAction(int index, System.Action<int> action)
    {
        accessorySlotItemList[index].OnPushAccessorySlot = action;
    }

    public void SetAccessoryInfo(int index, int userAccId, int accessoryId, int rarity)
    {
        if (index >= 0 && index < MAX_SLOT_COUNT)
        {
            accessorySlotItemList[index].SetAccessoryInfo(userAccId, accessoryId, rarity);
        }
    }

    public int GetUserAccessoryId(int index)
    {
        return accessorySlotItemList[index].m_UserAccessoryId;
    }

    public int GetUserAccessoryIdSelected()
    {
        // selectedSlotNo is 1-based, so slot 1 reads list entry 0, and an empty slot returns -1.
        return accessorySlotItemList[selectedSlotNo - 1].m_UserAccessoryId;
    }

    public void ClearAccessorySlot(int unlockNum)
    {
        int cnt = accessorySlotItemList.Count;
        for (int i = 0; i < cnt; i++)
        {
            bool fLockFlag = false;
            // Slots from unlockNum on are shown locked: with unlockNum 2 only index 2 locks, and
            // with 0 all three do; every cursor is hidden.
            if (i >= unlockNum)
            {
                fLockFlag = true;
            }
            accessorySlotItemList[i].clearAccessory(false, fLockFlag);
        }
    }

    public void LockAccessorySlot(int index)
    {
        if (index >= 0 && index < MAX_SLOT_COUNT)
        {
            accessorySlotItemList[index].lockSlot();
        }
    }

    public void ChangeSelectSlot(int index)
    {
        selectedSlotNo = index + 1;
        int cnt = accessorySlotItemList.Count;
        for (int i = 0; i < cnt; i++)
        {
            bool fSelect = false;
            if (i == index)
            {
                fSelect = true;
            }
            accessorySlotItemList[i].changeSelect(fSelect);
        }
    }
}
