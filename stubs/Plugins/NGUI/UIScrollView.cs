// Stand-in for NGUI's UIScrollView. Scrolling moves the panel's transform by d and its clipOffset
// by -d, so localPosition + clipOffset stays the panel's resting place.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
        Custom,
    }

    public Movement movement = Movement.Horizontal;
    public float momentumAmount = 35f;
    public Vector3 currentMomentum = Vector3.zero;

    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    // Scrolls back to the start along the axes it moves on.
    public void ResetPosition()
    {
        UIPanel p = panel;
        if (p == null) return;
        Vector3 pos = transform.localPosition;
        Vector2 off = p.clipOffset;
        if (movement != Movement.Vertical) { pos.x += off.x; off.x = 0f; }
        if (movement != Movement.Horizontal) { pos.y += off.y; off.y = 0f; }
        transform.localPosition = pos;
        p.clipOffset = off;
        currentMomentum = Vector3.zero;
    }

    public void DisableSpring()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
    }
}
