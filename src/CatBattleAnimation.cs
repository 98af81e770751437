/*
 * Drives a battle cat's sprite frames. Start finds the cat, the battleMain controller and three
 * renderers, then requests three sprite lists: base frames by cat ID and escape type, escape
 * frames by escape type, and large-view frames by cat ID. Each list's callback fills its array.
 * Each frame setter puts one indexed sprite on the cat renderer. Where a large-view frame exists,
 * it copies it to the shared large-view renderer, but only while the cat's topFlg is set. The
 * parent methods forward to the Cat component on the parent object.
 */
using UnityEngine;

public class CatBattleAnimation : MonoBehaviour
{

	/// <summary>
	/// Renderer on this object; every frame setter writes its sprite here.
	/// </summary>
	private SpriteRenderer	sRenderer;
	/// <summary>
	/// Renderer of the parent's effect child; it gets a sprite only for SR cats, when the base list
	/// arrives.
	/// </summary>
	private SpriteRenderer	effectRenderer;

	// スプライト一覧
	private Sprite[]		spriteAnime;
	private Sprite[]		escapeAnime;
	// BIG用
	private Sprite[]		bigAnime;
	/// <summary>
	/// Taken from battleMain.bigCat, so every instance of this class holds the same renderer. Only
	/// the cat whose topFlg is set writes to it.
	/// </summary>
	private SpriteRenderer	bigRenderer;

	// battleMain
	private BattleMain		battleMain;
	private Cat				cat;

	//アニメーター
	protected Animator animator;

	// 初期化
	void Start ()
	{
		animator = transform.GetComponent<Animator>();
		// This object must be a child of the Cat object, since both the Cat and the effect sibling
		// are reached through transform.parent.
		cat = transform.parent.gameObject.GetComponent<Cat>(); 
		battleMain = GameObject.Find("battleMain").GetComponent<BattleMain>();

		// BIG用
		bigRenderer = battleMain.bigCat.transform.FindChild("pic").GetComponent<SpriteRenderer>();

		sRenderer = GetComponent<SpriteRenderer>();
		effectRenderer = transform.parent.FindChild("effect").gameObject.GetComponent<SpriteRenderer>();

		// スプライトをバンドルから取得
		Util.getBaseCatSprite(cat.catID, (int)cat.escapeType, (spriteList)=>{
			spriteAnime = spriteList;
			sRenderer.sprite = spriteAnime[0];
			if(cat.rarity == RarityConst.RARITY_SR){
				effectRenderer.sprite = spriteAnime[19];
			}
		});

		Util.getEscapeCatSprite((int)cat.escapeType, (spriteList)=>{
			escapeAnime = spriteList;
		});

		Util.getBigCatSprite(cat.catID, (spriteList)=>{
			bigAnime = spriteList;
			bigRenderer.sprite = bigAnime[0];
		});
	}
	// 更新
	void Update ()
	{
	}

	// アニメ制御用
	// アイドル(目パチ)
	private void animeIdle ()
	{
		// Does nothing unless animator layer 1 is in the Idle Layer.idle state. The four idle
		// frames use indices 0 to 3 in both lists.
		if (animator.GetCurrentAnimatorStateInfo (1).IsName ("Idle Layer.idle")) {
			if(spriteAnime != null){
				sRenderer.sprite = spriteAnime[0];
			}
			if(cat.topFlg && bigAnime != null){
				bigRenderer.sprite = bigAnime[0];
			}
		}
	}
	// アイドル(耳)
	private void animeEarDown ()
	{
		if (animator.GetCurrentAnimatorStateInfo (1).IsName ("Idle Layer.idle")) {
			if(spriteAnime != null){
				sRenderer.sprite = spriteAnime[1];
			}
			if(cat.topFlg && bigAnime != null){
				bigRenderer.sprite = bigAnime[1];
			}
		}
	}
	// アイドル(半目)
	private void animeEyeHalf ()
	{
		if (animator.GetCurrentAnimatorStateInfo (1).IsName ("Idle Layer.idle")) {
			if(spriteAnime != null){
				sRenderer.sprite = spriteAnime[2];
			}
			if(cat.topFlg && bigAnime != null){
				bigRenderer.sprite = bigAnime[2];
			}
		}
	}
	// アイドル(目閉じ)
	private void animeEyeClose ()
	{
		if (animator.GetCurrentAnimatorStateInfo (1).IsName ("Idle Layer.idle")) {
			if(spriteAnime != null){
				sRenderer.sprite = spriteAnime[3];
			}
			if(cat.topFlg && bigAnime != null){
				bigRenderer.sprite = bigAnime[3];
			}
		}
	}

	// 撫でられ
	private void animeNade ()
	{
		// Unlike the idle frames, this one and those below are not gated on the animator state.
		if(spriteAnime != null){
			sRenderer.sprite = spriteAnime[4];
		}
		if(cat.topFlg && bigAnime != null){
			bigRenderer.sprite = bigAnime[4];
		}
	}

	// 護璃2条目1
	private void animeGoro2_1 ()
	{
		// For these frames the large-view index is 3 lower than the base index: base 8 to 15 map
		// to large-view 5 to 12.
		if(spriteAnime != null){
			sRenderer.sprite = spriteAnime[8];
		}
		if(cat.topFlg && bigAnime != null){
			bigRenderer.sprite = bigAnime[5];
		}
	}
	// 護璃2条目2
	private void animeGoro2_2 ()
	{
		if(spriteAnime != null){
			sRenderer.sprite = spriteAnime[9];
		}
		if(cat.topFlg && bigAnime != null){
			bigRenderer.sprite = bigAnime[6];
		}
	}
	// 護璃2条目3
	private void animeGoro2_3 ()
	{
		if(spriteAnime != null){
			sRenderer.sprite = spriteAnime[10];
		}
		if(cat.topFlg && bigAnime != null){
			bigRenderer.sprite = bigAnime[7];
		}
	}
	// 護璃2条目4
	private void animeGoro2_4 ()
	{
		if(spriteAnime != null){
			sRenderer.sprite = spriteAnime[11];
		}
		if(cat.topFlg && bigAnime != null){
			bigRenderer.sprite = bigAnime[8];
		}
	}
	// 護璃3条目1
	private void animeGoro3_1 ()
	{
		if(spriteAnime != null){
			sRenderer.sprite = spriteAnime[12];
		}
		if(cat.topFlg && bigAnime != null){
			bigRenderer.sprite = bigAnime[9];
		}
	}
	// 護璃3条目2
	private void animeGoro3_2 ()
	{
		if(spriteAnime != null){
			sRenderer.sprite = spriteAnime[13];
		}
		if(cat.topFlg && bigAnime != null){
			bigRenderer.sprite = bigAnime[10];
		}
	}
	// 護璃3条目3
	private void animeGoro3_3 ()
	{
		if(spriteAnime != null){
			sRenderer.sprite = spriteAnime[14];
		}
		if(cat.topFlg && bigAnime != null){
			bigRenderer.sprite = bigAnime[11];
		}
	}
	// 護璃3条目4
	private void animeGoro3_4 ()
	{
		if(spriteAnime != null){
			sRenderer.sprite = spriteAnime[15];
		}
		if(cat.topFlg && bigAnime != null){
			bigRenderer.sprite = bigAnime[12];
		}
	}

	// 攻撃
	private void animeAttack ()
	{
		// The attack, damage and wait frames (base 5 to 7) have no large-view counterpart, so only
		// the cat renderer changes.
		if(spriteAnime != null){
			sRenderer.sprite = spriteAnime[5];
		}
	}

	// ダメージ
	private void animeDamage ()
	{
		if(spriteAnime != null){
			sRenderer.sprite = spriteAnime[6];
		}
	}

	// 攻撃待ち
	private void animeWant ()
	{
		if(spriteAnime != null){
			sRenderer.sprite = spriteAnime[7];
		}
	}

	// 森画像をまとめます
	// 日向ぼっこから逃げた
	private void animeEscapeSurprise ()
	{
		// Escape frames use indices 0 to 2 of the list loaded by escape type alone, not by cat ID.
		if(escapeAnime != null){
			sRenderer.sprite = escapeAnime[0];
		}
	}

	// 森画像1枚目
	private void animeEscape1 ()
	{
		if(escapeAnime != null){
			sRenderer.sprite = escapeAnime[1];
		}
	}

	// 森画像2枚目
	private void animeEscape2 ()
	{
		if(escapeAnime != null){
			sRenderer.sprite = escapeAnime[2];
		}
	}

	// 親フロア敵攻撃
	private void parentAttackEnemy ()
	{
		// Forwards to the parent Cat; no sprite changes here.
		cat.attackEnemy();
	}

	// 親フロアダメージ終了
	private void parentDamageFinish ()
	{
		cat.damageFinish();
	}

	// 親フロア攻撃終了
	private void parentAttackFinish ()
	{
		cat.attackFinish();
	}

}
