// Stand-in for Unity's Animator: a plain store of parameters and of the state each layer is in.
// There is no controller graph here, so the state changes only through Play.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state) { this.state = state; }

        // Matches "Layer.state" or the bare state name.
        public bool IsName(string name)
        {
            return !string.IsNullOrEmpty(state) && (name == state || name.EndsWith("." + state));
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<int, string> layerStates = new Dictionary<int, string>();

        public float speed { get; set; }

        public Animator() { speed = 1f; }

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
        public void SetInteger(string name, int value) { parameters[name] = value; }

        public void Play(string stateName, int layer = -1)
        {
            int l = layer < 0 ? 0 : layer;
            int dot = stateName.LastIndexOf('.');
            layerStates[l] = dot < 0 ? stateName : stateName.Substring(dot + 1);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string s;
            layerStates.TryGetValue(layerIndex, out s);
            return new AnimatorStateInfo(s);
        }
    }
}
