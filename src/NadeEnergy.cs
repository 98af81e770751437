/*
 * Animates an energy ball in two half-second stages: Start pushes it away from (0, -0.5) while
 * shrinking it to 0.75, waitStart then flies it to (0, 0.25) at scale 0.1, and waitMove destroys
 * its parent, so the ball needs a parent object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//おしゃぶり用のエネルギー玉
public class NadeEnergy : MonoBehaviour {

	private const float ENERGY_START_TIME = 0.5f;
	private const float ENERGY_MOVE_TIME = 0.5f;

	// Use this for initialization
	void Awake () {

	}

	void Start () {

		Vector3 wrkVec = new Vector3(0f, -0.5f) - transform.position;
		// The target is the position plus half its offset from (0, -0.5): from (0, 0.5), wrkVec is
		// (0, -1), so the ball moves up to (0, 1).
		iTween.MoveTo(gameObject, transform.position - wrkVec / 2, ENERGY_START_TIME);
		iTween.ScaleTo(gameObject, new Vector3(0.75f, 0.75f, 0.75f), ENERGY_START_TIME);
		StartCoroutine("waitStart", ENERGY_START_TIME);
	}

	public IEnumerator waitStart(float time){
		
		yield return new WaitForSeconds(time);

        iTween.MoveTo(gameObject, new Vector3(0f, 0.25f, 0f), ENERGY_MOVE_TIME);
        iTween.ScaleTo(gameObject, new Vector3(0.1f, 0.1f, 0.1f), ENERGY_MOVE_TIME);
        StartCoroutine("waitMove", ENERGY_MOVE_TIME);
    }
	
    public IEnumerator waitMove(float time){

        yield return new WaitForSeconds(time);

        Destroy(gameObject.transform.parent.gameObject);
        
    }

}
