/*
 * Sets the UI2DSprite on the same object to the sprite paired with an ElementConst. keys and
 * values are parallel lists, so the sprite at the key's index is used. Editing in the editor
 * reruns setData through OnValidate, which first adds a UI2DSprite if none exists.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ElementConst -> Sprite の対応テーブルを元に、Spriteを切り替える。
/// GameObjectにUI2DSpriteを追加して接続しておく。
/// </summary>
public class ElementSpriteSwitcher : MonoBehaviour
{
    public ElementConst data;
    public List<ElementConst> keys;
    public List<Sprite> values;

    public void setData(ElementConst data)
    {
        this.data = data;

        int index = keys.IndexOf(data);
        // An unknown key leaves the current sprite unchanged; the warning is logged only outside
        // the editor.
        if (index == -1)
        {
            if (!Application.isEditor) { Debug.LogWarning("No sprite for specified data is found. data: " + data); }
            return;
        }
        Sprite sprite = values[index];

        UI2DSprite k = GetComponent<UI2DSprite>();
        k.sprite2D = sprite;
        // A null sprite clears the image but keeps the old width and height.
        if (sprite != null)
        {
            k.width = (int)sprite.rect.width;
            k.height = (int)sprite.rect.height;
        }
    }

    void OnValidate()
    {
        if (GetComponent<UI2DSprite>() == null) { gameObject.AddComponent<UI2DSprite>(); }
        setData(data);
    }
}
