/*
 * Pairs one battle status type with its count. Both are set by the constructor and can be changed
 * afterwards.
 */
using UnityEngine;

/// <summary>
/// ステータスのデータ用クラス
/// </summary>
public class UnitStatusData
{
	public BattleStatusConst 	statusType { get; set; }	// ステータスのタイプ
	public int 					statusCnt { get; set; }	// ステータスの持続時間

	public UnitStatusData(BattleStatusConst statusType_ , int statusCnt_){
		statusType 	= statusType_;
		statusCnt 	= statusCnt_;
	}
}
