/*
 * Copies a card's max HP, attack and speed strings into three labels; CardDetailInfo.setData calls
 * it only when the album view is active.
 */
using UnityEngine;

/// <summary>
/// CardDetailInfo.gameObjectの子に設定するクラス。
/// 詳細情報の下側で、最大ステータスを表示する方のUI要素をセットアップする。
/// </summary>
public class CardDetailStatusAlbumVer : MonoBehaviour
{
    public UILabel maxHp;
    public UILabel maxAtk;
    public UILabel maxSpd;

    public void setData(CardDetailData data)
    {
        maxHp.text = data.cat_hp;
        maxAtk.text = data.cat_atk;
        maxSpd.text = data.cat_speed;
    }
}
