/*
 * Record of one leader skill: the constructor stores ID, name, detail, type, range type and three
 * float values, and the getters return them unchanged. Nothing in this class gives value1 to
 * value3 a fixed meaning or range.
 */
using UnityEngine;

public class LeaderSkillStatus {

	private int _id;
	private string _name;
	private string _detail;
	private LeaderSkillTypeConst _type;
	private SkillRangeTypeConst _rangeType;
	private float _value1;
	private float _value2;
	private float _value3;

	/// <summary>
	/// Values are stored as passed, so no float is checked or clamped here.
	/// </summary>
	public LeaderSkillStatus(int id, string name, string detail, LeaderSkillTypeConst type, SkillRangeTypeConst rangeType, float value1, float value2, float value3) {
		_id = id;
		_name = name;
		_detail = detail;
		_type = type;
		_rangeType = rangeType;
		_value1 = value1;
		_value2 = value2;
		_value3 = value3;
	}

	public int id {
		get {
			return _id;
		}
	}
	public string name {
		get {
			return _name;
		} 
	}
	public string detail {
		get {
			return _detail;
		} 
	}
	public LeaderSkillTypeConst type {
		get {
			return _type;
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

}
