// Stand-in for Unity's AudioClip and AudioSource: nothing is heard. A source plays for the clip's
// length in game time (a blank clip has length 0 and ends at once).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        float startTime, playedBefore;
        bool playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; }
        public bool loop { get; set; }

        public AudioSource() { volume = 1f; }

        // Seconds into the clip.
        float time { get { return playing ? playedBefore + Time.time - startTime : playedBefore; } }

        public bool isPlaying
        {
            get { return playing && clip != null && (loop ? clip.length > 0f : time < clip.length); }
        }

        public void Play()
        {
            if (!playing && (clip == null || time >= clip.length)) playedBefore = 0f;
            startTime = Time.time;
            playing = true;
        }

        public void Pause()
        {
            playedBefore = time;
            playing = false;
        }

        public void Stop()
        {
            playedBefore = 0f;
            playing = false;
        }
    }
}
