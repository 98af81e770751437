/*
 * Holds the settings of one cat toy use: the item in use, end and wait seconds, a count and three
 * messages, all settable after construction.
 */
using UnityEngine;

/// <summary>
/// ねこじゃらし情報を入れる箱型。
/// </summary>
public class NekojarasiData
{
    public int usingItem { get; set; }
    public int endSec { get; set; }
    public int waitSec { get; set; }
    public int mofumofuNum { get; set; }
    public string normalMsg { get; set; }
    public string mofumofuMsg { get; set; }
    public string exchangeMsg { get; set; }

    /// <summary>
    /// item_type is stored as usingItem; every other argument goes to the property of matching
    /// meaning.
    /// </summary>
    public NekojarasiData(int item_type, int end_sec, int wait_sec, int mofumofu_num, string normal_msg, string mofu_msg, string exchange_msg)
    {
        this.usingItem = item_type;
        this.endSec = end_sec;
        this.waitSec = wait_sec;
        this.mofumofuNum = mofumofu_num;
        this.normalMsg = normal_msg;
        this.mofumofuMsg = mofu_msg;
        this.exchangeMsg = exchange_msg;
    }
}
