/*
 * Skill effect ids; the server's cat_skill_effect_id, 0 for a skill without an effect prefab.
 */
public class SkillEffectConst
{
	public const int SKILL_EFFECT_TYPE_NONE = 0;
}
