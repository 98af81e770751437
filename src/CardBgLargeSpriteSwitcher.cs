/*
 * Shows the card background sprite that matches an element and rarity pair. keys and values are
 * parallel lists, so values[i] is the sprite for keys[i]. The lookup depends on CardBgData
 * comparing by value.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CardBgData
{
	public ElementConst element;
	public RarityConst rarity;

	/// <summary>
	/// Equality is by element and rarity, which lets List.IndexOf find a key from a newly built
	/// CardBgData.
	/// </summary>
	public override bool Equals(object obj)
	{
		if(obj == null)
		{
			return false;
		}

		CardBgData args = obj as CardBgData;
		if(args == null)
		{
			return false;
		}

		return (element == args.element) && (rarity == args.rarity);
	}

	public override int GetHashCode()
	{
		return element.GetHashCode() ^ rarity.GetHashCode();
	}
}

public class CardBgLargeSpriteSwitcher : MonoBehaviour
{
	public CardBgData data;

	public List<CardBgData> keys;
	public List<Sprite> values;
	
	#region API
	public void setData(CardBgData data)
	{
		this.data = data;

		int index = keys.IndexOf(data);
		// With no matching key the current sprite is left as is; the warning is logged only
		// outside the editor.
		if(index == -1)
		{
			if(!Application.isEditor)
			{
				Debug.LogWarning("No sprite for specified data is found."
					+ " data: "
					+ data.ToString()
				);
			}
			return;
		}
	

		var sprite = values[index];
		var sprite2d = GetComponent<UI2DSprite>();
		sprite2d.sprite2D = sprite;
		if(sprite != null)
		{
			// The widget takes the sprite's pixel size; a null entry clears the image but keeps
			// the old size.
			sprite2d.width = (int)sprite.rect.width;
			sprite2d.height = (int)sprite.rect.height;
		}
	}
	#endregion API

	void OnValidate()
	{
		// Adds the sprite widget when it is missing, then reapplies data so inspector edits show
		// at once.
		if(GetComponent<UI2DSprite>() == null)
		{
			gameObject.AddComponent<UI2DSprite>();
		}
		
		setData(data);
	}
}
