/*
 * Holds visibility, enabled state and tap callback for the two buttons; each callback receives the
 * card's CardDetailData. Fields default to false and null.
 */
using System;
/// <summary>
/// 強化/進化ボタンの表示・非表示・押下可/不可・タップ時コールバックを指定するデータクラス
/// 強化ボタンのみのものや進化ボタンのみのもの、両方表示のものの3通りあり、それに伴って呼び出し主が設定しなければならない項目が異なる（ときがある）ので、
/// それぞれの指定項目がプロパティ名からしてわかるようになっている。
/// </summary>
public class KyoukaSinnkaButtonsInfo
{
    public bool kyoukaDisp;
    public bool sinnkaDisp;
    public bool kyoukaEnable;
    public bool sinnkaEnable;
    public Action<CardDetailData> kyoukaCallback;
    public Action<CardDetailData> sinnkaCallback;
}
