/*
 * Holds a background-music file name paired with its playback volume.
 */
using UnityEngine;

public class BGMData
{
    public BGMData(string fileName_, float volume_)
    {
        fileName = fileName_;
        volume = volume_;
    }
    public string fileName;
    public float volume;
}
