using UnityEngine;

public class ScenarioMain : SceneBase
{
	protected override void Awake()
	{
		base.Awake();
	}

	private void Update() {
	}
}
