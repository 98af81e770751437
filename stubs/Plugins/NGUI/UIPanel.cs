// Stand-in for NGUI's UIPanel: keeps its alpha, depth and clip region.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
    public int depth;
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    // Centre in x, y and size in z, w.
    public Vector4 baseClipRegion;
    public Vector2 clipOffset;
    public Vector2 clipSoftness;
}
