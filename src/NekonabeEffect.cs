/*
 * Plays the merge effect. Instantiate stores the cat, color, character and evolution step plus a
 * finish callback, and Start spawns two cat sprites under the "cat1" and "cat2" children and plays
 * a sound. goroStart and animeEffect1 to 6 have no callers in this code. goroStart switches on
 * purring, and each animeEffect plays a pop sound and spawns hearts. Update finishes only after
 * goroStart has run and Util.shotTest returns true.
 */
using UnityEngine;

public class NekonabeEffect : MonoBehaviour {
	public GameObject simpleCatPrefab;
	public GameObject heartPrefab;

	VoidCallback finishCallback;

	Animator effectAnimator;

	Animator catAnimator1;
	Animator catAnimator2;
	
	bool goroFlg = false;
	bool finishFlg = false;

	public int catID {
		get;
		set;
	}

	public CatColorConst catColor {
		get;
		set;
	}
	
	public int charaID {
		get;
		set;
	}
	
	public int evoStep {
		get;
		set;
	}
	
	/**
	 * インスタンスを作成する
	 */
	public static GameObject Instantiate
		(GameObject prefab,int catID_,int charaID_,CatColorConst catColor_,int evoStep_, VoidCallback finishCallback_) {
		
		// Fields are set right after instantiation, before Start runs, so Start sees them.
		GameObject obj = Instantiate(prefab) as GameObject;
		NekonabeEffect control = obj.transform.gameObject.GetComponent<NekonabeEffect>();

		control.catID = catID_;
		control.catColor = catColor_;
		control.charaID = charaID_;
		control.evoStep = evoStep_;
		
		control.finishCallback = finishCallback_;
		
		return obj;
	}

	void Awake() {
	}
	
	// Use this for initialization
	void Start () {

		// Both cats use the same catID and color. Each is created at its own position, parented to
		// its child node, then scaled back to 1.
		GameObject catObj1 = CatSimple.Instantiate(simpleCatPrefab,new Vector3(2.0f,-1.5f),catID,(int)catColor);
		catObj1.transform.parent = transform.FindChild("cat1").transform;
		catObj1.transform.localScale = new Vector3(1.0f,1.0f);
		catAnimator1 = catObj1.transform.FindChild("pic").GetComponent<Animator>();
		GameObject catObj2 = CatSimple.Instantiate(simpleCatPrefab,new Vector3(-2.0f,0.5f),catID,(int)catColor);
		catObj2.transform.parent = transform.FindChild("cat2").transform;
		catObj2.transform.localScale = new Vector3(1.0f,1.0f);
		catAnimator2 = catObj2.transform.FindChild("pic").GetComponent<Animator>();

		//SE
		UtilSound.playVolumeSE(SEConst.SE_HEAL);
	}
	
	// Update is called once per frame
	void Update () {
		
		// finishFlg makes the callback run only once, since Destroy takes effect only at the end
		// of the frame.
		if (goroFlg && Util.shotTest() && !finishFlg) {
			finishFlg = true;
			
			finishCallback();
			
			Destroy (gameObject);
		}
		
	}

	void goroStart()
	{
		// Only after this flag is set can Update end the effect.
		goroFlg = true;
		
		// ゴロゴロ鳴く時の声
		UtilSound.playVolumeVoice(VoiceConst.VOICE_NADE_4,charaID,evoStep,false);
		
		// Changes the pot's sorting layer and order once purring starts.
		transform.FindChild ("catpot_0").renderer.sortingLayerName = "Character";
		transform.FindChild ("catpot_0").renderer.sortingOrder = 3;

		// Sets the "goro3" animator flag on both cats.
		catAnimator1.SetBool("goro3",true);
		catAnimator2.SetBool("goro3",true);	
	}
	
	void animeEffect1()
	{

		UtilSound.playVolumeSE(SEConst.SE_HEART_POP);
		Instantiate(heartPrefab,new Vector3(-1.0f,0.0f),Quaternion.identity);
		Instantiate(heartPrefab,new Vector3(1.0f,0.0f),Quaternion.identity);
	}

	void animeEffect2()
	{
    	UtilSound.playVolumeSE(SEConst.SE_HEART_POP);
    	Instantiate(heartPrefab,new Vector3(-0.5f,0.2f),Quaternion.identity);
    	Instantiate(heartPrefab,new Vector3(0.5f,-0.2f),Quaternion.identity);
	}

	void animeEffect3()
	{
    	UtilSound.playVolumeSE(SEConst.SE_HEART_POP);
    	Instantiate(heartPrefab,new Vector3(-0.0f,0.3f),Quaternion.identity);
    	Instantiate(heartPrefab,new Vector3(0.0f,-0.3f),Quaternion.identity);
	}

	void animeEffect4()
	{
    	UtilSound.playVolumeSE(SEConst.SE_HEART_POP);
   		Instantiate(heartPrefab,new Vector3(0.5f,0.2f),Quaternion.identity);
    	Instantiate(heartPrefab,new Vector3(-0.5f,-0.2f),Quaternion.identity);
	}

	void animeEffect5()
	{
    	UtilSound.playVolumeSE(SEConst.SE_HEART_POP);
    	Instantiate(heartPrefab,new Vector3(1.0f,0.0f),Quaternion.identity);
    	Instantiate(heartPrefab,new Vector3(-1.0f,0.0f),Quaternion.identity);
	}

	void animeEffect6()
	{
    	UtilSound.playVolumeSE(SEConst.SE_HEART_POP);
		// The last step spawns a single centered heart instead of a pair.
		GameObject objHeart = Instantiate(heartPrefab,new Vector3(0.0f,0.0f),Quaternion.identity)as GameObject;
		objHeart.transform.localScale = new Vector3(1.0f,1.0f);
	}


}
