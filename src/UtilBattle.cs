/*
 * Static battle math and targeting. Element affinity comes from a jagged table indexed by attacker
 * element, then defender element, and rarity picks a range for the random damage scale. calcDamage
 * multiplies attack, the attack bonus, affinity, the random scale, the defender's barrier rate,
 * two leader-skill factors and a goroLv factor, then raises the result to at least 1.
 * getSkillTarget filters BattleMain's dog or cat list by the skill's range type, keeping only
 * units with hp above zero.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UtilBattle
{
	//==================
	//	定数
	//==================
	public const float STATUS_NORMAL_PER	= 1.0f;
    /// <summary>
    /// getAffinityBonus returns these for the UP and DOWN table entries; NORMAL gives 1.0.
    /// </summary>
    public const float STATUS_UP_PER		= 1.5f;
    public const float STATUS_DOWN_PER		= 0.8f;

	//===============================================
	//	属性相性テーブル
	//================================================
	private static DamageStatusConst[][] affinityTable = {
		new DamageStatusConst[1],
		new DamageStatusConst[]{ DamageStatusConst.DAMAGE_STATUS_NONE, DamageStatusConst.DAMAGE_STATUS_NORMAL, DamageStatusConst.DAMAGE_STATUS_DOWN,   DamageStatusConst.DAMAGE_STATUS_UP,     DamageStatusConst.DAMAGE_STATUS_NORMAL, DamageStatusConst.DAMAGE_STATUS_NORMAL },
	    new DamageStatusConst[]{ DamageStatusConst.DAMAGE_STATUS_NONE, DamageStatusConst.DAMAGE_STATUS_UP,     DamageStatusConst.DAMAGE_STATUS_NORMAL, DamageStatusConst.DAMAGE_STATUS_DOWN,   DamageStatusConst.DAMAGE_STATUS_NORMAL, DamageStatusConst.DAMAGE_STATUS_NORMAL },
		new DamageStatusConst[]{ DamageStatusConst.DAMAGE_STATUS_NONE, DamageStatusConst.DAMAGE_STATUS_DOWN,   DamageStatusConst.DAMAGE_STATUS_UP,     DamageStatusConst.DAMAGE_STATUS_NORMAL, DamageStatusConst.DAMAGE_STATUS_NORMAL, DamageStatusConst.DAMAGE_STATUS_NORMAL },
		new DamageStatusConst[]{ DamageStatusConst.DAMAGE_STATUS_NONE, DamageStatusConst.DAMAGE_STATUS_NORMAL, DamageStatusConst.DAMAGE_STATUS_NORMAL, DamageStatusConst.DAMAGE_STATUS_NORMAL, DamageStatusConst.DAMAGE_STATUS_NORMAL, DamageStatusConst.DAMAGE_STATUS_UP},
		new DamageStatusConst[]{ DamageStatusConst.DAMAGE_STATUS_NONE, DamageStatusConst.DAMAGE_STATUS_NORMAL, DamageStatusConst.DAMAGE_STATUS_NORMAL, DamageStatusConst.DAMAGE_STATUS_NORMAL, DamageStatusConst.DAMAGE_STATUS_UP, DamageStatusConst.DAMAGE_STATUS_NORMAL},
	};

	/// <summary>
	/// The row is the rarity minus one, and each row holds the min and max for Random.Range. For
	/// example, the second row yields a scale between 0.7 and 1.0.
	/// </summary>
	private static float[][] rarityTable = {
		new float[]{ 0.6f, 1.0f },	// 玉も 	C
		new float[]{ 0.7f, 1.0f },	// 玉も	R
		new float[]{ 0.8f, 1.0f },	// 玉も	SR
		new float[]{ 0.9f, 1.0f },	// 玉も	SSR
	};

	/// <summary>
	/// 属性ごとの攻撃力倍率を取得する.
	/// </summary>
	/// <returns>属性倍率</returns>
	/// <param name="elementType">攻撃側属性属性.</param>
	/// <param name="otherElementType">相手側属性.</param>
	public static float getAffinityBonus(ElementConst elementType , ElementConst otherElementType){

		// 属性テーブルから属性を取得
		switch( affinityTable[(int)elementType][(int)otherElementType] ){

			// Rows are the attacker's element and columns the defender's. For example, attacker 1
			// against defender 3 reads UP and returns 1.5, and against defender 2 reads DOWN and
			// returns 0.8.
			case DamageStatusConst.DAMAGE_STATUS_NORMAL:
				return 1.0f;
		
			case DamageStatusConst.DAMAGE_STATUS_UP:
				return STATUS_UP_PER;
		
			case DamageStatusConst.DAMAGE_STATUS_DOWN:
				return STATUS_DOWN_PER;
		}

		// Reached for NONE and for any other entry the switch does not list.
		return 1.0f;
	}

	/// <summary>
	/// 属性ごとの相性を取得する.
	/// </summary>
	/// <returns>属性相性</returns>
	/// <param name="elementType">攻撃側属性属性.</param>
	/// <param name="otherElementType">相手側属性.</param>
	public static DamageStatusConst getAffinityStatus(ElementConst elementType , ElementConst otherElementType){
		// Returns the raw table entry without turning it into a multiplier.
		return affinityTable[(int)elementType][(int)otherElementType];
	}

	/// <summary>
	/// レアリティごとの乱数値を取得する.
	/// </summary>
	/// <returns>乱数の範囲</returns>
	/// <param name="rarity">レアリティ.</param>
	public static float[] getRearityBonus(RarityConst rarity){
		// RarityConst is 1-based (N = 1); a dog has none (0) and takes the first row.
		return rarityTable[Mathf.Max((int)rarity - 1, 0)];
	}

	/// <summary>
	/// ダメージ計算処理.
 	/// </summary>
	/// <returns>計算後のダメージ</returns>
	/// <param name = "attacker">攻撃者</param>
	/// <param name = "defender">防御者</param>
	/// <param name = "skipLeaderSkillPer">リーダースキルの係数スキップフラグ</param>
	public static int calcDamage(UnitBase attacker , UnitBase defender , bool skipLeaderSkillPer = false ,int skillElemennt = 0 ) {
		// 属性係数 ✕攻撃力倍率 ✕ 乱数 
	
		// 属性倍率
		float affinity = 1;
		// A non-zero skillElemennt replaces the attacker's own element and is cast straight to
		// ElementConst.
		if(skillElemennt == 0 ){
			affinity = UtilBattle.getAffinityBonus( attacker.element , defender.element );
		}
		else{
			// 属性を指定する場合
			affinity = UtilBattle.getAffinityBonus( (ElementConst) skillElemennt , defender.element );
		}


		// 乱数
		float rnd_scale = 1;
		// Float Random.Range includes both ends. An attacker on row {0.6, 1.0} scales damage by
		// some value from 0.6 up to 1.0.
		float[] rearityScale = UtilBattle.getRearityBonus( attacker.rarity );
		rnd_scale = UnityEngine.Random.Range( rearityScale[0] , rearityScale[1] );
		
		// リーダー成長
		float leaderPer = 1f;
		
		/* リーダースキル計算 */
		// リーダースキルの係数
		float[] leaderSkillPres = new float[2]{ 1,1 };
		// 猫
		Cat cat = attacker.GetComponent<Cat>();
		
		
		// パーティ・フレンドのリーダースキル
		for(int i = 0; i < leaderSkillPres.Length; i++){
			// Pass 0 uses the party leader skill and pass 1 the friend leader skill. Each factor
			// stays 1 unless a case below matches, so a null status, a skip request or an attacker
			// without a Cat component leaves it at 1.
			leaderSkillPres[i] = 1f;
		
			// リーダースキルのステータス
			LeaderSkillStatus leaderstatus = null;
			// パーティリーダースキルの係数 
			if(i == 0){
				leaderstatus = BattleMain.partyLeaderSkillSts;
			}
			// フレンドリーダースキルの係数
			else if(i == 1){
				leaderstatus = BattleMain.friendLeaderSkillSts;
			}

			Debug.Log( "leaderSkillSts:" + leaderstatus );

			// リーダースキルの効果
			if(cat != null && leaderstatus != null && !skipLeaderSkillPer){

				// ゴロゴロ
				if( attacker.goroLv == 2 ){
					// leaderPer depends only on goroLv and gets the same value on either pass, so
					// it is applied once, not once per leader.
					leaderPer = 1.1f; // 傷の場合  1.1倍
				}
				else if( attacker.goroLv == 3 ){
					leaderPer = 1.4f; // ゴロゴロ  1.4倍
				}

				switch( leaderstatus.type ){
					/* 属性コンボ数UP */
					case LeaderSkillTypeConst.LEADER_SKILL_TYPE_COMBO_UP:
						// value1 of 0 matches every element, value2 is the combo threshold and
						// value3 the percent. For example, value3 150 with the combo at or above
						// value2 gives a factor of 1.5.
						if( leaderstatus.value1 == 0 || (int)leaderstatus.value1 == (int)attacker.element){
							if(BattleMain.combo >= leaderstatus.value2){
								leaderSkillPres[i] = leaderstatus.value3 / 100.0f;
							}                 
						}
						break;
					/* 属性UP(HP%)  */
					case LeaderSkillTypeConst.LEADER_SKILL_TYPE_ELEMENT_UP:
						if((int)leaderstatus.value1 == (int)attacker.element){
						    // hpRate is a truncated percent, so 45 of 100 hp gives 45. A value3 of
						    // 0 removes the HP condition; otherwise hp must be strictly below
						    // value3 percent, and value2 is the percent factor.
						    int hpRate = (int)((float)attacker.hp / (float)attacker.maxHp * 100);
							if( (int)leaderstatus.value3 == 0 || hpRate < (int)leaderstatus.value3){
								leaderSkillPres[i] = leaderstatus.value2 / 100.0f;
							}
						}
						break;
					/* 武器UP(HP%)】 */
					case LeaderSkillTypeConst.LEADER_SKILL_TYPE_WEAPON_UP:
						if((int)leaderstatus.value1 == attacker.weaponType){
							// HPの割合
							int hpRate = (int)((float)attacker.hp / (float)attacker.maxHp * 100);
							if( (int)leaderstatus.value3 == 0 || hpRate < (int)leaderstatus.value3){
								leaderSkillPres[i] = leaderstatus.value2 / 100.0f;
							}
						}
						break;
					/*  猫スピード後半UP 】 */
					case LeaderSkillTypeConst.LEADER_SKILL_TYPE_LOW_SPEED_UP:
						// Applies when speed is at most value1. For example, value1 10 with speed
						// 8 gives value2/100.
						if( (int)leaderstatus.value1 >= attacker.speed){
							leaderSkillPres[i] = leaderstatus.value2 / 100.0f;
						}
						break;
					/*  被り種別UP  */
					case LeaderSkillTypeConst.LEADER_SKILL_TYPE_SAME_CAST_UP:
						// Only value3 equal to 1 is checked here; the attacker is not examined.
						if((int)leaderstatus.value3 == 1)
						{
							leaderSkillPres[i] = leaderstatus.value2 / 100.0f;
						}
						break;
					/*  ヘルプ猫のコンボ数分倍率UP   */
					case LeaderSkillTypeConst.LEADER_SKILL_TYPE_HELP_CAT_UP:
						if(leaderstatus.value1 == 0 || (int)leaderstatus.value1 == (int)attacker.element){
							// comboHitNum only has to reach value2 here, while the next case needs
							// it to equal value2 exactly.
							if(attacker.comboHitNum >= (int)leaderstatus.value2){
								leaderSkillPres[i] = leaderstatus.value3 / 100.0f;
							}                 
						}
						break;
					/*  ヘルプ猫が何番目か  */
					case LeaderSkillTypeConst.LEADER_SKILL_TYPE_HELP_CAT_NUMBER:
						if(leaderstatus.value1 == 0 || (int)leaderstatus.value1 == (int)attacker.element){
							if(attacker.comboHitNum == (int)leaderstatus.value2){
								leaderSkillPres[i] = leaderstatus.value3 / 100.0f;
							}                 
						}
						break;
					/*  属性コンボ数の倍数UP 】 */
					case LeaderSkillTypeConst.LEADER_SKILL_TYPE_COMBO_MULTI:
						if(leaderstatus.value1 == 0 || (int)leaderstatus.value1 == (int)attacker.element){
							// The combo must be a multiple of value2: combo 6 with value2 3
							// matches, and combo 0 also matches. A value2 of 0 throws
							// DivideByZeroException.
							int comboNumRem = BattleMain.combo % (int)leaderstatus.value2;
							if( comboNumRem  == 0){
								leaderSkillPres[i] = leaderstatus.value3 / 100.0f;
							}                 
						}
						break;
					/*  特定猫のコンボ数を達しているのでUP  */
					case LeaderSkillTypeConst.LEADER_SKILL_TYPE_COMBO_NUMBER:
						if(leaderstatus.value1 == 0 || (int)leaderstatus.value1 == (int)attacker.element){
							// Matches only when the combo equals value2 exactly.
							if(BattleMain.combo == (int)leaderstatus.value2){
								leaderSkillPres[i] = leaderstatus.value3 / 100.0f;
							}                 
						}
						break;
				}
			}
		}

		Debug.Log( "leader1:" + leaderSkillPres[0] );
		Debug.Log( "leader2:" + leaderSkillPres[1] );
	
		// ダメージ
		int damage = (int)( attacker.atk 
		                          * attacker.atkPlusPer 
		                          * affinity 
		                          * rnd_scale 
		                          * defender.barrierPer  
		                          * leaderSkillPres[0] 
		                          * leaderSkillPres[1] 
		                          * leaderPer );
	
		// ダメージが0以下になったら
		if( damage <= 0 ) damage = 1;
		
		// The int cast has truncated the product toward zero, and the check above raised it to at
		// least 1. For example, atk 100 with affinity 1.5, scale 0.8 and every other factor 1
		// gives 120.
		return damage;
	}

	/// <summary>
	/// 対象のリストを取得する.
	/// </summary>
	/// <returns>対象のリスト.</returns>
	public static List<GameObject> getSkillTarget( SkillStatus skillSts  ,BattleMain battleMain){

		// 対象のリスト
		List<GameObject> targetList = new List<GameObject>();

		// 狙う範囲の種類
		switch(skillSts.rangeType){
		// 敵単位
		case SkillRangeTypeConst.RANGE_TYPE_ENEMY_ONE:                                    
			// 先頭しかないのでそれに入れて終わる
			foreach( GameObject dogObj in battleMain.dogList ){
				// Every living dog with topFlg set is added, so the list may be empty or hold more
				// than one.
				Dog dog = dogObj.GetComponent<Dog>();
				if( dog.hp > 0 && dog.topFlg ){
					targetList.Add(dogObj);
				}
			}
			
			break;
		// 敵属性単位
		case SkillRangeTypeConst.RANGE_TYPE_ENEMY_ELEMENT:
			// value1番目の属性が対象
			foreach( GameObject dogObj in battleMain.dogList ){
				Dog dog = dogObj.GetComponent<Dog>();
				// value1 is compared as an element number here and as a dog ID in the next case.
				if( dog.hp > 0 && (int)dog.element == (int)skillSts.value1 ){
					targetList.Add(dogObj);
				}
			}
			break;
		// 敵種類単位
		case SkillRangeTypeConst.RANGE_TYPE_ENEMY_ID:
			// value1番目の種類が対象
			foreach( GameObject dogObj in battleMain.dogList ){
				Dog dog = dogObj.GetComponent<Dog>();
				if( dog.hp > 0 && dog.dogID == skillSts.value1 ){
					targetList.Add(dogObj);
				}					
			}
			break;
		// 敵特殊単位
		case SkillRangeTypeConst.RANGE_TYPE_ENEMY_SP:
			// The special ranges add nothing, as does any range type not handled here, so the
			// result is an empty list.
			break;
		// 敵全体
		case SkillRangeTypeConst.RANGE_TYPE_ENEMY_ALL:
			// 生きている敵全員
			foreach( GameObject dogObj in battleMain.dogList ){
				Dog dog = dogObj.GetComponent<Dog>();
				if( dog.hp > 0 ){
					targetList.Add(dogObj);
				}					
			}
			break;
		// 味方単位
		case SkillRangeTypeConst.RANGE_TYPE_PARTY_ONE:
			// 先頭の味方
			foreach( GameObject catObj in battleMain.catList ){
				Cat cat = catObj.GetComponent<Cat>();
				// Same rule as the single-enemy case, applied to catList.
				if( cat.hp > 0 && cat.topFlg ){
					targetList.Add(catObj);
				}
			}
			break;
		// 味方属性単位
		case SkillRangeTypeConst.RANGE_TYPE_PARTY_ELEMENT:
			// value1番目の属性が対象
			foreach( GameObject catObj in battleMain.catList ){
				Cat cat = catObj.GetComponent<Cat>();
				if( cat.hp > 0 && (int)cat.element == (int)skillSts.value1 ){
					targetList.Add(catObj);
				}
			}
			break;
		// 味方カテゴリ単位 例) オシャレ猫
		case SkillRangeTypeConst.RANGE_TYPE_PARTY_ID:
			// value1番目のIDが対象
			foreach( GameObject catObj in battleMain.catList ){
				Cat cat = catObj.GetComponent<Cat>();
				// Every living cat whose catID equals value1 is added.
				if( cat.hp > 0 && cat.catID == skillSts.value1 ){
					targetList.Add(catObj);
				}
			}
			break;
		// 味方特殊単位
		case SkillRangeTypeConst.RANGE_TYPE_PARTY_SP:
			break;
		// 味方全体
		case SkillRangeTypeConst.RANGE_TYPE_PARTY_ALL:
			// 生きている猫全員
			foreach( GameObject catObj in battleMain.catList ){
				Cat cat = catObj.GetComponent<Cat>();
				if( cat.hp > 0 ){
					targetList.Add(catObj);
				}
			}
			break;
		}

		// A fresh list is built on each call and is never null; it is empty when nothing matches.
		return targetList;
	}

}
