/*
 * Flies one cat sprite to a target, nudges it aside, then removes it. The static Instantiate
 * stores the duration, target and last-hit flag right after spawning, before Start reads them.
 * Start shows finishCat for the last hit, or else one of six normal cats at random. It then tweens
 * to the target over cntVal seconds. After that, moveFinish and viewFinish each wait and move on,
 * so the object lives about cntVal plus 0.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class ComboCatEffect : MonoBehaviour {

	private float _cntVal;
	private Vector3 _targetPos;
	private bool _isLast;
	
	public GameObject normalCat1;
	public GameObject normalCat2;
	public GameObject normalCat3;
	public GameObject normalCat4;
	public GameObject normalCat5;
	public GameObject normalCat6;
	public GameObject finishCat;
	
	public void setCntVal(float cntVal, Vector3 targetPos, bool isLast)
	{
		_cntVal = cntVal;
		_targetPos = targetPos;
		_isLast = isLast;
	}
	
	public static GameObject Instantiate(GameObject prefab, Vector3 pos , float cntVal , Vector3 targetPos , bool isLast = false)
	{
		GameObject hitEffect = (GameObject) GameObject.Instantiate(prefab, pos, Quaternion.identity);
		ComboCatEffect script = hitEffect.transform.gameObject.GetComponent<ComboCatEffect>();
		script.setCntVal(cntVal,targetPos, isLast);
		
		return hitEffect;
	}
	
	void Start(){
		
		if(_isLast){
			finishCat.SetActive(true);
			normalCat1.SetActive(false);
			normalCat2.SetActive(false);
			normalCat3.SetActive(false);
			normalCat4.SetActive(false);
			normalCat5.SetActive(false);
			normalCat6.SetActive(false);
		}else{
			finishCat.SetActive(false);
			normalCat1.SetActive(false);
			normalCat2.SetActive(false);
			normalCat3.SetActive(false);
			normalCat4.SetActive(false);
			normalCat5.SetActive(false);
			normalCat6.SetActive(false);
			// Range excludes 100, so num runs from 1 to 99; for example, 14 % 6 is 2, which
			// enables normalCat3.
			int num = Random.Range(1, 100);
			
			switch(num % 6){
			case 0:
				normalCat1.SetActive(true);
				break;
			case 1:
				normalCat2.SetActive(true);
				break;
			case 2:
				normalCat3.SetActive(true);
				break;
			case 3:
				normalCat4.SetActive(true);
				break;
			case 4:
				normalCat5.SetActive(true);
				break;
			case 5:
				normalCat6.SetActive(true);
				break;
			}
		}
		iTween.MoveTo(this.gameObject, iTween.Hash("x",_targetPos.x, "y",_targetPos.y,"time",_cntVal,"easetype",iTween.EaseType.easeInCirc)); 
		
		StartCoroutine ("moveFinish", _cntVal);
		
	}
	
	private IEnumerator moveFinish(float time) {
		
		yield return new WaitForSeconds(time);
		// Runs once the first tween's time is up; the new target is offset from the stored target,
		// not from the current position.
		iTween.MoveTo(this.gameObject, _targetPos + (Vector3.right * 2) + Vector3.up , 0.5f); 
		StartCoroutine ("viewFinish", 0.5f);
	}
	private IEnumerator viewFinish(float time) {
		
		yield return new WaitForSeconds(time);
		Destroy (this.gameObject);
	}
}
