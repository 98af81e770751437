/*
 * What the cat detail card shows of one cat; the numbers are preformatted as text.
 */
public class CardDetailData
{
	/// <summary>
	/// The ids stay ints, while the stats below are preformatted strings that readers such as
	/// ItemUseWindow must int.Parse back.
	/// </summary>
	public int user_cat_id, cat_id, chara_id, evo_step_num, featureID_1, featureID_2, featureID_3;
	public ElementConst element;
	public RarityConst cat_rarity;
	public CatColorConst cat_color;
	public string cat_name, weapon_type, cat_love, cat_lv, cat_max_lv, cat_exp;
	/// <summary>
	/// cat_start_exp and cat_next_exp bound the current level's exp, and ItemUseWindow turns
	/// cat_exp into a gauge percent between them.
	/// </summary>
	public string cat_next_exp, cat_start_exp, cat_max_hp, cat_love_max_hp, cat_love_atk, cat_hp;
	public string cat_atk, cat_speed, cat_camera_bonus_hp, cat_camera_bonus_atk, cat_combo_max, cat_combo_damage;
	public string cat_awake_lv, cat_grow_lv, cat_grow_max_lv, cat_def, cat_skill_name, cat_skill_comment;
	public string cat_leader_skill_name, cat_leader_skill_comment, cat_age, cat_birthday, cat_hobby, cat_talent;
	public string cat_like, cat_hate, cat_detail, cast_name, illustrator_name, cat_comment;
}
