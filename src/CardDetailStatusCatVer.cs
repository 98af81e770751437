/*
 * Fills the level, experience and stat labels of the owned-cat status block. Most values are
 * copied as strings; only experience is parsed, to compute the exp still needed and the bar fill.
 * That part is skipped when cat_exp or cat_next_exp is empty, leaving the bar and its label as
 * they were.
 */
using UnityEngine;

/// <summary>
/// CardDetailInfo.gameObjectの子に設定するクラス。
/// 詳細情報の下側でレベル・経験値などを表示する方のUI要素をセットアップする。
/// </summary>
public class CardDetailStatusCatVer : MonoBehaviour
{
    public UILabel cat_lv;
    public UILabel cat_max_lv;

    public UILabel cat_need_exp;
    public GameObject expBar;
    public GameObject expBarBox;

    public UILabel cat_hp;
    public UILabel cat_max_hp;
    public UILabel cat_max_hp_camera_plus;

    public UILabel cat_atk;
    public UILabel cat_atk_camera_plus;

    public UILabel cat_speed;

    public UILabel cat_combo_max;

    public void setData(CardDetailData data)
    {
        cat_lv.text = data.cat_lv;
        cat_max_lv.text = data.cat_max_lv;

        // 経験値バーの設定。途中の値の場合のみ表示するよう分岐。
        if (!string.IsNullOrEmpty(data.cat_exp) && !string.IsNullOrEmpty(data.cat_next_exp))
        {
            float cat_exp = float.Parse(data.cat_exp);
            float cat_next_exp = float.Parse(data.cat_next_exp);
            // cat_start_exp is not checked for empty, so it has to parse whenever the other two
            // are present.
            float cat_start_exp = float.Parse(data.cat_start_exp);
            int need_exp = (int)(cat_next_exp - cat_exp);
            // Fill is progress within the current level: start 100, next 300, current 150 gives
            // need_exp 150 and ratio 0.25.
            float cat_exp_ratio = (cat_exp - cat_start_exp) / (cat_next_exp - cat_start_exp);

            Vector3 expBarScale = new Vector3(cat_exp_ratio, 1, 1);
            // need_exp at or below 0 is clamped to 0 and the bar drawn full, which also replaces
            // the NaN ratio produced when next equals start.
            if (need_exp <= 0) { need_exp = 0; expBarScale.x = 1; } // need_exp <= 0は最大レベルかもしれない。

            expBar.transform.localScale = expBarScale;
            // Bar and its box get the same scale.
            expBarBox.transform.localScale = expBarScale;
            cat_need_exp.text = need_exp.ToString();
        }

        cat_hp.text = data.cat_hp;
        cat_max_hp.text = data.cat_max_hp;
        // The camera_plus labels are filled from the love-based values.
        cat_max_hp_camera_plus.text = data.cat_love_max_hp;

        cat_atk.text = data.cat_atk;
        cat_atk_camera_plus.text = data.cat_love_atk;

        cat_speed.text = data.cat_speed;

        cat_combo_max.text = data.cat_combo_max;
    }
}
