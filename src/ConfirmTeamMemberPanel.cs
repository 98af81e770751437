/*
 * Fills one team-member card prefab from a DeckEditDB.USER_CAT record. SetParam hides the card
 * when given null. Otherwise it switches on the child icons for element and rarity, scales the
 * experience gauge, requests the cat picture through Util.getResultCatSprite, and writes the
 * level, remaining-experience and HP labels. Every child is looked up by name under this
 * transform, so the prefab must contain each of those children.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConfirmTeamMemberPanel : MonoBehaviour {



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/**
		カードの情報をプレファブに設定.
	*/
	public void SetParam( DeckEditDB.USER_CAT cat ) {
		// A null record hides the whole card and returns before any child is touched.
		if( cat == null ) {
			this.gameObject.SetActive( false );
			return;
		}

		//属性アイコン
		Dictionary<ElementConst,string> elementDics = new Dictionary<ElementConst, string>{
			{ ElementConst.ELEMENT_TYPE_FIRE, "fire" },
			{ ElementConst.ELEMENT_TYPE_WATER, "water" },
			{ ElementConst.ELEMENT_TYPE_WIND, "wind" },
			{ ElementConst.ELEMENT_TYPE_SHINE, "shine" },
			{ ElementConst.ELEMENT_TYPE_DARK, "dark" }
		};
		GameObject elem = transform.FindChild( "element" ).gameObject;
		// The cast element value picks the child name; a value missing from the map makes the
		// dictionary indexer throw KeyNotFoundException.
		GameObject t_elem = elem.transform.FindChild( elementDics[ (ElementConst)cat.element ] ).gameObject;
		t_elem.SetActive( true );

		//レアリティアイコン
		Dictionary<RarityConst,string> rareDics = new Dictionary<RarityConst, string>{
				{ RarityConst.RARITY_N, "rankN" },
				{ RarityConst.RARITY_R, "rankR" },
				{ RarityConst.RARITY_SR, "rankSR" }
			};
		GameObject rank = transform.FindChild( "catRank" ).gameObject;
		GameObject t_rank = rank.transform.FindChild( rareDics[(RarityConst)cat.cat_rarity] ).gameObject;
		t_rank.SetActive( true );

		// 経験値ゲージ
		GameObject exp_gage = transform.FindChild( "EXPGauge/gauge" ).gameObject;
		float expPer = 1f;
		if( cat.cat_next_exp > 0 ) {
			// Fill is the share of the current level already earned: start 100, next 200, exp 150
			// gives 1 - 50/100 = 0.5. A next value of 0 or less keeps the gauge at 1.
			expPer = 1.0f - ( (float)(cat.cat_next_exp - cat.cat_exp) / (float)(cat.cat_next_exp - cat.cat_start_exp) ); 
		}
		exp_gage.transform.localScale = new Vector3( expPer, 1f, 1f );

		// カード画像
		UI2DSprite catPic = transform.FindChild( "catPic" ).gameObject.GetComponent<UI2DSprite>();
		// The sprite is set only when the callback runs, not by this line itself.
		Util.getResultCatSprite( cat.cat_id, (Sprite sp) => {
			catPic.sprite2D = sp;
		});

		// カードレベル
		UILabel catLevel = transform.FindChild( "catLevel" ).gameObject.GetComponent<UILabel>();
		catLevel.text = cat.cat_lv.ToString();

		// カードExp
		UILabel catNextExp = transform.FindChild( "catNextExp" ).gameObject.GetComponent<UILabel>();
		if( cat.cat_next_exp > 0 ) {
			catNextExp.text = ( cat.cat_next_exp - cat.cat_exp ).ToString();
		} else {
			catNextExp.text = "0";
		}

		// カードHP
		UILabel catHp = transform.FindChild( "catHp" ).gameObject.GetComponent<UILabel>();
		catHp.text = cat.cat_hp+" / "+cat.cat_max_hp;
		// HP at or below zero turns the label red, but the red cover below shows only for exactly
		// zero.
		catHp.color = cat.cat_hp <= 0 ? Color.red : Color.white; 

		//ねこ死んでいるとき
		UI2DSprite cover = transform.FindChild( "redbox" ).gameObject.GetComponent<UI2DSprite>();
		cover.enabled = ( cat.cat_hp == 0 );
	}
}
