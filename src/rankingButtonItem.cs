using UnityEngine;

/// <summary>
/// Button on a ranking row: visits that player's home.
/// </summary>
public class rankingButtonItem : ButtonBase {

	public int m_userId = 0;

	protected override void exec() {
		if (m_userId <= 0 || m_userId == SceneBase.userID) {
			return;
		}
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
		_execFlg = true;
		LoadDataBase<FriendHomeData>.Instance.homeInit(m_userId, () => {
			LoadDataBase<HomeData>.Instance.homeInit();
		});
	}
}
