/*
 * Holds a voice clip file name paired with its playback volume.
 */
using UnityEngine;


public class VoiceData
{
	public VoiceData(string fileName_, float volume_)
	{
		fileName = fileName_;
		volume = volume_;
	}
	public string fileName;
	public float volume;
}
