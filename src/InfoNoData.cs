using UnityEngine;

/// <summary>
/// お知らせのIDと番号。
/// </summary>
public class InfoNoData
{
    /// <summary>
    /// ID。
    /// </summary>
    public int id { get; private set; }

    /// <summary>
    /// 番号。
    /// </summary>
    public int no { get; private set; }

    /// <summary>
    /// コンストラクタ。
    /// </summary>
    /// <param name="id_"></param>
    /// <param name="no_"></param>
    public InfoNoData(int id_, int no_)
    {
        this.id = id_;
        this.no = no_;
    }
}
