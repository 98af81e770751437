using UnityEngine;

/// <summary>
/// Media player.
/// </summary>
public class MediaPlayer : MonoBehaviour
{
	public MediaPlayerCtrl mediaPlayerCtrl;
	public Renderer renderer;

	// private
	private float currentDuration = 0;
	private int maxDuration;
	private bool isPlay = false;
	private bool isEnd = false;
	private float volume = 1;

	// Use this for initialization
	void Start()
	{
		renderer.material.mainTexture = mediaPlayerCtrl.GetVideoTexture();
	}

	// Update is called once per frame
	void Update()
	{
		if (isPlay) {
			mediaPlayerCtrl.Play();
			if (mediaPlayerCtrl.GetSeekPosition() > 0) {
				isEnd = false;
				currentDuration = 0;
				maxDuration = mediaPlayerCtrl.GetDuration();
				isPlay = false;
			}
		}

		mediaPlayerCtrl.SetVolume(volume);
		float playerDuration = maxDuration / 1000f;
		if (currentDuration < playerDuration) {
			currentDuration += Time.deltaTime;
			if (currentDuration >= playerDuration) {
				currentDuration = playerDuration;
				isEnd = true;
			}
		}
	}

	/// <summary>
	/// Raises the GU event.
	/// </summary>
	void OnGUI()
	{
		if (GUI.Button(new Rect(-10f, 0, 0, 0), string.Empty)) {}
	}

	/// <summary>
	/// Gets a value indicating whether this instance is end.
	/// </summary>
	/// <value><c>true</c> if this instance is end; otherwise, <c>false</c>.</value>
	public bool IsEnd {
		get { return isEnd; }
	}

	/// <summary>
	/// Gets or sets the is loop.
	/// </summary>
	/// <value>The is loop.</value>
	public bool IsLoop {
		get {
			return mediaPlayerCtrl.m_bLoop;
		}
		set {
			mediaPlayerCtrl.m_bLoop = value;
		}
	}

	/// <summary>
	/// Load the specified fileName.
	/// </summary>
	/// <param name="fileName">File name.</param>
	public void Load(string fileName)
	{
		mediaPlayerCtrl.Load(fileName);
	}

	/// <summary>
	/// Unload media contents.
	/// </summary>
	public void Unload()
	{
		mediaPlayerCtrl.UnLoad();
	}

	/// <summary>
	/// Play this instance.
	/// </summary>
	public void Play()
	{
		isPlay = true;
		mediaPlayerCtrl.SeekTo(0);
	}

	/// <summary>
	/// Sets the volume.
	/// </summary>
	/// <value>The volume.</value>
	public int Volume {
		set {
			volume = value / 100f;
		}
	}
}
