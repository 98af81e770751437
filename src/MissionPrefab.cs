/*
 * Holds one mission's display data and drives one row of the mission list. Assigning JobData
 * stores the data and refreshes every label and sprite. ButtonAction sends a tap to collect when
 * the status is FINISH and to sceneTransition otherwise. Both set the static current to this row
 * only while they invoke the handler the list assigned.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class MissionPrefabData {
	public int missionId;
	public bool goalByCount;
	public int countFinished;
	public int countNeed;
	public MissionStatus status;
	public MissionType missionType;
	public string description;
	public int itemType;
	public int itemId;
	public int numItem;

    public bool received { get { return status == MissionStatus.RECEIVED;} }
}

public class MissionPrefab : MonoBehaviour
{
	[SerializeField]
	MissionPrefabData data;
	
	public ActiveManager titleManager;
	public UILabel labelCountFinished;
	public UILabel labelCountNeed;
	public MissionStatusSpriteSwitcher statusSpriteSwitcher;
	public UILabel contentLabel;
	public UI2DSprite spriteItem;
	public UILabel labelNumItem;
	public NGUIButtonBase buttonCollect;
	public GameObject objIsReceived;
	
	public static MissionPrefab current;
	public Action onCollect;
	public Action onSceneTransition;

	public MissionPrefabData JobData {
		get { return data; }
		set {
			data = value;
			update(data);
		}
	}

	private void update(MissionPrefabData data)
	{
		if (data.goalByCount) {
			titleManager.setUnique(titleManager.targets[1], true);
			// Min caps the shown progress at the goal, so 12 done of 10 needed shows 10 and 10.
			labelCountFinished.text = Math.Min(data.countFinished, data.countNeed).ToString();
			labelCountNeed.text = data.countNeed.ToString();
		} else {
			titleManager.setUnique(titleManager.targets[0], true);
		}
		statusSpriteSwitcher.setData(data.status);
		contentLabel.text = data.description.ToString();
		
		// The sprite is assigned inside the callback rather than returned, so spriteItem changes
		// whenever Util.getRewardSprite invokes it.
		Util.getRewardSprite((Sprite sp) =>
		                     {
					spriteItem.sprite2D = sp;
				},
		                     	data.itemType,
		                     	data.itemId,
		                     	"s");
		labelNumItem.text = data.numItem.ToString();

		// Only RECEIVED disables the button; NEW and other states keep it clickable and are routed
		// by ButtonAction.
		bool isEnable = data.status != MissionStatus.RECEIVED;
		buttonCollect.enabled = isEnable;

		objIsReceived.SetActive(data.received);
	}
	
	public void collect()
	{
		current = this;
		onCollect();
		// Clearing current after the call means any code reading it outside a handler sees null.
		current = null;
	}
	
	public void sceneTransition()
	{
		current = this;
		onSceneTransition();
		current = null;
	}

	public void ButtonAction()
	{
		if (data.status == MissionStatus.FINISH) {
			collect();
		} else {
			sceneTransition();
		}
	}
}
