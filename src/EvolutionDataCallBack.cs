/*
 * Called by EvolutionData.GetCatEvolutionCondition with the DATA_CAT, CAT_SKILL and CAT_LEADER_SKILL rows.
 */
public delegate void EvolutionDataCallBack(object catData, object catDataSkill, object catDataLeaderSkill);
