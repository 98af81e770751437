/*
 * Requests all mission data for this device's ID while the loading overlay shows, stores the
 * result, hides the overlay and moves to the mission scene.
 */
using UnityEngine;
using System.Collections;

public class MissionData : LoadDataBase<MissionData>
{	
	public DBResult missionRes;
	
	public void missionInit()
	{
		NowLoading.setVisible(true, true);
		
		Hashtable postData = new Hashtable();
		postData.Add("uniqueID", SceneBase.UUID);
		
		SceneBase.dbAccesser.loadStart("clientGetAll", "Mission", postData, 
			(DBResult res) =>
			{	
				NowLoading.setVisible(false, false);
				
				missionRes = res;

				SceneBase.moveScene("mission");
			
			}, true, false);
	}
}
