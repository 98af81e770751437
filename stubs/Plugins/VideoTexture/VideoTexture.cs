// Stands in for the Android video-texture plug-in's player. No movie file is shipped, so a loaded
// video is empty: loaded, with time and duration 0, i.e. at its end.
using UnityEngine;

public class VideoTexture
{
	public string[] videoPaths = new string[1];
	public bool IsVideoLoaded;
	public bool IsPaused;
	public float VideoTime;
	public float VideoDuration;
	public float VideoVolume = 1f;

	public void load()
	{
		Debug.Log("VideoTexture: asked to play " + string.Join(", ", videoPaths) + "; no movie here, it is empty");
		IsVideoLoaded = true;
		VideoTime = VideoDuration = 0f;
	}

	public void videoEnded()
	{
		IsPaused = true;
	}

	public void OnDestroy()
	{
		IsVideoLoaded = false;
	}
}
