// Stand-in for NGUI's UITweener: plays once from the start when enabled, over game time, after
// delay; applies each frame's value and calls onFinished once at the end.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mElapsed;
    bool mDone;

    public void Play()
    {
        enabled = true;
    }

    public void AddOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Add(onFinished, del);
    }

    protected void OnEnable()
    {
        if (mDone)
        {
            mElapsed = 0f;
            mDone = false;
        }
    }

    protected void Update()
    {
        if (mDone) return;
        mElapsed += Time.deltaTime;
        float t = mElapsed - delay;
        if (t < 0f) return;
        float factor = duration > 0f ? Mathf.Clamp01(t / duration) : 1f;
        OnUpdate(factor);
        if (factor < 1f) return;
        mDone = true;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    // Applies the value at factor (0 = from, 1 = to).
    protected abstract void OnUpdate(float factor);
}
