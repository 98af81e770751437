/*
 * Plays a sound effect whenever the UIButton on the same object is clicked. The sound is chosen by
 * looking up this component's Type in the senames table.
 */
using UnityEngine;
using System.Collections;

public class UIButtonSound : MonoBehaviour
{
	private static System.Collections.Generic.IDictionary<Type, SEConst> senames = new System.Collections.Generic.Dictionary<Type, SEConst>()
	{
		{ Type.SHORT, SEConst.SE_BUTTON_SHORT},
		{ Type.LONG, SEConst.SE_BUTTON_LONG},
		{ Type.WINDOW, SEConst.SE_OPEN_WINDOW},
		{ Type.BACK, SEConst.SE_BUTTON_CANCEL},
		{ Type.SHUTTER, SEConst.SE_CAM_SHUTTER}
	};

	public enum Type
	{
		SHORT,
		LONG,
		WINDOW,
		BACK,
		SHUTTER
	}

	public Type type;

	/// <summary>
	/// Reports the sound the current type maps to.
	/// </summary>
	public SEConst dbg_SEConst { get { return senames[type]; } }

	void Awake()
	{
		// A UIButton must be on this object; playSound is added to its onClick.
		EventDelegate.Add(GetComponent<UIButton>().onClick, playSound);
	}

	void playSound()
	{
		UtilSound.playVolumeSE(senames[type]);
	}
}
