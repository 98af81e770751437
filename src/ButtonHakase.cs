/*
 * Plays shop voice 7 on press, holding _execFlg true until a coroutine clears it 1.2 seconds
 * later.
 */
using UnityEngine;
using System.Collections;

public class ButtonHakase : ButtonBase
{
	protected override void Awake()
	{
		base.Awake ();
		_scaleFlg = false;
	}

	protected override void exec()
	{
		_execFlg = true;
		StartCoroutine ("waitVoice");
		UtilSound.playVolumeVoice(VoiceConst.VOICE_SHOP,7);
	}

	private IEnumerator waitVoice()
	{
		yield return new WaitForSeconds (1.2f);
		_execFlg = false;
	}
}
