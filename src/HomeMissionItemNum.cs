/*
 * Shows the mission item count from the home scene's player status: text refreshed every frame,
 * background hidden and setActive(false) called at zero, both restored once the count becomes
 * nonzero.
 */
using UnityEngine;

public class HomeMissionItemNum : HomeString
{
	SpriteRenderer bg = null;

	protected override void Awake(){
		base.Awake();
		bg = transform.FindChild("missionItemNumBg").GetComponent<SpriteRenderer>();
	}

	// Use this for initialization
	protected override void Start ()
	{
		base.Start();
		setText( homeMain.playerSts.missionItemNum.ToString());
	}
	
	// Update is called once per frame
	void Update ()
	{
		setText( homeMain.playerSts.missionItemNum.ToString() );
		// Toggles only on change, using the renderer's enabled flag as the stored state.
		if( homeMain.playerSts.missionItemNum == 0 && bg.renderer.enabled )
		{
			bg.renderer.enabled = false;
			setActive(false);
		}
		else if (homeMain.playerSts.missionItemNum != 0 && bg.renderer.enabled == false)
		{
			bg.renderer.enabled = true;
			setActive(true);
		}
	}
}
