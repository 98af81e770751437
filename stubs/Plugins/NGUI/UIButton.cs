// Stand-in for NGUI's UIButton: runs its onClick targets on the OnClick message.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public void OnClick()
    {
        if (enabled) EventDelegate.Execute(onClick);
    }
}
