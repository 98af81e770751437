/*
 * Shows the album card detail either from a ready CardDetailData through show or by fetching it
 * with remoteLoadAndShow. The fetch sends the device UUID and a cat id to the getDetailData
 * action. onRemoteLoad maps the nested result into a new CardDetailData, setting fixed values for
 * fields it does not read from the response, and passes it to show. show always uses the non-cat
 * layout and hides the upgrade button object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ローカルにデータを持たない。ネット通信した情報のみで実現する場合はこちらのクラスを使用して、SceneCardDetailで表示。
/// </summary>
public class SceneCardDetail : MonoBehaviour
{
    public CardDetailPrefab detail;
    public GameObject m_buttonSinkaKyouka;

    public void show(CardDetailData data)
    {
        gameObject.SetActive(true);
        detail.setData(data, false, null);  // show()の呼び出しはアルバムでしか呼ばれないことになっているためfalseで時限。
        m_buttonSinkaKyouka.SetActive(false);  // アルバムで呼び出されるため
    }

    public void remoteLoadAndShow(int catID)
    {
        Hashtable hash = new Hashtable() {
			{ "uniqueID", SceneBase.UUID },
			{ "catID", catID },
		};

        // onRemoteLoad hides this overlay before reading the response.
        NowLoading.setVisible(true, true);
        SceneBase.dbAccesser.loadStart("getDetailData", "Album", hash, onRemoteLoad, true);
    }

    void onRemoteLoad(DBResult res)
    {
        NowLoading.setVisible(false);
        // Every field below is read from this nested result.
        var r = res.getNestResult("result");

        {
            CardDetailData d = new CardDetailData();

            d.cat_id = r.getValue<int>("cat_id");
            d.chara_id = r.getValue<int>("cat_chara_id");

            // Color, element and rarity come in as enum values through getEnumValue.
            d.cat_color = r.getEnumValue<CatColorConst>("cat_color");
            Debug.Log("===================== cat_color:" + d.cat_color);
            d.element = r.getEnumValue<ElementConst>("element");
            d.cat_rarity = r.getEnumValue<RarityConst>("cat_rarity");

            d.cat_name = r.getValue<string>("cat_name");
            // The response value is 1-based and the name table 0-based: weapon_type 1 reads
            // catWeaponName[0], and 0 would give index -1.
            d.weapon_type = CatWeaponNameConst.catWeaponName[r.getValue<int>("weapon_type") -1];

            d.cat_hp = r.getValue<string>("cat_hp");
            d.cat_atk = r.getValue<string>("cat_atk");
            d.cat_speed = r.getValue<string>("cat_speed");

            // The camera bonus fields are read from the camera_plus keys.
            d.cat_camera_bonus_hp = r.getValue<string>("cat_max_hp_camera_plus");
            d.cat_camera_bonus_atk = r.getValue<string>("cat_atk_camera_plus");

            d.cat_skill_name = r.getValue<string>("cat_skill_name");
            d.cat_skill_comment = r.getValue<string>("cat_skill_comment");
            d.cat_leader_skill_name = r.getValue<string>("cat_leader_skill_name");
            d.cat_leader_skill_comment = r.getValue<string>("cat_leader_skill_comment");

            d.cat_age = r.getValue<string>("cat_age");
            d.cat_birthday = r.getValue<string>("cat_birthday");
            d.cat_hobby = r.getValue<string>("cat_hobby");
            d.cat_talent = r.getValue<string>("cat_talent");
            d.cat_like = r.getValue<string>("cat_like");
            d.cat_hate = r.getValue<string>("cat_hate");
            d.cat_detail = r.getValue<string>("cat_detail");
            d.cat_comment = r.getValue<string>("cat_comment");

            d.illustrator_name = r.getValue<string>("illustrator_name");
            d.cast_name = r.getValue<string>("cast_name");

            // Defaults to 0 when the response lacks it.
            d.evo_step_num = r.getValue<int>("evo_step_num", 0);

            // 仮で初期値固定。
            d.cat_awake_lv = "1";
            // These growth fields are set to fixed values rather than read from the response.
            d.cat_grow_lv = "1";
            d.cat_grow_max_lv = "1";

            d.cat_combo_max = r.getValue<string>("combo_max");
            // Combo damage and defense are also fixed, while combo max comes from the response.
            d.cat_combo_damage = "10";
            d.cat_def = "0";

            // The built data is always shown in album mode through show.
            show(d);
        }

    }


}
