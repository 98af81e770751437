/// <summary>
/// OK button for the fish window: plays the fish gacha. The window calls buttonReset when a
/// shortage dialog is declined.
/// </summary>
public class ButtonAccessoryGachaFishWinOK : ButtonAccessoryGachaFishWinClose {

    protected override void exec() {
        _execFlg = true;
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
        gachaFishWindow.play();
    }

    public void buttonReset() {
        _execFlg = false;
    }
}
