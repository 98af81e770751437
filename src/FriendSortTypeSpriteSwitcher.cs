/*
 * Shows the sprite for a SceneFriendList.SortType. keys and values are parallel lists, so the
 * sprite at the key's index is assigned and the UI2DSprite is sized to its rect.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendSortTypeSpriteSwitcher : MonoBehaviour
{
    public SceneFriendList.SortType data;
    public List<SceneFriendList.SortType> keys;
    public List<Sprite> values;

    public void setData(SceneFriendList.SortType data)
    {
        this.data = data;

        int index = keys.IndexOf(data);

        // An unknown key leaves the current sprite in place. The warning is logged only outside
        // the editor.
        if (index == -1)
        {
            if (!Application.isEditor)
            {
                Debug.LogWarning("No sprite for specified data is found. data: " + data.ToString());
            }
            return;
        }

        var sprite = values[index];
        var uiSprite = GetComponent<UI2DSprite>();
        uiSprite.sprite2D = sprite;

        // A null entry clears the image but keeps the previous size.
        if (sprite != null)
        {
            uiSprite.width = (int)sprite.rect.width;
            uiSprite.height = (int)sprite.rect.height;
        }
    }

    /// <summary>
    /// In the editor this adds a missing UI2DSprite and reapplies data, so inspector changes show
    /// at once.
    /// </summary>
    void OnValidate()
    {
        if (GetComponent<UI2DSprite>() == null)
        {
            gameObject.AddComponent<UI2DSprite>();
        }

        setData(data);
    }
}
