/*
 * Loads the cats a camera lot can yield and puts them in order. initCameraGachaList sends the
 * chosen filters plus the lot ID of the selected schedule entry. gotoCameraGachaList wraps each
 * returned row in a list item, sorts the list and calls the stored callback. Callers then read
 * catDataList and count.
 */
using UnityEngine;
using System.Collections.Generic;

public class DB_LIST_DATA_CAT : DeckEditDB.DATABASE
{
	public DB_LIST_DATA_CAT(object obj)
	{
		Dictionary<string, object> data = (Dictionary<string, object>)obj;
        this.cat_id = toInt(data["cat_id"]);
        this.rarity = toInt(data["rarity"]);
        this.name = toString(data["name"]);
        this.attribute = toInt(data["element"]);
	}

    public DB_LIST_DATA_CAT()
    {
        
    }

    public int cat_id { get; set; }
    public int rarity { get; set; }
    public string name { get; set; }
    public int attribute { get; set; }
}

public class CAMERA_GACHA_LIST_ITEM_DATA
{
    public DB_LIST_DATA_CAT	cat_data;
}


public class CameraGachaListData : LoadDataBase<CameraGachaListData>
{
	public List<CAMERA_GACHA_LIST_ITEM_DATA>	catDataList = new List<CAMERA_GACHA_LIST_ITEM_DATA>();
	VoidCallback callback;

	public CameraGachaListData()
	{
	}

	public int count
	{
		get
		{
			return catDataList.Count;
		}
	}

	/// <summary>
	/// Precondition: CameraGachaData must already hold a schedule entry at position
	/// CameraGachaMain.cameraIndex, because its lot_id is read while the post is built. The boolean
	/// filters are sent as 1 or 0.
	/// </summary>
	public void initCameraGachaList( int color, int rank, int impossible, VoidCallback callback = null, bool fOnlySR = false, bool fFreeTime = false )
	{
		NowLoading.setVisible(true, false);
		this.callback = callback;
		
		System.Collections.Hashtable post = new System.Collections.Hashtable()
        {
                                            {"uniqueID",			 SceneBase.UUID							},
											{"cameraColor",			 color							},
											{"rank",				 rank							},
											{"colorImpossible",		 impossible						},
											{"onlySR",				 fOnlySR ? 1 : 0				},
											{"freeTime",			 fFreeTime ? 1 : 0				},
											{"lotID",				 CameraGachaData.Instance.getScheduleData(CameraGachaMain.cameraIndex).lot_id		},
        };
		
		SceneBase.dbAccesser.loadStart("initCameraGachaList", "CameraLot", post, this.gotoCameraGachaList, true);
	}
	
	void gotoCameraGachaList(DBResult res)
	{
		Debug.Log("gotoCameraGachaList");
		
		DBResult result = res.getNestResult("result");

		var task = new TaskAsset();
        List<object> dataList = (List<object>)result["DataCamera"];
		// A fresh list is assigned rather than the old one cleared, so references taken from the
		// previous catDataList keep the old items.
		catDataList = new List<CAMERA_GACHA_LIST_ITEM_DATA>();
		foreach(var data in dataList)
		{
            CAMERA_GACHA_LIST_ITEM_DATA wk = new CAMERA_GACHA_LIST_ITEM_DATA();
            wk.cat_data = new DB_LIST_DATA_CAT(data);
			catDataList.Add(wk);
		}
		
		sortData(0);
		
		// The callback runs with the list already sorted and before the loading overlay is hidden.
		if(callback != null)
		{
			callback();
		}

        NowLoading.setVisible(false, false);
	}

	/// <summary>
	/// Sorts by the key rarity*10000 + cat_id, largest first. Rarity 3 with cat_id 12 gives 30012,
	/// which sorts ahead of rarity 2 with cat_id 9999 at 29999. Rarity decides the order only while
	/// cat IDs stay below 10000.
	/// </summary>
	public void sortData(int type = 0)
	{
		catDataList.Sort(delegate(CAMERA_GACHA_LIST_ITEM_DATA x, CAMERA_GACHA_LIST_ITEM_DATA y) {
			return sortOrder( x.cat_data.rarity*10000 + x.cat_data.cat_id,
							  y.cat_data.rarity*10000 + y.cat_data.cat_id, false );
		}
		);
	}


    private int sortOrder(int x, int y, bool asc )
    {
        if (asc)
            return x - y;
        else
            return y - x;
    }

}
