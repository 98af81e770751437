/*
 * One cell of the collection grid. The window assigns or clears its data, and the window's
 * per-frame loader fills its sprite later. Tapping opens the detail popup only for recorded items.
 */
using UnityEngine;

public class AccessoryBoxItem : ButtonBase
{
    public ACCESSORY_BOX_ITEM_DATA m_AccessoryData;

    public GameObject m_AccessoryBoxItenInfoPrefab;

    public Sprite m_iconQuestion;

    protected override void exec()
    {
        base.exec();
        // Unrecorded cells show the question icon and do nothing on tap beyond the base handling.
        if (m_AccessoryData != null && m_AccessoryData.record_flag)
        {
            UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
            AccessoryBoxInfoPopup.Instantiate(m_AccessoryBoxItenInfoPrefab, m_AccessoryData);            
        }
    }

    public void clearAccessory()
    {
        gameObject.SetActive(false);
        SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            sr.sprite = null;
        }
        m_AccessoryData = null;

    }

    public void setAccessory(ACCESSORY_BOX_ITEM_DATA itemData)
    {
        if (itemData == null)
        {
            clearAccessory();
            return;
        }
        // The sprite is emptied so the window's loader sees a missing icon and fetches the one for
        // the new data.
        SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            sr.sprite = null;
        }
        gameObject.SetActive(true);
        m_AccessoryData = itemData;
    }

    public void setQuestionSprite()
    {
        SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            sr.sprite = m_iconQuestion;
        }
    }
}
