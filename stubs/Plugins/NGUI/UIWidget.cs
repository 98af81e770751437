// Stand-in for NGUI's UIWidget: the state shared by drawn widgets (colour, alpha, depth, size).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    // x, y: bottom-left corner in the parent's space; the widget is centred on the rect.
    public void SetRect(float x, float y, float width, float height)
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(x + width * 0.5f, y + height * 0.5f, pos.z);
        this.width = Mathf.RoundToInt(width);
        this.height = Mathf.RoundToInt(height);
    }
}
