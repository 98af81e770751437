/*
 * Base class for the home-screen text components. Awake looks up HomeMain once and keeps it in a
 * static field that all subclasses read when they set their text.
 */
using UnityEngine;

public class HomeString : NormalStringBase {

	//ホーム
	protected static HomeMain homeMain = null;

	/*-------------------------------------------------------------------------------
		Awake
	-------------------------------------------------------------------------------*/
	virtual protected void Awake () {
	
		//ホーム
		if (homeMain == null) {
			// Only the first instance to wake while the field is null does the scene search; later
			// instances reuse the stored reference.
			homeMain = GameObject.Find ("homeMain").GetComponent<HomeMain>();
		}
	}
	
	/*-------------------------------------------------------------------------------
		Start
	-------------------------------------------------------------------------------*/
	override protected void Start () {
		
		//Startの親処理
		base.Start ();
	}
}
