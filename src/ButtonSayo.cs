/*
 * Plays shop voice 28 on press, holding _execFlg true until a coroutine clears it one second
 * later.
 */
using UnityEngine;
using System.Collections;

public class ButtonSayo : ButtonBase
{
	protected override void Awake()
	{
		base.Awake ();
		_scaleFlg = false;
	}

	protected override void exec()
	{
		_execFlg = true;
		// The coroutine is started by its name string, so it must match waitVoice exactly.
		StartCoroutine ("waitVoice");
		UtilSound.playVolumeVoice(VoiceConst.VOICE_SHOP,28);
	}

	private IEnumerator waitVoice()
	{
		yield return new WaitForSeconds (1);
		_execFlg = false;
	}
}
