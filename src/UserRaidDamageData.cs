/*
 * Holds one user's damage total in a raid as read-only values.
 */
using UnityEngine;

/// <summary>
/// レイドのダメージ貢献についてのデータ。
/// </summary>
public class UserRaidDamageData
{
    public int user_id { get; private set; }
    public string user_name { get; private set; }
    public int damage { get; private set; }

    public UserRaidDamageData(int user_id_, string user_name_, int damage_)
    {
        this.user_id = user_id_;
        this.user_name = user_name_;
        this.damage = damage_;
    }
}
