using UnityEngine;

/// <summary>
/// Home's character vote button ("buttonVoteList"): loads the vote's cats and reward tiers and
/// votes a ticket for the first cat, then shows the server's message. The vote's own screen is not
/// in the project.
/// </summary>
public class ButtonVoteList : ButtonBase
{
	public GameObject dialogPrefab;

	protected override void exec()
	{
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
		voteData vote = LoadDataBase<voteData>.Instance;
		vote.initVoteList(() => vote.initVoteInformation(() => {
			// no vote in session or no ticket: nothing to vote
			if (vote.inSessionFlag && vote.userVoteTicketNum > 0) {
				vote.initVoteExecute(vote.getVoteCatDataByIndex(0).cat_chara_id, () => DialogPopup.popup(dialogPrefab, vote.voteResultMessage));
			}
		}));
	}
}
