/*
 * Shows the sprite paired with a MissionStatus, matching keys and values by index, and sizes the
 * UI2DSprite to the sprite's rect.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionStatusSpriteSwitcher : MonoBehaviour {
	public MissionStatus data;
	public List<MissionStatus> keys;
	public List<Sprite> values;
	
	public void setData(MissionStatus data) {
		this.data = data;
		int index = keys.IndexOf(data);
		// An unmatched status leaves the current sprite unchanged; the warning is logged only
		// outside the editor.
		if (index == -1) {
			if (!Application.isEditor) {
				Debug.LogWarning("No sprite for specified data is found. data: " + data.ToString());
			}
			return;
		}
		
		Sprite sprite = this.values[index];
		UI2DSprite sprite2D = GetComponent<UI2DSprite>();
		sprite2D.sprite2D = sprite;
		if (sprite != null) {
			sprite2D.width = (int) sprite.rect.width;
			sprite2D.height = (int) sprite.rect.height;
		}
	}
	
	void OnValidate()
	{
		if (GetComponent<UI2DSprite>() == null) {
			gameObject.AddComponent<UI2DSprite>();
		}
		this.setData(data);
	}
}
