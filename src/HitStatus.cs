using UnityEngine;

/// <summary>
/// Integer hit-result codes: false, true, and a swipe-finish value.
/// </summary>
public class HitStatus
{
	public const int HIT_STATUS_FALSE = 0;
	public const int HIT_STATUS_TRUE = 1;
	public const int HIT_STATUS_SWIPE_FINISH = 2;//スワイプ最終処理
}
