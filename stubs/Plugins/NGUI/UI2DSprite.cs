// Stand-in for NGUI's UI2DSprite: keeps the sprite and fill the code sets.
using UnityEngine;

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
    public float fillAmount = 1f;
}
