/*
 * Drives the large cat on the battle screen: its up-and-down animation, its attack gauge and a
 * star target placed inside the gauge. Awake finds the child objects once, and every later call
 * works only on those cached references. updateStarPos places the star at random, setStarScale
 * grows it, and the star switches to the broken sprite the first time its scale passes 0.95; it
 * stays broken until the next placement resets it. animeStart stores a cat, which moveStart hands
 * to BattleMain before freezing the bob animation, and Update restarts that animation after a
 * fixed number of frames.
 */
using UnityEngine;

/// <summary>
/// BigCatクラス.
/// </summary>
[AddComponentMenu("Scripts/BigCat")]
public class BigCat : MonoBehaviour { 

	/// <summary>
	/// スターのスプライト1.
	/// </summary>
	public Sprite starSprite;

	/// <summary>
	/// スターのスプライト2.
	/// </summary>
	public Sprite starBreakSprite;
	
	/// <summary>
	/// スターの初期位置.
	/// </summary>
	public static Vector3[][] starPosTable = {
			new Vector3[]{ new Vector3(    0f,  1f),
						   new Vector3(-0.5f, .9f),
						   new Vector3( 0.5f, .9f),
						   new Vector3(-0.5f,.75f),
						   new Vector3( 0.5f,.75f),
						   new Vector3(    0f,.75f),
						   new Vector3(    0f,   1f),
						   new Vector3(-0.5f, .9f),
						   new Vector3( 0.5f, .9f),
						   new Vector3(-0.5f,.75f),
						   new Vector3( 0.5f,.75f),
						   new Vector3(    0f,.75f),
						   new Vector3(-0.5f, .5f),
						   new Vector3( 0.5f, .5f),
						   new Vector3(    0f, .5f)},
			
			new Vector3[]{ new Vector3(    0f,.75f),
						   new Vector3(-0.5f,.75f),
						   new Vector3( 0.5f,.75f),
						   new Vector3(-0.5f, .5f),
						   new Vector3( 0.5f, .5f),
						   new Vector3(    0f, .5f),
						   new Vector3(    0f,.75f),
						   new Vector3(-0.5f,.75f),
						   new Vector3( 0.5f,.75f),
						   new Vector3(-0.5f, .5f),
						   new Vector3( 0.5f, .5f),
						   new Vector3(    0f, .5f),
						   new Vector3(-0.5f, .9f),
						   new Vector3( 0.5f, .9f),
						   new Vector3(    0f, 1f)},

			new Vector3[]{ new Vector3(-0.7f,1.3f),
						   new Vector3(-0.5f,1.4f),
						   new Vector3(-0.5f,1.2f),
						   new Vector3( 0.6f,1.35f),
						   new Vector3(0.25f,1.2f),
						   new Vector3( 0.3f,1.35f),
						   new Vector3(-0.7f,1.3f),
						   new Vector3(-0.5f,1.4f),
						   new Vector3(-0.5f,1.2f),
						   new Vector3( 0.6f,1.35f),
						   new Vector3(0.25f,1.2f),
						   new Vector3( 0.3f,1.35f),
						   new Vector3(-0.5f, .5f),
						   new Vector3( 0.5f, .5f),
						   new Vector3(   0f, .5f)},

			new Vector3[]{ new Vector3(-0.35f, 0.3f),
						   new Vector3( -0.6f, 0.4f),
						   new Vector3(-0.35f, 0.4f),
						   new Vector3(  0.4f, 0.6f),
						   new Vector3(  0.4f, 0.3f),
						   new Vector3(  0.7f, 0.4f),
						   new Vector3(-0.35f, 0.6f),
						   new Vector3( -0.6f, 0.4f),
						   new Vector3(-0.35f, 0.4f),
						   new Vector3(  0.4f, 0.6f),
						   new Vector3(  0.4f, 0.3f),
						   new Vector3(  0.7f, 0.4f),
						   new Vector3(-0.5f,   .9f),
						   new Vector3( 0.5f,   .9f),
						   new Vector3(   0f,   1f)},

			new Vector3[]{ new Vector3( -0.6f, 0.3f),
						   new Vector3( -0.4f,0.35f),
						   new Vector3( -0.2f,0.35f),
						   new Vector3(   0f, 0.35f),
						   new Vector3(  0.3f,0.35f),
						   new Vector3(  0.6f,0.35f),
						   new Vector3( -0.6f, 0.3f),
						   new Vector3( -0.4f,0.35f),
						   new Vector3( -0.2f,0.35f),
						   new Vector3(   0f, 0.35f),
						   new Vector3(  0.6f,0.35f),
						   new Vector3(  0.6f,0.35f),
						   new Vector3( -0.7f, 1.3f),
						   new Vector3(  0.6f,1.35f),
						   new Vector3(  0.3f, 1.35f)},

			new Vector3[]{ new Vector3(  1.1f, 0.35f),
						   new Vector3(    1f,  0.6f),
						   new Vector3(    1f,  1.2f),
						   new Vector3( -1.1f, 0.35f),
						   new Vector3(   -1f,  0.6f),
						   new Vector3(-1.25f,  0.3f),
						   new Vector3(  1.1f, 0.35f),
						   new Vector3(    1f,  0.6f),
						   new Vector3(    1f,  1.2f),
						   new Vector3( -1.1f, 0.35f),
						   new Vector3(   -1f,  0.6f),
						   new Vector3(-1.25f,  0.3f),
						   new Vector3(    0f,    1f),
						   new Vector3(    0f,   .5f),
						   new Vector3(    0f,   .3f)}
	};

	/// <summary>
	/// スターの種
	/// </summary>
	int starType = 1;
	
	/// <summary>
	/// スターの当たり判定
	/// </summary>
	private Collider _starRange;

	/// <summary>
	/// スターの当たり判定
	/// </summary>
	public Collider sterRange {
		get {
			// Returns the collider found under atkGauge/starHit; updateStarPos moves it to the
			// star's position on every placement.
			return _starRange;
		}
	}

	/// <summary>
	/// アタックゲージのダミー用
	/// </summary>
	private GameObject atkGauge;
	/// <summary>
	/// アタックゲージのゲージ.
	/// </summary>
	private Gauge gauge;
	
	/// <summary>
	/// BigCatのスプライト.
	/// </summary>
	private SpriteRenderer pic;
	
	/// <summary>
	/// スター
	/// </summary>
	private GameObject star;
	
	/// <summary>
	/// スターのスプライト
	/// </summary>
	private SpriteRenderer starPic;

	/// <summary>
	/// 移動するネコ
	/// </summary>
	private Cat moveCat;
	
	/// <summary>
	/// BattleMain.
	/// </summary>
    private BattleMain battleMain;

	/// <summary>
	/// スタートしてからの移動フレーム数
	/// </summary>
	private int moveCnt = 0;
	
	/// <summary>
	/// Y座標
	/// </summary>
	private float pos_y;
	
	/// <summary>
	/// スター.
	/// </summary>
	private bool starBreakFlg = false;
	
	/// <summary>
	/// This is a clip time in seconds, not a frame count; animeFrameMove jumps bigCatUpDown to it.
	/// </summary>
	private const float SKIP_FRAME = 0.3f;
	
	/// <summary>
	/// Number of Update calls the bob animation stays frozen after moveStart before Update sets its
	/// speed back to 1.
	/// </summary>
	private const int STOP_FRAME = 15;

	/// <summary>
	/// Upper limit for the star's alpha: Awake starts the star at this value, and setAlpha never
	/// raises it higher.
	/// </summary>
	private const float STAR_DEFAULT_ALPHA = 0.8f;

    /// <summary>
	/// 初期化処理.
    /// </summary>
    private void Awake() {
		// Needs a scene object named battleMain that carries BattleMain; moveStart and animeFinish
		// call into it.
		battleMain = GameObject.Find("battleMain").GetComponent<BattleMain>();

		atkGauge = transform.FindChild("atkGauge").gameObject;
		gauge = atkGauge.GetComponent<Gauge>();
		pic = transform.FindChild("pic").GetComponent<SpriteRenderer>();

		// The star sits under the gauge, so deactivating atkGauge also hides the star and the
		// starHit collider.
		star = transform.FindChild("atkGauge/starRange").gameObject;
		starPic = star.transform.FindChild("pic").GetComponent<SpriteRenderer>();

		_starRange = transform.FindChild("atkGauge/starHit").gameObject.GetComponent<Collider>();

		// The star starts at scale 0, so it is invisible until the gauge grows it.
		setStarScale(0f);
		setStarAlpha(STAR_DEFAULT_ALPHA);

		// Saves the resting height so animeFrameInit can snap back to it after the bob animation
		// has moved the cat.
		pos_y = transform.localPosition.y;

		// starType still holds its default of 1 here, so the first placement uses the first row of
		// starPosTable.
		updateStarPos();
    }
	
	/// <summary>
	/// 毎フレーム処理.
	/// </summary>
	private void Update(){
		//ストップ中
		if(animation["bigCatUpDown"].speed == 0){
			// Counts Update calls rather than time, so the pause length depends on frame rate: at
			// 30 fps, 15 frames is half a second.
			moveCnt++;
			
			//一定フレーム数経過したら、再生
			if(STOP_FRAME <= moveCnt){
				// Reset so that the next freeze from moveStart counts from zero again.
				moveCnt = 0;
				animation["bigCatUpDown"].speed = 1;
			}
		}
	}

	/// <summary>
	/// 表示状態をセットする.
	/// </summary>
	/// <param name="visible">表示するかどうか.</param>
	public void setVisible(bool visible){
		atkGauge.SetActive(visible);
		pic.renderer.enabled = visible;
		star.SetActive(visible);
		starPic.renderer.enabled = visible;
	}

	/// <summary>
	/// アルファ値を設定する.
	/// </summary>
	/// <param name="alpha">アルファ値.</param>
	public void setAlpha(float alpha){
		gauge.setCoverColor(new Color(1f,1f,1f,alpha));
		// Keeps the gauge's own RGB and replaces only its alpha.
		gauge.setColor(new Color(gauge.gaugeColor.r, gauge.gaugeColor.g, gauge.gaugeColor.b,alpha));
		pic.color = new Color(1f, 1f, 1f, alpha);
		
		//スターの状態
		if(alpha < STAR_DEFAULT_ALPHA){
			// The star's alpha follows the given value below 0.8 and is capped at 0.8 above it:
			// setAlpha(0.5f) gives 0.5, and setAlpha(1f) gives 0.8.
			starPic.color = new Color(1f, 1f, 1f, alpha);
		//それ以上
		} else {
			starPic.color = new Color(1f, 1f, 1f, STAR_DEFAULT_ALPHA);
		}
	}
	
	/// <summary>
	/// スケルトンの状態の設定.
	/// </summary>
	/// <param name="flg">スケルトンの有無.</param>
	public void setSkelton(bool flg){
		// true dims everything to half alpha; false restores full alpha and also makes the gauge
		// visible.
		if(flg){
			setAlpha(0.5f);
		} else {
			setAlpha(1f);
			gauge.setVisible(true);
		}
	}
	
	/// <summary>
	/// ゲージの点滅を開始.
	/// </summary>
	public void gaugeAnimationPlay(){
		//再生中ではなかったら、再生
		if(!atkGauge.animation.isPlaying){
			// Rewinds only when idle, so repeated calls during the flash do not restart it.
			atkGauge.animation["bigCatRedFlash"].time = 0;
			atkGauge.animation.Play();
		}
	}
	
	/// <summary>
	/// ゲージの点滅を停止.
	/// </summary>
	public void gaugeAnimationStop(){
		//再生停止
		if(atkGauge.animation.isPlaying){
			// The cover colour is set back to opaque white after stopping.
			atkGauge.animation.Stop();		
			
			//色を戻す
			gauge.setCoverColor(new Color(1f, 1f, 1f));
		}
	}
	
	/// <summary>
	/// アニメーション初期設定.
	/// </summary>
	public void animeFrameInit(){
		// Restores the Y saved in Awake and keeps the current X, undoing any offset the bob
		// animation left.
		transform.localPosition = new Vector3(transform.localPosition.x, pos_y);
		
		//他のアニメーションが実行されていない場合、初期フレームに
		if(!animation.isPlaying){
			// Rewinds only while nothing is playing, so a running animation is not cut short.
			animation["bigCatUpDown"].time = 0;
		}
	}

	/// <summary>
	/// アニメーションを動作直前フレームにする.
	/// </summary>
	public void animeFrameMove(){
		//他のアニメーションが実行されていない場合、移動直前フレームにする
		if(!animation.isPlaying){
			// Jumps 0.3 seconds into the clip, the point just before the cat starts moving; this
			// is skipped while an animation is playing.
			animation["bigCatUpDown"].time = SKIP_FRAME;
		}
	}

	/// <summary>
	/// アニメーション再生.
	/// </summary>
	/// <param name="cat">Cat.</param>
	public void animeStart(Cat cat){		
		// moveStart passes on the cat stored here, so animeStart must run before moveStart.
		moveCat = cat;
		animation.Play();
	}
	
	/// <summary>
	/// 移動を開始させる.
	/// </summary>
	public void moveStart(){
		// Hands the stored cat to BattleMain, then freezes the bob with speed 0; Update sees the
		// zero speed and resumes the animation after STOP_FRAME updates.
		battleMain.moveStart(moveCat);
		
		//上下移動を一時停止させる
		animation["bigCatUpDown"].speed = 0;
	}
	
	/// <summary>
	/// アニメーション終了時処理.
	/// </summary>
	public void animeFinish(){
		// Shows BattleMain's start button again once the animation has finished.
		battleMain.setStartButtonVisible(true);
	}

	/// <summary>
	/// スターのアルファ値をセットする.
	/// </summary>
	/// <param name="alpha">アルファ値.</param>
	public void setStarAlpha(float alpha){
		//色を設定
		starPic.color = new Color(starPic.color.r, starPic.color.g, starPic.color.b, alpha);
	}
	
	/// <summary>
	/// スターのスケールをセットする.
	/// </summary>
	/// <param name="scale">スケール値.</param>
	public void setStarScale(float scale){
		//大きさを設定
		star.transform.localScale = new Vector3(scale, scale);
		
		//ゲージが95%を超えたら
		if(0.95f < scale){
			
			//一度でも通過してなかったら
			if(!starBreakFlg){
				
				//スプライトを割れた状態に
				starBreakFlg = true;
				// The sprite is swapped only once per placement, because updateStarPos clears
				// starBreakFlg and restores starSprite. Example: scales of 0.9 and then 0.96 break
				// the star at 0.96, and a later scale of 0.5 leaves it broken.
				starPic.sprite = starBreakSprite;
			}
		}
	}

	/// <summary>
	/// スターの回転をセットする.
	/// </summary>
	/// <param name="rotate">Rotate.</param>
	private void setStarRotate(float rotate){
		star.transform.Rotate(new Vector3(0f,0f,1f), rotate);
	}
	
	/// <summary>
	/// 星の種類を設定.
	/// </summary>
	/// <param name="starType_">Star type.</param>
	public void setStarType(int starType_){
		starType = starType_;
		// Places the star again at once so the new type takes effect, which also resets its scale
		// and break state.
		updateStarPos();
	}
	
	/// <summary>
	/// 星の位置を更新する.
	/// </summary>
	public void updateStarPos(){
		int len = starPosTable[starType - 1].Length;
	
		//チュートリアル中なら
		if(!Tutorial.getState(TutorialState.BATTLE_GET_STAR)){
			// While the tutorial star state is not set, only the first three entries of the row
			// can be drawn.
			len = 3;
		}
		
		// The int overload of Random.Range excludes its upper bound, so rnd runs from 0 to len -
		// 1. len counts the entries in the selected row (15), so any entry of the row can be
		// used.
		int rnd = Random.Range(0, len);
		// starType is 1-based and selects the row; any value outside 1 to 6 throws
		// IndexOutOfRangeException.
		star.transform.localPosition = starPosTable[starType - 1][rnd];
		// Keeps the hit collider at the same local position as the star.
		_starRange.transform.localPosition = star.transform.localPosition;
		// Each new placement starts at scale 0, unbroken, with the normal sprite.
		setStarScale(0f);
		starBreakFlg = false;
		starPic.sprite = starSprite;
	}

	/// <summary>
	/// スターのアニメーション.
	/// </summary>
	public void starAnime(){
		// Plays the default animation clip on the star object.
		star.animation.Play();
	}
}
