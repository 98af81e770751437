/*
 * Drives one accessory slot's child objects, which it finds by name: icon, icon_bg with its gold,
 * silver and bronze frames, lock and cursor. A slot holds a user accessory id, which is -1 while
 * empty, and an accessory id. SetAccessoryInfo fills both ids and shows the icon and frame, while
 * clearAccessory resets them and hides everything except the lock and cursor it is told to show.
 * Pressing the slot passes its order number to the assigned callback.
 */
using UnityEngine;

public class AccessorySlotItem : MonoBehaviour
{
    /// <summary>
    /// Defaults to a no-op, so pressing a slot before a callback is assigned does nothing.
    /// </summary>
    public System.Action<int> OnPushAccessorySlot = (orderNo) => { };    // 携行アクセサリースロット 押した時に呼ばれる関数登録 外部依存
	public int m_AccessoryId;       // 公開アクセサリId brief: maser Id
    public int m_UserAccessoryId = -1;   // 固有アクセサリId brief: user Id

    /// <summary>
    /// Stays 0 until setOrderNo is called.
    /// </summary>
    private int _orderNo = 0;

	/* Initialize */
	void Awake ()
	{
        // Starts every slot empty, unlocked and without a cursor.
        clearAccessory();
	}

	// Update is called once per frame
	void Update()
	{

	}

    // 携行アクセサリースロット 押した時
    public void PushAccessorySlot()
    {
        OnPushAccessorySlot(_orderNo);
    }

    // 携行アクセサリースロットに登録
    public void SetAccessoryInfo(int userAccId, int accessoryId, int rarity)
    {
        m_UserAccessoryId = userAccId;
        m_AccessoryId = accessoryId;
        Transform icon_transform = gameObject.transform.Find("icon");
        Transform icon_bg_transform = gameObject.transform.Find("icon_bg");
        if (icon_transform != null)
        {
            UI2DSprite image_sprite = icon_transform.gameObject.GetComponent<UI2DSprite>();
            // The sprite is assigned whenever the loader invokes this delegate.
            Util.getAccessorySprite(accessoryId, delegate (Sprite obj) {
                image_sprite.sprite2D = obj;
            }, "s");
            icon_transform.gameObject.SetActive(true);
        }

        if (icon_bg_transform != null)
        {
            // Rarity 3, 2 and 1 show the gold, silver and bronze frame; any other value leaves the
            // background shown with no frame.
            icon_bg_transform.gameObject.transform.Find("gold").gameObject.SetActive(rarity == 3);
            icon_bg_transform.gameObject.transform.Find("silver").gameObject.SetActive(rarity == 2);
            icon_bg_transform.gameObject.transform.Find("bronze").gameObject.SetActive(rarity == 1);
            icon_bg_transform.gameObject.SetActive(true);
        }
    }

    public void setOrderNo(int no)
    {
        _orderNo = no;
    }

    public void clearAccessory(bool cursorFlag = false, bool lockFlag = false)
    {
        m_UserAccessoryId = -1;
        m_AccessoryId = 0;
        Transform icon_transform = gameObject.transform.Find("icon");
        Transform icon_bg_transform = gameObject.transform.Find("icon_bg");
        Transform lock_transform = gameObject.transform.Find("lock");
        Transform cursor_transform = gameObject.transform.Find("cursor");

        if (icon_transform != null)
        {
            icon_transform.gameObject.SetActive(false);
        }

        if (icon_bg_transform != null)
        {
            icon_bg_transform.gameObject.SetActive(false);
        }
        if (lock_transform != null)
        {
            lock_transform.gameObject.SetActive(lockFlag);
        }

        if (cursor_transform != null)
        {
            cursor_transform.gameObject.SetActive(cursorFlag);
        }
    }

    public void lockSlot()
    {
        clearAccessory(false, true);
    }

    public void changeSelect(bool fSelect)
    {
        Transform cursor_transform = gameObject.transform.Find("cursor");
        if (cursor_transform != null)
        {
            cursor_transform.gameObject.SetActive(fSelect);
        }
    }
}
