// Stand-in for Unity's legacy Animation and AnimationState. Clips are blank (length 0), so a clip
// that is played ends at once; the state keeps the time and speed the code sets.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationState
    {
        public string name { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; }
        public float length { get; set; }
        public bool enabled { get; set; }

        public AnimationState() { speed = 1f; }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        AnimationState current;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }

        public bool isPlaying { get { return current != null && current.enabled && current.time < current.length; } }

        // Plays the default clip (the first one named, or a blank one).
        public bool Play()
        {
            foreach (AnimationState s in states.Values) return Play(s.name);
            return Play("");
        }

        public bool Play(string name)
        {
            Stop();
            current = this[name];
            current.enabled = true;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in states.Values) { s.enabled = false; s.time = 0f; }
            current = null;
        }
    }
}
