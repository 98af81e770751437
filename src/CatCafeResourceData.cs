/*
 * Fetches growth info for one user cat: the stat gains of its next level and the resources needed
 * for damage, combo and defense growth. cafeResourceInit stores the callback and queues a
 * "getGrowthInfo" request to "DeckEdit". gotoCafeOrder, the response handler, fills the three plus
 * values and the three resource lists, hides the overlay and then calls the callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class CatCafeResourceData : LoadDataBase<CatCafeResourceData>
{
	public List<DeckEditDB.CAFE_RESOURCE> cafeResourceList_Damage = new List<DeckEditDB.CAFE_RESOURCE>();
	public List<DeckEditDB.CAFE_RESOURCE> cafeResourceList_Combo = new List<DeckEditDB.CAFE_RESOURCE>();
	public List<DeckEditDB.CAFE_RESOURCE> cafeResourceList_Defense = new List<DeckEditDB.CAFE_RESOURCE>();
	public int nextDamagePlus;
	public int nextComboPlus;
	public int nextDefensePlus;
	public DeckEditDB.USER_CAT	nekonabeUserCat; //食べられたねこの情報を保持

	VoidCallback callback;

	public CatCafeResourceData()
	{
	}

	/// <summary>
	/// Only one callback is kept, so calling this again before the response arrives replaces the
	/// first caller's callback.
	/// </summary>
	public void cafeResourceInit(int userCatId, VoidCallback callback = null)
	{
		this.callback = callback;
		NowLoading.setVisible(true, true);
		
		System.Collections.Hashtable post = new System.Collections.Hashtable()
		{
											{"uniqueID",			 SceneBase.UUID										},
											{"userCatID",			 userCatId											},
		};
		
		SceneBase.dbAccesser.loadStart("getGrowthInfo", "DeckEdit", post, this.gotoCafeOrder, true);
	}

	public void gotoCafeOrder(DBResult res)
	{
		DBResult result = res.getNestResult("result");
        nextDamagePlus = result.getValue("nextLevelDamagePlus", 0);
        nextComboPlus = result.getValue("nextLevelComboPlus", 0);
        nextDefensePlus = result.getValue("nextLevelDefensePlus", 0);


        List<object> resourceListDamage = (List<object>)result["ResourceList_Damage"];
		// Each list is cleared and refilled in place, so code holding a reference to it sees the
		// new entries. Each of the three result keys must hold a list.
		cafeResourceList_Damage.Clear();
		foreach( var resDamage in resourceListDamage )
        {
            cafeResourceList_Damage.Add(new DeckEditDB.CAFE_RESOURCE(resDamage));
        }
		
        List<object> resourceListCombo = (List<object>)result["ResourceList_Combo"];
		cafeResourceList_Combo.Clear();
		foreach( var resCombo in resourceListCombo )
        {
            cafeResourceList_Combo.Add(new DeckEditDB.CAFE_RESOURCE(resCombo));
        }
		
        List<object> resourceListDefense = (List<object>)result["ResourceList_Defense"];
		cafeResourceList_Defense.Clear();
		foreach( var resDefense in resourceListDefense )
        {
            cafeResourceList_Defense.Add(new DeckEditDB.CAFE_RESOURCE(resDefense));
        }

        NowLoading.setVisible(false, false);

		if(callback != null)
		{
			callback();
		}
	}

}
