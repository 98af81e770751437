/*
 * Spawns one-shot effect prefabs at a world position. Six kinds of attack and defense effects each
 * hold five prefabs chosen by element. Barrier, guts, stat-up and stat-down effects use one prefab
 * each, with no element. Instances are left in the scene, since nothing here destroys them.
 */
using UnityEngine;

public class BattleEffect : MonoBehaviour {
	public GameObject barrierPrefab;
	public GameObject gutsPrefab;
	public GameObject statusUpPrefab;
	public GameObject statusDownPrefab;

	public GameObject[] slashPrefab = new GameObject[5];
	public GameObject[] strikePrefab = new GameObject[5];
	public GameObject[] shootAtkPrefab = new GameObject[5];
	public GameObject[] shootDefPrefab = new GameObject[5];
	public GameObject[] magicAtkPrefab = new GameObject[5];
	public GameObject[] magicDefPrefab = new GameObject[5];

	public void popSlashEffect(Vector3 pos, ElementConst element){
		// The slot is the element value minus 1, so values 1 to 5 map to slots 0 to 4; for
		// example, value 3 uses slot 2. Any other value throws IndexOutOfRangeException.
		Instantiate(slashPrefab[(int)element-1], pos, Quaternion.identity);
	}
	public void popStrikeEffect(Vector3 pos, ElementConst element){
		Instantiate(strikePrefab[(int)element-1], pos, Quaternion.identity);
	}
	public void popShootAtkEffect(Vector3 pos, ElementConst element){
		Instantiate(shootAtkPrefab[(int)element-1], pos, Quaternion.identity);
	}
	public void popShootDefEffect(Vector3 pos, ElementConst element){
		Instantiate(shootDefPrefab[(int)element-1], pos, Quaternion.identity);
	}
	public void popMagicAtkEffect(Vector3 pos, ElementConst element){
		Instantiate(magicAtkPrefab[(int)element-1], pos, Quaternion.identity);
	}
	public void popMagicDefEffect(Vector3 pos, ElementConst element){
		Instantiate(magicDefPrefab[(int)element-1], pos, Quaternion.identity);
	}
	/// <summary>
	/// The remaining four effects take no element and always spawn the same prefab.
	/// </summary>
	public void popBarrierEffect(Vector3 pos){
		Instantiate(barrierPrefab, pos, Quaternion.identity);
	}
	public void popGutsEffect(Vector3 pos){
		Instantiate(gutsPrefab, pos, Quaternion.identity);
	}
	public void popStatusUp(Vector3 pos){
		Instantiate(statusUpPrefab, pos, Quaternion.identity);
	}
	public void popStatusDown(Vector3 pos){
		Instantiate(statusDownPrefab, pos, Quaternion.identity);
	}

}
