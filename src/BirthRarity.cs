/*
 * Sets the sprite to raritySprite[rarity - 1], so rarity value 1 uses index 0.
 */
using UnityEngine;

public class BirthRarity : MonoBehaviour {

	public Sprite[] raritySprite = new Sprite[3];

	private void Awake(){
	}
	
	private void Update(){
	}

	public void setRarity( RarityConst rarity ){
		transform.gameObject.GetComponent<SpriteRenderer>().sprite = raritySprite[(int)rarity - 1];
	}
}
