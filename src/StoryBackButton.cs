/*
 * Back button that grows to 1.1 over 0.2 seconds when a press begins and shrinks back to 1 when it
 * ends; storyButton's Update detects the press and runs these callbacks.
 */
using UnityEngine;


public class StoryBackButton : storyButton
{
	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
    {
		CB_STAT_CHANGE_ON = (GameObject gameObject) =>
		{
			iTween.ScaleTo(gameObject, new Vector3(1.1f, 1.1f, 1.1f), 0.2f);
		};

		CB_STAT_CHANGE_OFF = (GameObject gameObject) =>
		{
			iTween.ScaleTo(gameObject, new Vector3(1f, 1f, 1f), 0.2f);
		};
	}

	protected override void Update()
	{
		base.Update();
	}
}
