/*
 * Tweens this object's alpha for screen fades, after moving it under the "Panel" object without
 * changing its local layout.
 */
using UnityEngine;

public class Fade : MonoBehaviour {

	void Awake()
	{
		// Local position and scale are saved because reparenting keeps world values; restoring
		// them keeps the prefab's layout inside Panel.
		Vector3 pos = gameObject.transform.localPosition;
		Vector3 scl = gameObject.transform.localScale;
		
		gameObject.transform.parent = GameObject.Find("Panel").transform;
		gameObject.transform.localPosition = pos;
		gameObject.transform.localScale = scl;
	}

	public void FadeOut(float sec, EventDelegate.Callback cbFunc)
	{
		// Each call adds a new TweenAlpha component rather than reusing an earlier one.
		TweenAlpha tweenAlpha = gameObject.AddComponent<TweenAlpha>();
		tweenAlpha.from = 0f;
		tweenAlpha.to = 1f;
		
		tweenAlpha.duration = sec;
		tweenAlpha.Play();
		
		if (cbFunc != null)
		{
			tweenAlpha.AddOnFinished(cbFunc);
		}
	}
	
	public void FadeIn(float sec, EventDelegate.Callback cbFunc)
	{
		TweenAlpha tweenAlpha = gameObject.AddComponent<TweenAlpha>();
		tweenAlpha.from = 1f;
		tweenAlpha.to = 0f;
		
		tweenAlpha.duration = sec;
		tweenAlpha.Play();

		if (cbFunc != null)
		{
			tweenAlpha.AddOnFinished(cbFunc);
		}
	}
}
