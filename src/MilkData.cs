/*
 * Holds a milk's number, name and preceding text as settable values.
 */
using UnityEngine;

/// <summary>
/// ミルク情報を入れる箱型。
/// </summary>
public class MilkData
{
    public int milkNum { get; set; }
    public string milkName { get; set; }
    public string preText { get; set; }

    public MilkData(int milkNum, string milkName, string preText)
    {
        this.milkNum = milkNum;
        this.milkName = milkName;
        this.preText = preText;
    }
}
