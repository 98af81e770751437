using UnityEngine;

public class UnitBase : MonoBehaviour {

	//========================
	//	const
	//========================
	public const float ATK_PLUS_PER_DEFAULT = 1.0f;			// 攻撃力増加率初期値
	public const float BARRIER_PER_DEFAULT = 1.0f;			// 防御力倍率初期値

	/// <summary>
	/// 攻撃力
	/// </summary>
	/// <value>攻撃力</value>
	public virtual int atk { get{ return 0; } }
	/// <summary>
	/// 現在HP
	/// </summary>
	/// <value>現在HP</value>
	public virtual int hp { get{ return 1; } }
	/// <summary>
	/// 最大HP
	/// </summary>
	/// <value>最大HP</value>
	public virtual int maxHp { get{ return 1; } }
	/// <summary>
	/// スピード
	/// </summary>
	/// <value>スピード</value>
	public virtual int speed { get{ return 0; } }
	/// <summary>
	/// 攻撃力増加率(%)
	/// </summary>
	/// <value>攻撃力増加率</value>
	public virtual float atkPlusPer { get{ return ATK_PLUS_PER_DEFAULT; } }
	/// <summary>
	/// 防御力倍率
	/// </summary>
	/// <value>防御力倍率</value>
	public virtual float barrierPer { get{ return BARRIER_PER_DEFAULT; } }
	/// <summary>
	/// レアリティ
	/// </summary>
	/// <value>レアリティ</value>
	public virtual RarityConst rarity{ get{ return 0; } }
	/// <summary>
	/// 属性
	/// </summary>
	/// <value>属性</value>
	public virtual ElementConst element{ get{ return 0; } }
	/// <summary>
	/// 武器係数
	/// </summary>
	/// <value>武器係数</value>
	public virtual int weaponType{ get{ return 0; } }
	/// <summary>
	/// ゴロゴロレベル
	/// </summary>
	/// <value>ゴロゴロレベル</value>
	public virtual int goroLv{ get{ return 1; } }
	/// <summary>
	/// ヘルプ番号
	/// </summary>
	/// <value>ヘルプ番号</value>
	public virtual int comboHitNum{ get { return 0; } }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
