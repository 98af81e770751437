/*
 * Record of one active skill: the constructor stores ID, name, detail, skill type, range type,
 * three float values, a default count and an effect type. The getters return them unchanged, and
 * there are no setters or validation.
 */
using UnityEngine;

public class SkillStatus {

	private int _skillID;
	private string _skillName;
	private string _skillDetail;
	private SkillTypeConst _skillType;
	private SkillRangeTypeConst _rangeType;
	private float _value1;
	private float _value2;
	private float _value3;
	/// <summary>
	/// Plain ints with no range check; nothing in this class limits defaultCnt or effectType.
	/// </summary>
	private int _defaultCnt;
	private int _effectType;

	/// <summary>
	/// Unlike LeaderSkillStatus, this also carries defaultCnt and effectType.
	/// </summary>
	public SkillStatus(int skillID, string skillName, string skillDetail, SkillTypeConst skillType, SkillRangeTypeConst rangeType, float value1, float value2, float value3, int defaultCnt, int effectType) {
		_skillID = skillID;
		_skillName = skillName;
		_skillDetail = skillDetail;
		_skillType = skillType;
		_rangeType = rangeType;
		_value1 = value1;
		_value2 = value2;
		_value3 = value3;
		_defaultCnt = defaultCnt;
		_effectType = effectType;
	}

	public int skillID {
		get {
			return _skillID;
		}
	}
	public string skillName {
		get {
			return _skillName;
		} 
	}
	public string skillDetail {
		get {
			return _skillDetail;
		} 
	}
	public SkillTypeConst skillType {
		get {
			return _skillType;
		} 
	}
	public SkillRangeTypeConst rangeType {
		get {
			return _rangeType;
		} 
	}
	public float value1 {
		get {
			return _value1;
		} 
	}
	public float value2 {
		get {
			return _value2;
		} 
	}
	public float value3 {
		get {
			return _value3;
		} 
	}
	public int defaultCnt {
		get {
			return _defaultCnt;
		} 
	}
	public int effectType {
		get {
			return _effectType;
		} 
	}

}
