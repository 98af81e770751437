/*
 * Fetches and holds what the camera gacha screen shows. cameraGachaInit queues an "init" request
 * for the "CameraGacha" class. gotoCameraGacha runs as its callback: it fills the currency, cost,
 * cat-capacity and title fields, rebuilds the banner list and the schedule table, then queues the
 * scene change. Other code reads these fields through the shared Instance, and getScheduleData
 * picks a schedule entry by position.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraGachaData : LoadDataBase<CameraGachaData>
{
	public Dictionary<int, DB_GACHA_SUCHEDULE_DATA> sucheduleDataList;

	public string				rareGachaOneTitle;
	public string				rareGachaMultiTitle;
	public int					haveFishNum;
	public int					haveSRTicketNum;
	/// <summary>
	/// The 999 costs hold only until the first response arrives; after that, a key missing from the
	/// response leaves the cost at 0.
	/// </summary>
	public int					oneNeedSRTicketNum = 999;
	public int					oneNeedFishNum	   = 999;
	public int					multiNeedFishNum   = 999;
	public int					haveUserCatNum;
	public int					userCatNumMax;
	public List<BannerData>		bannerDataList;

	public CameraGachaData ()
	{
	}

	public void cameraGachaInit( )
	{
		NowLoading.setVisible(true, true);
		NowLoading.fadeIn();

		System.Collections.Hashtable post = new System.Collections.Hashtable()
		{
											{ "uniqueID",			SceneBase.UUID			},
		};
		SceneBase.dbAccesser.loadStart("init", "CameraGacha", post, this.gotoCameraGacha, true);
	}

	public void gotoCameraGacha(DBResult res)
	{
		DBResult result = res.getNestResult("result");

		UserData.Instance.userData      = result.getNestResult( "UserData" );
        haveFishNum						= result.getValue( "fish_num", 0		  );
        haveSRTicketNum					= result.getValue( "sr_ticket_num", 0	  );
        oneNeedFishNum					= result.getValue( "rare_gacha_one_need_fish", 0	  );
        multiNeedFishNum				= result.getValue( "rare_gacha_multi_need_fish", 0	  );
        oneNeedSRTicketNum				= result.getValue( "sr_gacha_one_need_ticket", 0	  );
        haveUserCatNum					= result.getValue( "have_user_cat_num", 0  );
        userCatNumMax					= result.getValue( "cat_box_num_max", 0    );
        rareGachaOneTitle				= result.getValue<string>( "rare_gacha_one_title"  );
        rareGachaMultiTitle				= result.getValue<string>( "rare_gacha_multi_title"  );

        // SetupBanner writes to the shared Instance rather than to this object. When the response
        // has no banner list, the previous list stays in place.
        this.SetupBanner((List<object>)result["BannerData"]);
        
        this.sucheduleDataList			= Util.fixParseTable<DB_GACHA_SUCHEDULE_DATA>(result["SucheduleData"]);

		// The scene move and the task's own cleanup run together in one queued action. The overlay
		// is set visible before exec is called.
		TaskAsset task = new TaskAsset();
		task.add( () => { SceneBase.moveScene("cameraGacha"); task.delete(); } );
		NowLoading.setVisible(true, true);
		task.exec();
	}

	/// <summary>
	/// Returns the entry at position index in the dictionary's enumeration, not the entry whose key
	/// equals index. For example, with keys 7 and 9 enumerated in that order, index 1 gives the
	/// entry under key 9, and any index past the end gives null.
	/// </summary>
	public DB_GACHA_SUCHEDULE_DATA getScheduleData( int index )
    {
		int i = 0;
        foreach( var data in CameraGachaData.Instance.sucheduleDataList )
        {
            if( i == index )
            {
                return data.Value;
            }
			++i;
        }
		return null;
	}
	
    
    private void SetupBanner(List<object> resultBannerData)
    {
        if (resultBannerData != null)
        {
            CameraGachaData.Instance.bannerDataList = new List<BannerData>();
	        foreach( var obj in resultBannerData )
	        {
                Dictionary<string, object> wk = (Dictionary<string, object>)obj;
                BannerData bannerElem = new BannerData(wk["banner_url"].ToString(), wk["destination_url"].ToString());
                CameraGachaData.Instance.bannerDataList.Add(bannerElem);
	        }
        }
    }
}
