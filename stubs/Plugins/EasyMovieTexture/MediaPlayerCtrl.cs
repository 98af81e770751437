// Stands in for EasyMovieTexture's MediaPlayerCtrl. No movie file is shipped, so a loaded movie is
// an empty clip of EMPTY_CLIP_MS that is at its end as soon as it plays.
using System;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
	const int EMPTY_CLIP_MS = 1;

	public bool m_bLoop;
	public event Action OnResize;

	string file;
	int duration, seekPosition;
	bool playing;
	float volume = 1f;
	Texture2D videoTexture;

	public Texture GetVideoTexture()
	{
		if (videoTexture == null) videoTexture = new Texture2D(1, 1);
		return videoTexture;
	}

	public void Load(string fileName)
	{
		Debug.Log("MediaPlayerCtrl: asked to play " + fileName + "; no movie here, it plays as an empty clip");
		file = fileName;
		duration = EMPTY_CLIP_MS;
		seekPosition = 0;
		playing = false;
	}

	public void UnLoad()
	{
		file = null;
		duration = seekPosition = 0;
		playing = false;
	}

	// Playing an empty clip reaches its end at once; the first play reports the picture's size.
	public void Play()
	{
		if (file == null) return;
		if (!playing) Resize();
		playing = true;
		seekPosition = duration;
	}

	public void SeekTo(int position)
	{
		seekPosition = Mathf.Clamp(position, 0, duration);
	}

	public int GetSeekPosition()
	{
		return seekPosition;
	}

	public int GetDuration()
	{
		return duration;
	}

	public void SetVolume(float volume)
	{
		this.volume = volume;
	}

	public void Resize()
	{
		if (OnResize != null) OnResize();
	}
}
