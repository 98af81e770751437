/*
 * Holds a sound-effect file name paired with its playback volume.
 */
using UnityEngine;

public class SEData
{
	public SEData(string fileName_, float volume_)
	{
		fileName = fileName_;
		volume = volume_;
	}
	public string fileName;
	public float volume;
}
