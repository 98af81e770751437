/*
 * Leaves the battle result screen: to the birth scene when there are drops, otherwise home or to
 * the stage's scenario.
 */
using UnityEngine;

public class ButtonResultNext : ButtonBase {
	private int _dropNum;

	protected override void exec() {
		_execFlg = true;
		if (_dropNum > 0) {
			SceneBase.moveScene("birth");
		} else {
			int stageId = LoadDataBase<BattleData>.Instance.stageData.getValue("stage_id", 0);
			bool replayFlg = LoadDataBase<BattleData>.Instance.stageData.getValue("clear_num", 0) == 0 ? false : true;
			bool storySkipFlg = PlayerPrefs.GetInt("storySkip", 1) == 1 ? true : false;

			Utage.AdvEngineStarter.loadTsvUrl = Util.getScenarioTsvURL(stageId, true);
			// The scenario plays only for an epilogue stage on first clear (clear_num 0) or with
			// storySkip set off. storySkip defaults to 1, so a replayed epilogue with no saved
			// setting goes home.
			if (LoadDataBase<BattleData>.Instance.stageData.getValue("stage_is_epilogue", 0) == 0 || (replayFlg == true && storySkipFlg == true)) {
				LoadDataBase<HomeData>.Instance.homeInit();
			} else {
				UtilSound.setUtageVolume();
				int display_type = LoadDataBase<BattleData>.Instance.stageData.getValue("stage_is_boss", 0);
				if (display_type != 2) {
					UtilSound.playVolumeBGM(BGMConst.BGM_STORY, true);
				} else {
					UtilSound.playVolumeBGM(BGMConst.BGM_STORY_BOSS, true);
				}
				SceneBase.moveScene("scenario1");
			}
		}
	}

	public void setDropNum(int dropNum) {
		_dropNum = dropNum;
	}
}
