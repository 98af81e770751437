// Stand-in for NGUI's UIDrawCall: only its Clipping modes, used by UIPanel.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping
    {
        None,
        SoftClip,
        ConstrainButDontClip,
    }
}
