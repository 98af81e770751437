/*
 * Once AnimeFinish is called, waits startTime seconds, flies the star to a fixed gauge point, then
 * shrinks it to nothing, tells the parent NadePopStar to raise the cat's counter and plays a
 * sound.
 */
using UnityEngine;
using System.Collections;

public class NadeGaugeStar : MonoBehaviour {

	private const float STAR_MOVE_TIME = 0.5f;
	public float startTime;

	NadePopStar star;

	// Use this for initialization
	void Awake () {

		// The parent must carry NadePopStar, because waitMove calls it.
		star = transform.parent.GetComponent<NadePopStar>();
	}

	// Update is called once per frame
	void Update () {
	}

	public void AnimeFinish(){
	
		StartCoroutine("waitStart", startTime);

	}

	private IEnumerator waitStart(float time){

		yield return new WaitForSeconds(time);

        iTween.MoveTo(gameObject, new Vector3(-1.10f, 1.75f, 0f), STAR_MOVE_TIME);
        StartCoroutine("waitMove", STAR_MOVE_TIME);
    }

    public IEnumerator waitMove(float time){

        yield return new WaitForSeconds(time);

        iTween.ScaleTo(gameObject, new Vector3(0f, 0f, 0f), STAR_MOVE_TIME);

        star.sntUpdate();
        UtilSound.playVolumeSE(SEConst.SE_STAR_POP);

    }

}
