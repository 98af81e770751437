/// <summary>
/// Button that marks itself as executing, plays the long button sound, then calls homeInit.
/// </summary>
public class ButtonAccessoryGachaHome : ButtonBase {

	protected override void exec() {
        _execFlg = true;
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_LONG);
		LoadDataBase<HomeData>.Instance.homeInit();
	}

}
