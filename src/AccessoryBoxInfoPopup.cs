/*
 * Shows the detail popup for one owned accessory. The static Instantiate opens a dialog from the
 * given prefab with the accessory's description and name. It stores the item data on the popup's
 * own component, then starts an asynchronous load of the small icon into the child at scale/icon.
 */
using UnityEngine;

public class AccessoryBoxInfoPopup : MonoBehaviour
{
    public ACCESSORY_BOX_ITEM_DATA m_DataAccessory;

	// Use this for initialization
	void Awake()
    {
	
	}
	
    void Start()
    {
	
	}

    // Update is called once per frame
    void Update()
    {
	
	}

    /// <summary>
    /// Does nothing when either argument is null. The icon only changes when the sprite load calls
    /// back, so until then the popup shows whatever sprite the prefab holds.
    /// </summary>
    public static void Instantiate(GameObject prefab, ACCESSORY_BOX_ITEM_DATA itemData)
    {
        if (itemData == null) { return; }
		if (prefab != null)
		{
			DB_DATA_ACCESSORY accData = itemData.accessory_data;
            GameObject obj = DialogPopup.popup(
				prefab,
				accData.desc,
				accData.name,
				null,
				null,
				DialogPopup.Type.NONE
				);
            if (obj != null)
            {
                AccessoryBoxInfoPopup boxItemInfo = obj.transform.gameObject.GetComponent<AccessoryBoxInfoPopup>();
                if (boxItemInfo != null)
                {
                    boxItemInfo.m_DataAccessory = itemData;
                }

                //アイテムアイコン
                Transform scaleTrans = obj.transform.Find("scale");
                if (scaleTrans != null)
                {
                    Transform iconTrans = scaleTrans.transform.Find("icon");
                    if (iconTrans != null)
                    {
                        UI2DSprite spriteIcon = iconTrans.gameObject.GetComponent<UI2DSprite>();
                        if (spriteIcon != null)
                        {
                            // The "s" variant is the same small icon the collection grid requests.
                            Util.getAccessorySprite(accData.accessory_id, delegate(Sprite loadedSprite)
                            {
                                spriteIcon.sprite2D = loadedSprite;
                            }, "s");
                        }
                        Debug.Log("icon loaded");
                    }
                }
            }
		}
    }
}
