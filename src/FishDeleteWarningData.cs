using UnityEngine;
/// <summary>
/// お魚箱の貯蔵限度に達した際の魚の消滅する時間。
/// </summary>
public class FishDeleteWarningData
{
    /// <summary>
    /// 日。
    /// </summary>
    public int day { get; private set; }

    /// <summary>
    /// 件数。
    /// </summary>
    public int count { get; private set; }

    /// <summary>
    /// コンストラクタ。
    /// </summary>
    /// <param name="day_"></param>
    /// <param name="count_"></param>
    public FishDeleteWarningData(int day_, int count_)
    {
        this.day = day_;
        this.count = count_;
    }
}
