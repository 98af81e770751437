// Stands in for the Utage ADV engine's starter: the game sets which scenario file it loads.
using UnityEngine;

namespace Utage
{
	public class AdvEngineStarter : MonoBehaviour
	{
		// Scenario (TSV) URL the story scene loads next.
		public static string loadTsvUrl;
	}
}
