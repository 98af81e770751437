/*
 * Button for dialogs: its hit test is limited to the UI layer, and Util.setHitEnable is on only
 * during its own Update.
 */
using UnityEngine;

public class DialogNGUIButton : NGUIButtonBase
{
    protected override void Awake()
    {
        base.Awake();
        _layerMask = 1 << LayerMask.NameToLayer("UI");
    }
 
    protected override void Update()
    {
        Util.setHitEnable(true);
        base.Update();
        Util.setHitEnable(false);
    }
 
    void OnDestroy()
    {
        // Leaves hits enabled after the dialog is gone, since Update last switched them off.
        Util.setHitEnable(true);
    }
}
