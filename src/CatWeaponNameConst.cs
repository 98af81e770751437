using UnityEngine;

/// <summary>
/// Four weapon type labels, indexed by position.
/// </summary>
public class CatWeaponNameConst
{
	public static string[] catWeaponName = new string[] {
		"斬撃タイプ",
		"打撃タイプ",
		"射撃タイプ",
		"魔法タイプ",
	};
}
