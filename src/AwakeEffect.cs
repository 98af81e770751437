/*
 * Runs a staged effect with two copies of one cat. The static factory creates the object and
 * stores the cat, character, color, evolution step and a completion callback. Start spawns the two
 * cats under the "cat1" and "cat2" children and caches their Animators, which the private step
 * methods use for sounds, hearts, animator flags and the final glow. After goroStart sets goroFlg,
 * Update fires the callback a single time and destroys the object once Util.shotTest() returns
 * true.
 */
using UnityEngine;

public class AwakeEffect : MonoBehaviour
{
	public GameObject simpleCatPrefab = null;	//表示用猫の読込
	public GameObject heartPrefab = null;		//ハートのオブジェクトを読込
	public GameObject awakeEffectPrefab = null;
	public GameObject starEffectPrefab = null;
	
	/// <summary>
	/// Set only by the static Instantiate, and Update invokes it directly, so the effect should be
	/// created through that factory.
	/// </summary>
	private VoidCallback finishCallback = null;
	
	private Animator effectAnimator = null;
	private Animator catAnimator1 = null;
	private Animator catAnimator2 = null;
	private bool goroFlg = false;
	/// <summary>
	/// Keeps the callback and Destroy to a single run, because Destroy only takes effect at the end
	/// of the frame and Update could otherwise pass the test again.
	/// </summary>
	private bool finishFlg = false;
	
	public int catID {get;set;}
	public CatColorConst catColor {get; set;}
	public int charaID {get; set;}		//進化後のキャラクターのID
	public int evoStep {get; set;}

	/// <summary>
	/// Awake has already run inside Object.Instantiate before these assignments. Start runs later,
	/// so it sees catID and catColor.
	/// </summary>
	public static GameObject Instantiate(GameObject prefab, int catID_, int charaID_, CatColorConst catColor_, int evoStep_, VoidCallback finishCallback_)
	{
		GameObject instance = Instantiate(prefab) as GameObject;
		AwakeEffect script = instance.transform.gameObject.GetComponent<AwakeEffect>();
		script.catID = catID_;
		script.catColor = catColor_;
		script.charaID = charaID_;
		script.evoStep = evoStep_;
		script.finishCallback = finishCallback_;
		return instance;
	}

	void Awake()
	{ }

	// Use this for initialization
	void Start()
	{
		// Cat 1 is created at world (2, -1.5) and cat 2 at (-2, 0.5). The parent setter keeps
		// world position but adjusts local scale, so the scale is reset to 1 after parenting.
		GameObject catObj1 = CatSimple.Instantiate(simpleCatPrefab, new Vector3(2, -1.5f), catID, (int)catColor);
		catObj1.transform.parent = transform.FindChild("cat1").transform;
		catObj1.transform.localScale = new Vector3(1, 1);
		// Only the direct "pic" child carries the Animator. goroStart, animeEffect4 and
		// awakeFinish need Start to have filled these fields.
		catAnimator1 = catObj1.transform.FindChild("pic").GetComponent<Animator>();
		
		GameObject catObj2 = CatSimple.Instantiate(simpleCatPrefab, new Vector3(-2, 0.5f), catID, (int)catColor);
		catObj2.transform.parent = transform.FindChild("cat2").transform;
		catObj2.transform.localScale = new Vector3(1, 1);
		catAnimator2 = catObj2.transform.FindChild("pic").GetComponent<Animator>();
		UtilSound.playVolumeSE(SEConst.SE_HEAL);
	}
	
	void Update() 
	{
		// goroFlg is tested first, so Util.shotTest() is not evaluated until goroStart has run.
		if(goroFlg && Util.shotTest() && !finishFlg)	
		{
			finishFlg = true;
			finishCallback.Invoke();
			Destroy (gameObject);
		}
	}
	
	private void goroStart()	
	{
		goroFlg = true;
		UtilSound.playVolumeVoice(VoiceConst.VOICE_NADE_3, charaID, evoStep);
		// Lifts "catpot_0" to the Character sorting layer at order 3 while both cats switch to
		// "goro3".
		transform.FindChild("catpot_0").renderer.sortingLayerName = "Character";
		transform.FindChild("catpot_0").renderer.sortingOrder = 3;
		catAnimator1.SetBool("goro3", true);
		catAnimator2.SetBool("goro3", true);
	}
	/// <summary>
	/// Each heart method plays the pop sound and spawns hearts unparented, in world space, so they
	/// survive this object's Destroy.
	/// </summary>
	private void animeEffect1()	{
		UtilSound.playVolumeSE(SEConst.SE_HEART_POP);
		Instantiate (heartPrefab, new Vector3(-1, 0), Quaternion.identity);
		Instantiate (heartPrefab, new Vector3(1, 0), Quaternion.identity);	}	private void animeEffect2()	{
		UtilSound.playVolumeSE(SEConst.SE_HEART_POP);
		Instantiate (heartPrefab, new Vector3(-0.5f, 0.2f), Quaternion.identity);
		Instantiate (heartPrefab, new Vector3(0.5f, -0.2f), Quaternion.identity);	}	private void animeEffect3()	{		UtilSound.playVolumeSE(SEConst.SE_HEART_POP);
		Instantiate (heartPrefab, new Vector3(-0, 0.3f), Quaternion.identity);
		Instantiate (heartPrefab, new Vector3(0, -0.3f), Quaternion.identity);	}	private void animeEffect4()	{
		UtilSound.playVolumeSE(SEConst.SE_HEART_POP);
		Instantiate (heartPrefab, new Vector3(0.5f, 0.2f), Quaternion.identity);
		Instantiate (heartPrefab, new Vector3(-0.5f, -0.2f), Quaternion.identity);
		// Only cat 1 leaves "goro3" for "jump"; cat 2 keeps its goro3 state.
		catAnimator1.SetBool("goro3", false);		catAnimator1.SetBool("jump", true);	}	private void animeEffect5()	{		UtilSound.playVolumeSE(SEConst.SE_HEART_POP);
		Instantiate (heartPrefab, new Vector3(1, 0), Quaternion.identity);
		Instantiate (heartPrefab, new Vector3(-1, 0), Quaternion.identity);	}
	//パキュン時のエフェクト
	private void animeEffect6()	{		UtilSound.playVolumeSE(SEConst.SE_HEART_POP);
		GameObject w = Instantiate (heartPrefab, new Vector3(0, 0), Quaternion.identity) as GameObject;
		// The Animator's parent is the spawned cat instance, so this hides cat 2 entirely and
		// moves cat 1 to world (0, -0.4).
		w.transform.localScale = new Vector3(1, 1);	}	private void awakeFinish()	{		catAnimator2.transform.parent.gameObject.SetActive(false);
		catAnimator1.transform.parent.position = new Vector3(0, -0.4f);	}
	//	光エフェクト
	private void finishEffect() {		UtilSound.playVolumeVoice(VoiceConst.VOICE_GRAD, charaID, evoStep);
		UtilSound.playVolumeSE(SEConst.SE_MINI_FANFARE);
		Instantiate (awakeEffectPrefab, new Vector3(0, 1.2f), Quaternion.identity);
		GameObject starTmp = Instantiate(starEffectPrefab, new Vector3(0, 0), Quaternion.identity) as GameObject;
		starTmp.transform.parent = transform;
		starTmp.transform.localPosition = new Vector3(0, 0.3f);	}}
