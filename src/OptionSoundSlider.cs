/*
 * Exposes a UISlider's value as a float property for reading and writing.
 */
using UnityEngine;

public class OptionSoundSlider : MonoBehaviour {
    [SerializeField]
    public UISlider uiSlider;

    public float Value
    {
        get
        {
            return uiSlider.value;
        }

        set
        {
            uiSlider.value = value;
        }
    }
}
