/*
 * An options screen that loads sound volumes and the story-skip flag from PlayerPrefs into its
 * controls on Start. On destroy it saves them back and refreshes audio volumes.
 */
using UnityEngine;

public class OptionMain : MonoBehaviour
{
    public const int DEFAULT_BGM_VOLUME = 100;
    public const int DEFAULT_SE_VOLUME = 100;
    public const int DEFAULT_VOICE_VOLUME = 100;

    public OptionSoundSlider bgmVolumeSlider;
    public OptionSoundSlider seVolumeSlider;
    public OptionSoundSlider voiceVolumeSlider;
    public ButtonOptionCheckBox storySkipCheckBox;
	// Use this for initialization
	void Start ()
    {
		// 親を"Panel"にして、絶対に表示されるように設定しております.
		transform.parent = GameObject.Find ("Panel").transform;

        // Stored integers are divided by 100 for the sliders, so the default of 100 shows as 1.0.
        bgmVolumeSlider.Value = PlayerPrefs.GetInt("bgmVolume", DEFAULT_BGM_VOLUME) / 100.0f;
        seVolumeSlider.Value = PlayerPrefs.GetInt("seVolume", DEFAULT_SE_VOLUME) / 100.0f;
        voiceVolumeSlider.Value = PlayerPrefs.GetInt("voiceVolume", DEFAULT_VOICE_VOLUME) / 100.0f;
        // Story skip is stored as 1 or 0; the default of 1 shows as checked.
        storySkipCheckBox.IsCheck = PlayerPrefs.GetInt("storySkip", 1) == 1;
	}

    void OnDestroy()
    {
        // Slider values are scaled back and rounded, so 0.734 saves as 73.
        PlayerPrefs.SetInt("bgmVolume", Mathf.RoundToInt(100 * bgmVolumeSlider.Value));
        PlayerPrefs.SetInt("seVolume", Mathf.RoundToInt(100 * seVolumeSlider.Value));
        PlayerPrefs.SetInt("voiceVolume", Mathf.RoundToInt(100 * voiceVolumeSlider.Value));
        PlayerPrefs.SetInt("storySkip", storySkipCheckBox.IsCheck ? 1 : 0);
        PlayerPrefs.Save();

        UtilSound.setUtageVolume();
        UtilSound.updateVolumeBGM();
    }
}
