// Stand-in for NGUI's TweenAlpha: fades the widget on its object, else the panel.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        float a = Mathf.Lerp(from, to, factor);
        UIWidget w = GetComponent<UIWidget>();
        if (w != null)
        {
            w.alpha = a;
            return;
        }
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) p.alpha = a;
    }
}
