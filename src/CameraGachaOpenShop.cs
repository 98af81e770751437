/*
 * Opens the quick shop window from this object, with the given cancel and OK callbacks.
 */
using UnityEngine;

public class CameraGachaOpenShop : MonoBehaviour {

	
	public GameObject 			itemWindowPrefab;

	void Start () {
	}
	
	void Update () {
	
	}

	// OpenShopWindowを呼び出すための必要な情報を記述
	public void openShop(VoidCallback cancelFunc, VoidCallback okFunk){
		// Reuses an InstantShop already on this object, or adds one, so repeated opens do not
		// stack components.
		InstantShop script = gameObject.GetComponent< InstantShop >();
		if ( script == null ) script = gameObject.AddComponent< InstantShop >();
		script.OpenShopWindow( itemWindowPrefab, cancelFunc, okFunk, 10 );
	}
}
