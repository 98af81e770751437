/*
 * Keeps the lock state in which of two child objects is active, so IsLock reflects the last
 * ShowButton call or the scene's starting state.
 */
using UnityEngine;

public class DeckEditLockButton : ButtonBase {
    public GameObject									unlockButton;
    public GameObject									lockButton;
    public GameObject									frameFire;
    public GameObject									frameWater;
    public GameObject									frameWind;

    public GameObject									frameShine;
    public GameObject									frameDark;

    /// <summary>
    /// Reads lockButton's own active flag, so the result does not depend on whether a parent is
    /// active.
    /// </summary>
    public bool IsLock {
        get { return lockButton.activeSelf; }
    }

    public bool EnableTouch {
        set { _autoExecFlg = value; }
    }

    protected override void Awake() {
        base.Awake();
        _scaleFlg = false;
    }

    public void ShowButton(bool isLock) {
        lockButton.SetActive(isLock);
        unlockButton.SetActive(!isLock);
    }

    /// <summary>
    /// Turns on exactly one frame for the five listed elements; any other value turns all five off.
    /// </summary>
    public void ShowFrame(ElementConst elementType) {
        frameFire.SetActive(elementType == ElementConst.ELEMENT_TYPE_FIRE);
        frameWater.SetActive(elementType == ElementConst.ELEMENT_TYPE_WATER);
        frameWind.SetActive(elementType == ElementConst.ELEMENT_TYPE_WIND);
        frameShine.SetActive(elementType == ElementConst.ELEMENT_TYPE_SHINE);
        frameDark.SetActive(elementType == ElementConst.ELEMENT_TYPE_DARK);
    }

    /// <summary>
    /// Starts as an empty lambda so exec can call it without a null check; assigning null would
    /// make the call throw.
    /// </summary>
    public System.Action OnClick = () => { };
    /// <summary>
    /// The sound plays before OnClick, so it has already played even if the handler throws.
    /// </summary>
    protected override void exec() {
        UtilSound.playVolumeSE(SEConst.SE_HIT_SHOOT);
        OnClick();
    }

}
