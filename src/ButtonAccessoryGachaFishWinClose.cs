/// <summary>
/// Close button for the fish window. Hit testing is on only during its own update, and exec plays
/// the cancel sound and closes the window.
/// </summary>
public class ButtonAccessoryGachaFishWinClose : ButtonBase {

    public AccessoryGachaFishWindow gachaFishWindow;

    protected override void Update() {
        Util.setHitEnable(true);
        base.Update();
        Util.setHitEnable(false);
    }

    protected override void exec() {
        _execFlg = true;
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_CANCEL);
        gachaFishWindow.close();
    }

    void OnDestroy() {
        Util.setHitEnable(true);
    }
}
