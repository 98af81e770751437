using UnityEngine;

/// <summary>
/// Home's character vote button ("buttonVoteList"): loads the vote's cats and reward tiers, then
/// opens the vote window (voteController) while a vote is in session.
/// </summary>
public class ButtonVoteList : ButtonBase
{
	public GameObject votePrefab;

	protected override void exec()
	{
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
		voteData vote = LoadDataBase<voteData>.Instance;
		vote.initVoteList(() => vote.initVoteInformation(() => {
			// no vote in session: nothing to vote
			if (vote.inSessionFlag) {
				Instantiate(votePrefab);
			}
		}));
	}
}
