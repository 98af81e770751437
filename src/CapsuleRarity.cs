/*
 * Sets this object's sprite from raritySprite according to an accessory rarity.
 */
using UnityEngine;

public class CapsuleRarity : MonoBehaviour
{
    public Sprite[] raritySprite = new Sprite[3];

    void Awake()
    {

    }

    void Update()
    {

    }

    public void setRarity(AccessoryRarityConst rarity)
    {
        // Rarity 1 selects element 0 and rarity 3 selects element 2; rarity 0 gives index -1 and
        // throws.
        this.transform.gameObject.GetComponent<SpriteRenderer>().sprite = raritySprite[(int)rarity - 1];
    }
}
