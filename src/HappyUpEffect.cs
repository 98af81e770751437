/*
 * Plays a juice-drinking effect for one cat. The static Instantiate fills the cat fields and
 * finish callback before Start runs. Start spawns a jumping CatSimple and shows the juice for
 * powerUpID 1 to 3. eatStart and eatEnd switch the animator states and spawn the matching effect.
 * Update finishes the effect on Util.shotTest once eating has begun.
 */
using UnityEngine;

public class HappyUpEffect : MonoBehaviour {

	public int catID { get; set; }
	public int powerUpID { get; set; }
	public int charaID { get; set; }
	public int evoStep { get; set; }
	public CatColorConst catColor { get; set; }

	public GameObject simpleCatPrefab;
	public GameObject juice1;
	public GameObject juice2;
	public GameObject juice3;
	public GameObject juice1Effect;
	public GameObject juice2Effect;
	public GameObject juice3Effect;

	private VoidCallback finishCallback;
	private Animator effectAnimator;
	private Animator catAnimator;
	private bool eatFlg = false;
	private bool finishFlg = false;

	/// <summary>
	/// Awake runs during Instantiate but Start runs later, so these assignments are in place before
	/// Start reads them.
	/// </summary>
	public static GameObject Instantiate(GameObject prefab, int catID_, int powerUpID_, int charaID_, int evoStep_, CatColorConst catColor_ ,VoidCallback finishCallback_){

		GameObject obj = Instantiate( prefab ) as GameObject;
		HappyUpEffect self = obj.transform.gameObject.GetComponent<HappyUpEffect>();
		self.catID = catID_;
		self.powerUpID = powerUpID_;
		self.charaID = charaID_;
		self.evoStep = evoStep_;
		self.catColor = catColor_;
		self.finishCallback = finishCallback_;
		return obj;
	}

	private void Awake(){
		juice1.SetActive(false);
		juice2.SetActive(false);
		juice3.SetActive(false);
	}
	
	private void Start(){
		GameObject cat = CatSimple.Instantiate( simpleCatPrefab, new Vector3(0f, -1f), catID, (int)catColor );
		cat.transform.parent = transform;

		catAnimator = cat.transform.FindChild("pic").GetComponent<Animator>();
		catAnimator.SetBool("jump", true);

		// A powerUpID outside 1 to 3 shows no juice.
		switch ( powerUpID ) {
		case 1:
			juice1.SetActive(true);
			break;
		case 2:
			juice2.SetActive(true);
			break;
		case 3:
			juice3.SetActive(true);
			break;
		}

		UtilSound.playVolumeVoice(VoiceConst.VOICE_GRAD, charaID, 0);
	}

	private void Update(){
		// finishFlg becomes true when the animator's "idle" bool is set by eatEnd, or on the first
		// shotTest. A shotTest while it is true finishes the effect, so two shotTests during
		// eating end it early.
		if( eatFlg == true ) {
			if (catAnimator.GetBool("idle")) {
				finishFlg = true;
			}
			if (Util.shotTest()) {
				if (finishFlg) {
					Destroy(gameObject);
					UtilSound.playVolumeSE(SEConst.SE_MINI_FANFARE);
					// Called without a null check, so finishCallback_ must be non-null.
					finishCallback();
				} else {
					finishFlg = true;
				}
			}
		}
	}

	/// <summary>
	/// 食べ始め(AnimationEventから呼ぶ)
	/// </summary>
	private void eatStart(){
		eatFlg = true;
		catAnimator.SetBool("goro2", true);
		catAnimator.SetBool("jump", false);
	}
	
	/// <summary>
	/// 食べ終わった(AnimationEventから呼ぶ)
	/// </summary>
	private void eatEnd(){
		catAnimator.SetBool("goro2", false);
		catAnimator.SetBool("idle", true);
		catAnimator.SetBool("goro3", true);
		UtilSound.playVolumeVoice(VoiceConst.VOICE_NADE_4, charaID, 0);

		juice1.SetActive(false);
		juice2.SetActive(false);
		juice3.SetActive(false);

		// The effect is instantiated at the scene root, not under this object, so destroying this
		// object leaves it in place.
		switch( powerUpID ) {
		case 1:
			Instantiate( juice1Effect );
			break;
		case 2:
			Instantiate( juice2Effect );
			break;
		case 3:
			Instantiate( juice3Effect );
			break;
		}
	}

}
