// Stands in for the Utage ADV engine's starter: the game sets which scenario file it loads; in the
// scenario scene the engine loads that file from the server and plays it (a blank file ends at once).
using System.Collections;
using UnityEngine;

namespace Utage
{
	public class AdvEngineStarter : MonoBehaviour
	{
		// Scenario (TSV) URL the story scene loads next.
		public static string loadTsvUrl;

		// True once the scenario has played to its end.
		public bool IsEndScenario { get; private set; }

		IEnumerator Start()
		{
			WWW www = new WWW(loadTsvUrl);
			yield return www;
			Debug.Log("Utage: played " + loadTsvUrl + (www.error == null ? "" : " (" + www.error + ")"));
			IsEndScenario = true;
		}
	}
}
