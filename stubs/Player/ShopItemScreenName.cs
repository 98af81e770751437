// Stands in for the eye that tells the shop's items apart: once an item shows its data, its buy
// button's visible part takes the name "buy<payment_id>" (a tap there hits the button) and its
// picture, which opens the detail, "detail<payment_id>".
using UnityEngine;

class ShopItemScreenName : MonoBehaviour
{
    void LateUpdate()
    {
        ShopItem item = GetComponent<ShopItem>();
        if (item.DataShopItem == null) return;
        Transform button = transform.FindChild("Button");
        for (int i = 0; i < button.childCount; i++)
            if (button.GetChild(i).gameObject.activeSelf) button.GetChild(i).gameObject.name = "buy" + item.DataShopItem.payment_id;
        transform.FindChild("SpriteItem").gameObject.name = "detail" + item.DataShopItem.payment_id;
        enabled = false;
    }
}
