/*
 * Loads one background sprite per unlocked room through a TaskAsset queue, then shows room 0;
 * setBg swaps the displayed sprite by room index.
 */
using UnityEngine;
using System.Collections.Generic;

public class HomeBg : MonoBehaviour {

	private SpriteRenderer sRenderer;
	private List<Sprite> bg;
    private int[] idList = new int[]{ 1 , 2 , 3 , 4 };

	void Awake(){

		int count = LoadDataBase<UserData>.Instance.userData.getValue<int>("room_max", 0);

		bg = new List<Sprite>();
		sRenderer = GetComponent<SpriteRenderer>();
		TaskAsset task = new TaskAsset();
		for(int i=0;i<count;i++ ){
            // Copied to a local so each queued lambda captures this iteration's id, not the shared
            // loop variable.
            int id = idList[i];
			task.add( () => {
                Util.getHomeBgSprite( id ,( obj ) => {
					bg.Add(obj);
					task.delete();
				});
			});
		}
		task.add( () => {
			setBg(0);
			task.delete();
		});
		task.exec();

	}
	
	void Start () {
	
	}

	void Update () {
	
	}

	public void setBg( int no ){
		sRenderer.sprite = bg[no];
	}

}
