/*
 * Drives one cat on a friend's home screen: its HP gauge, sleep and idle-jump animations,
 * reactions to being stroked, and where its accessory sits. The static Instantiate spawns the
 * prefab and hands the CatStatus to the component on its picParent child, which has to happen
 * before Start reads that status. Each frame, Update first runs checkNade, which turns runs of
 * stroked or unstroked frames into animator bools, voices, shake offsets and heart effects. It
 * then chooses sleep or awake by comparing hp with maxHp, and moves the gauge and accessory to
 * suit the current animator state. Stroke timing is counted in frames, so its real duration
 * depends on frame rate.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class CatFriendHome : MonoBehaviour
{
	public const float HP_INTERVAL = 300.0f; // HP1回復のインターバル
	
	/// <summary>
	/// The stroke thresholds below are counted in Update frames, because checkNade advances its
	/// counters once per frame.
	/// </summary>
	public static int NADE_EFFECT_CNT = 15;//ハートの出る間隔
	public static int NADE_HEAL_CNT = 30;
	public static int NADE_VOICE_START_CNT = 10;//声が出始める時間
	public static int NADE_VOICE_CNT = 150;//声が出ている時間
	public static int SE_CNT = 90;
	/// <summary>
	/// Unstroked frames after which checkNade drops every stroke reaction; the reset fires on the
	/// 121st frame without a touch.
	/// </summary>
	public static int NADE_INIT_CNT = 120;
	/// <summary>
	/// goroCnt thresholds for the later purr stages; together with NADE_VOICE_START_CNT, the stages
	/// begin at stroked frames 11, 121 and 241.
	/// </summary>
	public static int GORO2_CNT = 120;
	public static int GORO3_CNT = 240;
	
	public const int CLICK_CAN_CNT = 180;
	
	private CatStatus _sts;
	
	/// <summary>
	/// Read-only views over the status given by setSts.
	/// </summary>
	public int catID { get { return _sts.catID; } }
	public int charaID { get { return _sts.charaID; } }
	public CatColorConst escapeType { get { return _sts.escapeType; } }
	public int hp { get { return _sts.hp; } }
	public string catName { get { return _sts.name; } }
	public int deckNo { get { return _sts.deckNo; } }
	public int deckOrder { get { return _sts.deckOrder; } }
	public int evolutionStep { get { return _sts.evolutionStep; } }
	public void setSts( CatStatus sts ) { _sts = sts; }
	
	private Animator animator;
	private Camera _camera;
	
	public GameObject hpGaugePrefab;
	public GameObject heartPrefab;
	public GameObject accessoryRoot;
	private GameObject gauge;
	private HpGauge gaugeScript;
	private Transform pic;
	/// <summary>
	/// Direction of the last idle jump; Update flips it on each jump, so jumps alternate between
	/// right and left.
	/// </summary>
	private bool rightFlg = false;

	/// <summary>
	/// Frame counters driven by checkNade: goroCnt counts stroked frames while awake, voiceCnt and
	/// effectCnt wrap while stroked, and nadeInitCnt counts unstroked frames until it resets
	/// goroCnt, voiceCnt and seCnt.
	/// </summary>
	private int nadeCnt = 0;
	private int seCnt = 0;
	private int effectCnt = 0;
	private int voiceCnt = 0;
	private int goroCnt = 0;
	private int nadeInitCnt = 0;
	
	/// <summary>
	/// Spawns the prefab at the status position, binds the status to the CatFriendHome found on the
	/// child named picParent, and returns the spawned root object rather than the component.
	/// </summary>
	public static GameObject Instantiate( GameObject prefab, CatStatus sts )
	{
		GameObject inst = GameObject.Instantiate( prefab, sts.pos, Quaternion.identity ) as GameObject;
		CatFriendHome script = inst.transform.FindChild( "picParent" ).GetComponent<CatFriendHome>();
		script.setSts( sts );
		return inst;
	}
	
	void Awake()
	{
		
		// Caches the pic child and its Animator, then creates the gauge as a sibling of this
		// object so this transform doesn't carry it; Update positions it every frame.
		_camera = Camera.main;
		pic = transform.FindChild("pic");
		animator = pic.GetComponent<Animator>();

		gauge = GameObject.Instantiate(hpGaugePrefab) as GameObject;
		gauge.transform.parent = transform.parent;
		gaugeScript = gauge.GetComponent<HpGauge>();
		
		// Range(7,11) on ints excludes 11, so each cat gets an animator speed of 0.7, 0.8, 0.9 or
		// 1.0.
		int speed = UnityEngine.Random.Range(7,11);
		animator.speed = speed*0.1f;
	}
	
	private static bool dbFlg = false;
	
	// Use this for initialization
	void Start ()
	{
		// Needs setSts to have run. A cat below full HP starts asleep with its gauge shown, and
		// the accessory stays hidden until Update decides.
		gaugeScript.setMaxValue(_sts.maxHp);
		gaugeScript.setElementType(_sts.element);
		if(_sts.hp < _sts.maxHp){
			gauge.SetActive(true);
			animator.SetBool("sleep",true);
		}
		
		accessoryRoot.SetActive(false);
	}
	
	
	private bool activeFlg = false;
	// Update is called once per frame
	void Update ()
	{
		checkNade();
		
		// Below full HP the cat is forced asleep every frame; at full HP the gauge is hidden and
		// an idle jump may start.
		if(_sts.hp < _sts.maxHp){
			gauge.SetActive(true);
			animator.SetBool("sleep",true);
		}else{
			gauge.SetActive(false);
			// Idle jumps happen only when no stroke reaction is active (goroCnt back at 0) and
			// neither toy bool is set. Range(0,201) yields 0 to 200, so each qualifying frame has
			// a 1 in 201 chance.
			if( goroCnt == 0 
				&& !animator.GetBool("nekojarashi") 
				&& !animator.GetBool("mohujarashi") ){
				int rand = UnityEngine.Random.Range(0,201);
				if( rand == 1 ){
					if( !rightFlg ){
						rightFlg = true;
						animator.SetBool("right",true);
						// waitJump clears both direction bools after one second, which ends the
						// jump; the legacy Animation component plays the matching movement clip.
						StartCoroutine("waitJump", 1.0f);
						this.animation.Play("catRight");
					}else{
						rightFlg = false;
						animator.SetBool("left",true);
						StartCoroutine("waitJump", 1.0f);
						this.animation.Play("catLeft");
					}
				}
			}
			animator.SetBool("sleep",false);
		}
		// Keeps the gauge 0.15 units below the cat and updates it with the current hp every frame.
		gauge.transform.position = transform.position - Vector3.up*0.15f;
		gaugeScript.setValue((float)_sts.hp);
		
		//アクセサリー調整
		AnimatorStateInfo nowAnimator = animator.GetCurrentAnimatorStateInfo(0);
		// The accessory follows the base-layer state: hidden while asleep, otherwise shown and
		// then adjusted below, where a later SetActive(false) in the same frame overrides this
		// one.
		if(nowAnimator.IsName("Base Layer.catSleep")){
			accessoryRoot.SetActive(false);
		}else{
			accessoryRoot.SetActive(true);
		}
		
		// Two specific cat IDs raise the accessory 0.2 while jumping, the first of them also while
		// glad, and hide it in goro3 or mohujarashi.
		if(_sts.catID == 67){//どら焼き
			if(animator.GetBool("right") || animator.GetBool("left")){
				accessoryRoot.transform.localPosition = new Vector3(0,0.2f);
			}else if(nowAnimator.IsName("Base Layer.catGlad")){//撫でられたとき
				accessoryRoot.transform.localPosition = new Vector3(0,0.2f);
			}else if(nowAnimator.IsName("Base Layer.catGoro3")){//寝てる
				accessoryRoot.SetActive(false);
			}else if(nowAnimator.IsName("Base Layer.catMohujarashi")){
				accessoryRoot.SetActive(false);
			}else{
				accessoryRoot.transform.localPosition = new Vector3(0,0);
			}
		}else if(_sts.catID == 68){//抹茶大福
			if(animator.GetBool("right") || animator.GetBool("left")){
				accessoryRoot.transform.localPosition = new Vector3(0,0.2f);
			}else if(nowAnimator.IsName("Base Layer.catGoro3")){//寝てる
				accessoryRoot.SetActive(false);
			}else if(nowAnimator.IsName("Base Layer.catMohujarashi")){
				accessoryRoot.SetActive(false);
			}else{
				accessoryRoot.transform.localPosition = new Vector3(0,0);
			}
		}else{
			// Every other cat lowers the accessory 0.3 in the goro2 state and hides it in goro3 or
			// mohujarashi.
			if(nowAnimator.IsName("Base Layer.catGoro2")){//気持ちよさそうな時
				accessoryRoot.transform.localPosition = new Vector3(0,-0.3f);
			}else if(nowAnimator.IsName("Base Layer.catGoro3")){//寝てる
				accessoryRoot.SetActive(false);
			}else if(nowAnimator.IsName("Base Layer.catMohujarashi")){
				accessoryRoot.SetActive(false);
			}else{
				accessoryRoot.transform.localPosition = new Vector3(0,0);
			}
		}
	}
	/// <summary>
	/// Started by name from Update; after the given number of seconds it clears both jump bools,
	/// whichever one was set.
	/// </summary>
	private IEnumerator waitJump(float time){
		yield return new WaitForSeconds(time);
		animator.SetBool("right",false);
		animator.SetBool("left",false);
	}
	
	
	/// <summary>
	/// Tests for a swipe over this object's collider, then advances the counters in either the
	/// stroked or the unstroked branch; the return value says whether this frame was stroked.
	/// </summary>
	bool checkNade(){
		
		bool nade = Util.swipeTest( _camera, gameObject.collider, 0 );	
		if(nade){
			// Any stroked frame restarts the unstroked count, so gaps shorter than 121 frames keep
			// the current reaction going.
			nadeInitCnt = 0;
			if(!animator.GetBool("sleep")){
				goroCnt ++;
				// The else-if chain starts at most one stage per frame. With thresholds 10, 120
				// and 240, glad begins at goroCnt 11, goro2 at 121 and goro3 at 241, and each
				// plays its voice once until the bools are cleared.
				if(goroCnt>NADE_VOICE_START_CNT 
					&& !animator.GetBool("glad")){
					animator.SetBool("glad",true);		
					UtilSound.playVolumeVoice(VoiceConst.VOICE_NADE_1, _sts.charaID, _sts.evolutionStep, false, 0);
				}else if(goroCnt>GORO2_CNT
					&& !animator.GetBool("goro2")){
					animator.SetBool("goro2",true);
					UtilSound.playVolumeVoice(VoiceConst.VOICE_NADE_2, _sts.charaID, _sts.evolutionStep, false, 0);
				}else if(goroCnt>GORO3_CNT 
					&& !animator.GetBool("goro3")){
					animator.SetBool("goro3",true);
					UtilSound.playVolumeVoice(VoiceConst.VOICE_NADE_3, _sts.charaID, _sts.evolutionStep, false, 0);
				}
			}else{
				// A sleeping cat voices only when voiceCnt equals 10. voiceCnt wraps after passing
				// 150, so the sleep voice repeats every 151 stroked frames.
				if(voiceCnt == NADE_VOICE_START_CNT){
					UtilSound.playVolumeVoice(VoiceConst.VOICE_SLEEP, _sts.charaID, _sts.evolutionStep, false, 0);
				}
			}
			voiceCnt ++;
			if(voiceCnt>NADE_VOICE_CNT){
				voiceCnt = 0;
			}
			effectCnt ++;
			
			// While asleep the cat shakes: effectCnt values 1 to 14 put it 0.015 to the right, and
			// 15 and 16 put it 0.015 to the left.
			if(animator.GetBool("sleep")){
				if(effectCnt<NADE_EFFECT_CNT){
					transform.localPosition = new Vector3(0.015f,0f);
				}else{
					transform.localPosition = new Vector3(-0.015f,0f);
				}
			}
			// On every 16th stroked frame effectCnt wraps and a heart spawns at the first touch,
			// or at the mouse when there are no touches, together with the stroke sound.
			if(effectCnt > NADE_EFFECT_CNT){
				effectCnt = 0;
				Vector2 taplocation;
				if( Input.touchCount > 0 ) {  taplocation = Input.GetTouch(0).position;  } else {  taplocation = Input.mousePosition;  }
				Vector3 pos = _camera.ScreenToWorldPoint(taplocation);
				// The heart is placed with z set to 0, discarding the depth returned by
				// ScreenToWorldPoint.
				GameObject.Instantiate(heartPrefab, new Vector3(pos.x, pos.y), Quaternion.identity);
				UtilSound.playVolumeSE(SEConst.SE_NADENADE);
			}
			
			nadeCnt++;
			if(nadeCnt>NADE_HEAL_CNT){
				nadeCnt = 0;
			}
			
			return true;
		}else{
			nadeInitCnt ++;
			// After 121 consecutive unstroked frames the reaction ends: counters reset, a sleeping
			// cat returns to centre from its shake offset, and the stroke bools clear. Because
			// goroCnt is back at 0, idle jumps are allowed again.
			if(nadeInitCnt>NADE_INIT_CNT){
				nadeInitCnt = 0;
				voiceCnt = 0;
				seCnt = 0;
				if(animator.GetBool("sleep")){
						transform.localPosition = new Vector3(0,0);
				}
				goroCnt = 0;
				if(animator.GetBool("glad")){
					animator.SetBool("glad",false);	
				}
				if(animator.GetBool("goro2")){
					animator.SetBool("goro2",false);
				}
				if(animator.GetBool("goro3")){
					animator.SetBool("goro3",false);
				}
			}
			return false;
		}
		
	}
	
	public void setActiveFlg(bool active){
		activeFlg = active;
	}
	
	/// <summary>
	/// Looks up the picture and its accessory root by child path, so the hierarchy must contain
	/// pic/accessoryRoot, and passes both to the accessory database to attach the given data.
	/// </summary>
	public void setAccessory(List<object> accessoryData)
	{
		Transform catTra = transform.FindChild("pic");
		Transform accessoryTra = transform.FindChild("pic/accessoryRoot");
		LoadDataBase<AccessoryGachaData>.Instance.attachAccessory(accessoryData, accessoryTra, catTra, 0.5f);
	}

}
