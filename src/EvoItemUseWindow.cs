using UnityEngine;

/// <summary>
/// Evolution confirm window. OK hands on to the caller, which runs Evolution/Evolution;
/// a missing gold bell or love level is explained here instead.
/// </summary>
public class EvoItemUseWindow : MonoBehaviour
{
	public GameObject dialog;

	VoidCallback okCallback;
	VoidCallback closeCallback;

	private bool pushedOK = false;

	public static GameObject Instantiate(GameObject prefab, VoidCallback ok_, VoidCallback close_)
	{
		GameObject inst = Instantiate(prefab) as GameObject;
		EvoItemUseWindow component = inst.GetComponent<EvoItemUseWindow>();
		component.okCallback = ok_;
		component.closeCallback = close_;
		return inst;
	}

	void Start()
	{
		// Keep the prefab's local position and scale under Panel.
		Vector3 scale = transform.localScale;
		Vector3 pos = transform.localPosition;
		transform.parent = GameObject.Find("Panel").transform;
		transform.localPosition = pos;
		transform.localScale = scale;
	}

	public void use()
	{
		if (pushedOK) {
			return;
		}
		switch (LoadDataBase<EvolutionData>.Instance.condition) {
		case EvolutionData.Condition.NG_GOLD_BELL_SHORTAGE:
			DialogPopup.popup(dialog, "金の鈴が足りないにゃ！\nおしごとで集めるにゃ？", "進化", () => {
				Destroy(gameObject);
				LoadDataBase<MissionData>.Instance.missionInit();
			}, null, DialogPopup.Type.IIE_HAI);
			return;
		case EvolutionData.Condition.NG_NOT_ENOUGH_LOVE:
			DialogPopup.popup(dialog, "親愛度が足りないにゃ！", "進化", null, null, DialogPopup.Type.OK);
			return;
		}
		// The caller destroys this window once the evolution is done.
		pushedOK = true;
		okCallback();
	}

	public void close()
	{
		Destroy(gameObject);
		closeCallback();
	}
}
