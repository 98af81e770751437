using UnityEngine;

/// <summary>
/// Video texture player.
/// </summary>
public class VideoTexturePlayer : MonoBehaviour
{
	private int videoInstanceIndex = 0;

	/// <summary>
	/// Gets a value indicating whether this instance is end.
	/// from AndroidPlugin.cs
	/// </summary> 
	public bool IsEnd {
		get {
			VideoTexture video = VTP.videoTextures[videoInstanceIndex];
			if (video != null) {
				if (video.IsVideoLoaded && (video.VideoTime >= video.VideoDuration)) {
					video.IsPaused = true;
					video.videoEnded();
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Sets the paused state.
	/// from AndroidPlugin.cs
	/// </summary>
	public void IsPaused(bool isPaused)
	{
		VideoTexture video = VTP.videoTextures[videoInstanceIndex];
		if (video != null) {
			video.IsPaused = isPaused;
		}
	}

	/// <summary>
	/// Load the specified fileName.
	/// </summary>
	/// <param name="fileName">File name.</param>
	public void Load(string fileName)
	{
		VideoTexture video = VTP.videoTextures[videoInstanceIndex];
		video.videoPaths[videoInstanceIndex] = "/StreamingAssets/" + fileName;
		video.load();
	}

	/// <summary>
	/// Unload media contents.
	/// </summary>
	private void Destroy()
	{
		VideoTexture video = VTP.videoTextures[videoInstanceIndex];
		if (video != null) {
			video.IsPaused = true;
			video.videoEnded();
			video.OnDestroy();
		}
	}

	/// <summary>
	/// Sets the volume.
	/// </summary>
	/// <value>The volume.</value>
	public int Volume {
		set {
			VideoTexture video = VTP.videoTextures[videoInstanceIndex];
			if (video != null) {
				video.VideoVolume = value / 100f;
			}
		}
	}
}
