/*
 * Holds one camera gacha schedule entry, filled by storeValue from a row dictionary.
 * CameraGachaData keeps these entries in its schedule table, and camera_type can be compared with
 * the CAMERA_TYPE values.
 */
using System.Collections.Generic;

public class DB_GACHA_SUCHEDULE_DATA : DataStore
{
    public int sort_id;
    public int lot_id;
    public List<int> pickup_cat_id;
    public int camera_type;
    public string camera_name;
    public string camera_detail;
    public int use_sr_ticket;
    public string end_time;

    public enum CAMERA_TYPE
    {
        FREE = 1,
        NORMAL = 2,
        SR_ONLY = 3,
    }

    public override void storeValue(Dictionary<string, object> data)
    {
        this.sort_id = DataStore.ToInt(data["sort_id"]);
        this.lot_id = DataStore.ToInt(data["lot_id"]);

        // Each comma-separated piece must parse as an int. "3,15" gives [3, 15], while an empty
        // value makes int.Parse throw.
        string[] pickupCatList = data["pickup_cat_id"].ToString().Split(',');
        this.camera_type = DataStore.ToInt(data["camera_type"]);
        this.camera_name = data["camera_name"].ToString();
        this.camera_detail = data["camera_detail"].ToString().Replace(" ", "\n");
        this.use_sr_ticket = DataStore.ToInt(data["use_sr_ticket"]);
        this.pickup_cat_id = new List<int>();
        for (int i = 0; i < pickupCatList.Length; i++)
        {
            this.pickup_cat_id.Add(int.Parse(pickupCatList[i]));
        }

        // The end_time key must exist, but a null value is stored as an empty string.
        if (data["end_time"] != null)
        {
            this.end_time = data["end_time"].ToString();
        }
        else
        {
            this.end_time = string.Empty;
        }
    }
}
