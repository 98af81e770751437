/*
 * Plays an opening video, then loads the "title" scene when the video ends or the first mouse
 * button is released. Start also queues a random title voice after one second and clears Unity's
 * asset cache while a stored flag is still 0. It also reads the saved BGM volume, which Update
 * pushes into the player every frame. If the reported Android version is below 4.0, Start loads
 * the title scene without creating a player, so every mediaPlayer null check stays false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Media player main.
/// </summary>
public class MediaPlayerMain : MonoBehaviour
{
	public GameObject mediaPlayerPrefab;
	
	public GameObject videoTexturePlayerPrefab;
	
	// private
	private MediaPlayer mediaPlayer;

	private VideoTexturePlayer videoTexturePlayer;

	private int bgmVolume = 100;

	// Use this for initialization
	void Start()
	{
		StartCoroutine("waitVoice");

		// AppPartyTracker
		AppPartyTrack.Start();

		// cache clear
		if (PlayerPrefs.GetInt("cacheClear_3", 0) == 0) {
			// The flag is written before the clean, so later launches skip it.
			PlayerPrefs.SetInt("cacheClear_3", 1);
			Caching.CleanCache();
		}

		// add config bgmvolme
		bgmVolume = PlayerPrefs.GetInt("bgmVolume", 100);

		float ver = Util.getAndroidVersion();
		if (ver < 4.0f) {
			Application.LoadLevel("title");
		} else {
			GameObject obj = (GameObject)Instantiate(mediaPlayerPrefab);
			mediaPlayer = obj.GetComponent<MediaPlayer>();
			mediaPlayer.Load ("opening.mp4");
			GameObject videoTexture = obj.transform.FindChild("mediaPlayerCtrl").gameObject;
			videoTexture.GetComponent<MediaPlayerCtrl>().Resize();
			videoTexture.GetComponent<MediaPlayerCtrl>().OnResize += () => {
				mediaPlayer.transform.localScale = new Vector3(.025f, .025f, 1);
			};

			// Play seeks to 0 and raises the flag that MediaPlayer.Update uses to start playback
			// and read the duration behind IsEnd.
			mediaPlayer.Play();
		}
	}

	IEnumerator waitVoice() {
		// 一秒後にタイトルボイス再生
		yield return new WaitForSeconds(1);

		// titleボイスランダム
		int rand = UnityEngine.Random.Range(0, 7);	// SE_TITLE_1〜7
		UtilSound.playVolumeSE(SEConst.SE_TITLE_1 + rand);
	}

	private float Aspect()
	{
		float clientWidth = (float)Screen.width;
		float clientHeight = (float)Screen.height;
		float targetRatio = 2f / 3f;
		
		float clientRatio = clientHeight / clientWidth;
		
		float aspect = 1f;
		if (targetRatio > clientRatio) {
			aspect = clientRatio / targetRatio;
		} else {
			aspect = targetRatio / clientRatio;
		}
		return aspect;
	}

	void Update()
	{
		if (mediaPlayer != null) {
			// MediaPlayer divides this by 100, so the stored 0 to 100 setting becomes a 0 to 1
			// volume.
			mediaPlayer.Volume = bgmVolume;
			if (mediaPlayer.IsEnd || Input.GetMouseButtonUp(0)) {
				Application.LoadLevel("title");
			}
		}
	}

	void OnDestroy()
	{
		if (mediaPlayer != null) {
			mediaPlayer.Unload();
		}
	}
}
