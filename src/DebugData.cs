/*
 * Asks the server to give the player identified by SceneBase.UUID a random cat, shows the loading
 * indicator until the reply arrives, then logs the new cat's name.
 */
using System.Collections;
using UnityEngine;

public class DebugData : LoadDataBase<DebugData>
{
    public void InsertRandomCat()
    {
        NowLoading.setVisible(true, false);
        Hashtable table = new Hashtable()
        {
            { "uniqueID", SceneBase.UUID }
        };
        SceneBase.dbAccesser.loadStart("insertRandomCat", "Debug", table, (res) =>
        {
            NowLoading.setVisible(false, false);
            DBResult result = res.getNestResult("result");
            string catName = result.getValue<string>("cat_name", null);
            Debug.Log(catName);
        }, true, false);
    }
}
