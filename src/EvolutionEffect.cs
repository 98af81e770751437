/*
 * Plays a cat's evolution. Start shows the cat before evolving and starts a coroutine that, after
 * a fixed delay, swaps in the evolved cat from dropStatus and plays the fanfare and voice. Only
 * after that does Update accept a tap, which runs the finish callback and destroys the effect.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Evolution effect: the cat before turns into the cat after; a tap then ends it.
/// </summary>
public class EvolutionEffect : MonoBehaviour
{
	private const float CHANGE_TIME = 2f;

	public GameObject simpleCatPrefab;

	VoidCallback finishCallback;

	GameObject catObj;
	/// <summary>
	/// Set only once the new cat is shown, and cleared before the callback so a single tap fires it
	/// once.
	/// </summary>
	bool finishFlg = false;

	public int catIDBefore { get; set; }
	public DropStatus dropStatus { get; set; }

	public static GameObject Instantiate(GameObject prefab, int catIDBefore_, DropStatus dropStatus_, VoidCallback finishCallback_)
	{
		GameObject instance = Instantiate(prefab) as GameObject;
		EvolutionEffect script = instance.GetComponent<EvolutionEffect>();
		script.catIDBefore = catIDBefore_;
		script.dropStatus = dropStatus_;
		script.finishCallback = finishCallback_;
		return instance;
	}

	void Start()
	{
		setCat(catIDBefore);
		UtilSound.playVolumeSE(SEConst.SE_CAT_GROW);
		StartCoroutine(evolve());
	}

	void Update()
	{
		if (finishFlg && Util.shotTest(null, null)) {
			finishFlg = false;
			finishCallback();
			Destroy(gameObject);
		}
	}

	IEnumerator evolve()
	{
		yield return new WaitForSeconds(CHANGE_TIME);

		Destroy(catObj);
		setCat(dropStatus.catID);
		UtilSound.playVolumeSE(SEConst.SE_MINI_FANFARE);
		UtilSound.playVolumeVoice(VoiceConst.VOICE_EVOLUTION, dropStatus.charaID, dropStatus.evoStep, false, dropStatus.featureID_1);
		finishFlg = true;
	}

	private void setCat(int catID)
	{
		// Both cats take their colour from dropStatus, so dropStatus must be set before Start.
		catObj = CatSimple.Instantiate(simpleCatPrefab, new Vector3(0f, -1f), catID, (int)dropStatus.color);
		catObj.transform.parent = transform;
	}
}
