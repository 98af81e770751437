/*
 * Bundles one battle's result: star maximum, experience, clear rank, bell count, a bonus string,
 * and the lists of dropped cats, dropped items and gained cats. The constructor copies each
 * incoming list into a new untyped ArrayList. Later adds or removes on the caller's lists
 * therefore don't show here, and readers must cast elements back to DropStatus, DropItemStatus or
 * CatResultStatus.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResultStatus{

	//星MAX値
	private int _starNumMax;
	//個人Exp
	private int _exp;
	//クリアランク
	private ResultRank _rank;

	//ベルの取得数
	private int _bell;

	//ドロップカード
	private ArrayList _drop;

	//ドロップアイテム
	private ArrayList _dropItem;

	//獲得した仲間ねこのリスト
	private ArrayList _cat;

	/// <summary>
	/// The "0.0" default is replaced by whatever bonus the constructor receives, null included.
	/// </summary>
	private string _bonus = "0.0";

	public ResultStatus(int starNumMax, int exp, ResultRank rank, string bonus, int bell, List<DropStatus> drop, List<DropItemStatus> dropItem, List<CatResultStatus> cat){
		_starNumMax = starNumMax;
		_exp = exp;
		_bell = bell;
		_rank = rank;
		_bonus = bonus;
		
		_drop = new ArrayList();
		// A null list argument throws here when it is enumerated.
		foreach( var d in drop ) {
			_drop.Add( d );
		}
		_dropItem = new ArrayList();
		foreach( var d in dropItem ) {
			_dropItem.Add( d );
		}
		_cat = new ArrayList();
		foreach( var c in cat ) {
			_cat.Add( c );
		}
	}

	/* クリア評価ランク */
	public enum ResultRank {
		/// <summary>
		/// Ranks count up from C = 1 to S = 4, so a higher value means a better clear.
		/// </summary>
		RESULT_RANK_C = 1,
		RESULT_RANK_B = 2,
		RESULT_RANK_A = 3,
		RESULT_RANK_S = 4
	};

	#region
	public int starNumMax {
		get {
			return _starNumMax;
		} 
	}
	public int exp {
		get {
			return _exp;
		} 
	}
	public int bell {
		get {
			return _bell;
		} 
	}
	public ResultRank rank {
		get {
			return _rank;
		} 
	}
	public string bonus {
		get {
			return _bonus;
		} 
	}
	public ArrayList dropStatus {
		get {
			return _drop;
		} 
	}
	public ArrayList dropItemStatus {
		get {
			return _dropItem;
		} 
	}
	public ArrayList catStatus {
		get {
			return _cat;
		} 
	}
	#endregion
}
