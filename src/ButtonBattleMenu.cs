/*
 * Opens the pause menu from the battle screen. exec sets the shared BattleMain.pauseFlg, hides
 * BattleMain's labels and instantiates the menu prefab, and openMenu lets other code run the same
 * path.
 */
using UnityEngine;

/// <summary>
/// ButtonBattleMenuクラス.
/// </summary>
[AddComponentMenu("Scripts/Buttons/ButtonBattleMenu")]
public class ButtonBattleMenu : ButtonBase {
	
	/// <summary>
	/// バトルメニュー.
	/// </summary>
	public GameObject battleManuPrefab;
	
	/// <summary>
	/// BattleMain.
	/// </summary>
    private BattleMain battleMain;

	/// <summary>
	/// 初期化処理.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		battleMain = GameObject.Find("battleMain").GetComponent<BattleMain>();
	}
	
	/// <summary>
	/// 処理を実行する.
	/// </summary>
	protected override void exec(){
		//停止状態で無いとき
		if(!BattleMain.pauseFlg){
			UtilSound.playVolumeSE(SEConst.SE_OPEN_WINDOW);
			
			//ポーズ状態に
			BattleMain.pauseFlg = true;
			
			battleMain.setLabelVisible(false);
			// ButtonBattleMenuBack later destroys this menu, clears pauseFlg and shows the labels
			// again.
			Instantiate(battleManuPrefab);
		}
	}
	
	/// <summary>
	/// メニュー画面を開く.
	/// </summary>
	public void openMenu() {
		exec();
	}
}
