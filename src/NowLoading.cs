/*
 * Runs the loading overlay that persists across scenes: a cat and input-blocking mask, a
 * full-screen fade, and a tip window. Update waits for a flagged scene load to finish, fades out
 * and hides the overlay a few frames later. It also spawns paw prints on taps and pooled stars on
 * swipes. setVisible shows or hides the overlay and, when a timer set by Update allows, picks a
 * random tip, comic strip or cat profile from LoadingData. Sprites for the comic and profile modes
 * arrive through callbacks, so widgets stay hidden until the sprite is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class NowLoading : MonoBehaviour {
	
	/// <summary>
	/// Frames to wait after the scene load finishes; Update hides the overlay on the 16th counted
	/// frame.
	/// </summary>
	private const int			LOAD_WAIT_MIN_CNT	= 15;
	private const int 			STAR_NUM 			= 10; // 星の数
	/// <summary>
	/// Frames of shown tips before new content may be chosen.
	/// </summary>
	private const int			TIPS_WAIT_MIN_CNT	= 80;
	
	private static GameObject	cat;
	private static GameObject	mask;
	private static GameObject	fade;
	private static GameObject 	debugText;
	private static GameObject	bg;
	private static GameObject	title;
	private static GameObject	message;
	private static GameObject	comic;
	private static GameObject	nyanko;
	private static GameObject	detail;
	
	/// <summary>
	/// Post-load frame counter; 0 means the fade-out has not started yet.
	/// </summary>
	private int 				loadCnt;

	public  GameObject			nikukyuPrefab;   		// ゲームオブジェクト（肉球）のプレハブ
	private Camera				_camera;
	private GameObject 			_panel;
	
	public  GameObject 			swipePrefab;			// ゲームオブジェクト（スワイプした時に出るキラキラ）のプレハブ
	private List<GameObject>	swipeStarList = new List<GameObject>();
	private int 				swipeEffectCnt = 0;
	/// <summary>
	/// Pool slot of the last placed star, cycling from 0 to STAR_NUM-1.
	/// </summary>
	private int 				swipeStarNo = 0;
	
	private static GameObject 	avatar;
	private static bool 		avatarVisible; // 汎用：アバターを表示しているか
	private static bool 		enableTips;
	/// <summary>
	/// Starts true so the first setVisible call picks content; cleared after each pick and set
	/// again by Update.
	/// </summary>
	private static bool			enableTipsChange			= true;
	
	/// <summary>
	/// 1 shows a tip, 2 a comic strip, 3 a cat profile.
	/// </summary>
	private static int 			nowDispMode;
	private static int			tipsCnt;
	
	/// <summary>
	/// True while a sprite is being fetched, so the image stays hidden until the callback assigns
	/// it.
	/// </summary>
	private static bool			spriteLoading;
	

	/// <summary>
	/// フェード中かどうか
	///  trueならフェード中
	///  falseならフェードしていない
	/// </summary>
	public static bool IsFade { get { return mask.activeSelf;} }

	void Awake()
	{
		// The UI root and overlay parts are kept across scene loads so one overlay serves every
		// scene.
		SceneBase.load		= GameObject.Find("UI");
		DontDestroyOnLoad(SceneBase.load);
		
		cat 				= transform.FindChild("cat").gameObject;
		DontDestroyOnLoad(cat);
		
		mask				= transform.FindChild("mask").gameObject;
		DontDestroyOnLoad(mask);
		
		// ここから下は豆知識用のUI	
		bg					= transform.FindChild("window").gameObject;
		title				= bg.transform.FindChild("title").gameObject;
		message				= bg.transform.FindChild("message").gameObject;
		comic				= bg.transform.FindChild("yonkoma_pic").gameObject;
		nyanko				= bg.transform.FindChild("chara_pic").gameObject;
		detail				= bg.transform.FindChild("detail").gameObject;
		
		// Tip widgets start hidden; setVisible turns on the ones the current mode needs.
		bg.SetActive(false);
		title.SetActive(false);
		message.SetActive(false);
		comic.SetActive(false);
		nyanko.SetActive(false);
		detail.SetActive(false);
		
		fade = transform.FindChild("fade").gameObject;
		DontDestroyOnLoad(fade);
		
		debugText	= GameObject.Find("specView");
		debugText.SetActive(false);
		
		// Hides the cat and mask and frees input; the fade is switched off separately because
		// setVisible never touches it.
		setVisible(false);
		fade.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(SceneBase.scene_ao != null && SceneBase.scene_ao.isDone == false)
		{
			// ロード中用のくるくる
		}
	
		// The first frame after a flagged load finishes starts the fade-out; once the counter
		// passes LOAD_WAIT_MIN_CNT the overlay hides and moving is cleared, so this block stops.
		if(SceneBase.moving == true && SceneBase.scene_ao != null && SceneBase.scene_ao.isDone == true)
		{
			if(loadCnt == 0)
			{
				fadeOut();
			}
			
			loadCnt++;
			
			if(loadCnt > LOAD_WAIT_MIN_CNT)
			{
				loadCnt = 0;
				
				// ロードの回転
				setVisible(false);
				
				SceneBase.moving = false;
			}
		}
		
		// タップしたら出るエフェクト（ロード中限定）
		tapEffect();
		UtilSound.updateBGM();
		
		// tipsCnt advances only while tips are shown and is not reset when they hide, so a partly
		// counted interval resumes later.
		if(enableTips)
		{
			++tipsCnt;
		}

		// Reaching 80 frames only permits a change; the new content is chosen on the next
		// setVisible call.
		if(tipsCnt >= TIPS_WAIT_MIN_CNT)
		{
			tipsCnt = 0;
			
			enableTipsChange = true;
		}
	}
	
	
	private void tapEffect()
	{
		// Camera.main is tried first, then an object named Camera.
		if (_camera == null)
		{
			_camera = Camera.main;
			if (_camera == null)
			{
				_camera = GameObject.Find("Camera").GetComponent<Camera>();
			}
		}
		
		if (_panel == null)
		{
			_panel = GameObject.Find("Panel");
		}
		
		/* スワイプエフェクトの数だけ、ゲームオブジェクトを生成 */
		if(swipeStarList.Count == 0 || swipeStarList[swipeStarNo] == null)
		{
			swipeStarList.Clear();
			
			for(int i = 0; i < STAR_NUM; ++i)
			{
				swipeStarList.Add(Instantiate(swipePrefab) as GameObject);
			}
		}
		
		// Hit tests are switched on just for this method so taps and swipes register even while
		// setVisible blocks input; the old state is restored at the end.
		bool status = Util.hitEnable;
		Util.setHitEnable(true);
		
		if (Util.shotTest())
		{
			Vector3 clickPos = _camera.ScreenToWorldPoint(Input.mousePosition);
			GameObject niku = Instantiate(nikukyuPrefab, new Vector3(clickPos.x, clickPos.y), Quaternion.identity) as GameObject;
			niku.transform.parent = _panel.transform;
		}
		
		if(Util.swipeTest())
		{
			// Only every third swipe frame places a star: the counter goes 1, 2, 3 and resets on
			// 3.
			if(++swipeEffectCnt > 2)
			{
				swipeEffectCnt = 0;
				
				if(++swipeStarNo >= STAR_NUM)
				{
					swipeStarNo = 0;
				}
				
				Vector3 clickPos = _camera.ScreenToWorldPoint(Input.mousePosition);
				
				// Integer Random.Range excludes its maximum, so rangex and rangey are 1 to 3 and
				// each offset, 0.1*r - 0.2, is -0.1, 0 or +0.1 around the touch.
				float star_range = 4f;
				int rangex = Random.Range(1, (int)star_range);
				int rangey = Random.Range(1, (int)star_range);
				
				swipeStarList[swipeStarNo].GetComponent<SwipeStarEffect>().setPos(new Vector3(clickPos.x + (0.1f) * rangex - (star_range / 2f) * 0.1f, clickPos.y + (0.1f) * rangey - (star_range / 2f) * 0.1f));
			}
		}
		
		// ステータスを戻す
		Util.setHitEnable(status);
	}
	
	
	//画面左下の猫ローディング表示を表示ステータス変更
	//visible:true:表示
	public static void setVisible(bool visible, bool _enableTips = false)
	{
		// Tips are handled only after this tutorial stage is done; the cat and mask below are
		// handled in every case.
		if(PlayerPrefs.GetInt(Tutorial.getPlayerPrefsString(TutorialState.HOME_TO_DAIRY_MISSION)) == (int)TutorialState.DONE_TUTORIAL)
		{
			enableTips = _enableTips;
			
			if(visible == false)
			{
				// 表示ステータスを解除にした時はtipsを見せないようにする
				enableTips = false;
			}
		
			// tips変更が有効な時だけ処理
			if(enableTipsChange == true && LoadDataBase<LoadingData>.Instance.comicNum != 0)
			{
				// The maximum is excluded, so the mode is 1 to 3.
				int modeRand = UnityEngine.Random.Range(1, 4);
				nowDispMode = modeRand;
				
				enableTipsChange = false;
				
				int comicMax 		= LoadDataBase<LoadingData>.Instance.comicNum;
				int rand		= UnityEngine.Random.Range(1, comicMax + 1);
				int catIDRand	= UnityEngine.Random.Range(0, LoadDataBase<LoadingData>.Instance.catIDList.Count);
				int loadRand	= UnityEngine.Random.Range(0, LoadDataBase<LoadingData>.Instance.tipsData.Count);
				
				int catID 		= LoadDataBase<LoadingData>.Instance.catIDList[catIDRand];

				switch(nowDispMode)
				{
				case 1:
					title.GetComponent<UILabel>().text		= "ハカセのワンポイントアドバイス";
					message.GetComponent<UILabel>().text 	= LoadDataBase<LoadingData>.Instance.tipsData[loadRand];
					break;
				case 2:
					comic.SetActive(false);
					
					// The comic stays hidden until the new sprite arrives, so the old strip never
					// flashes.
					spriteLoading = true;
					Util.getComicSprite((Sprite sp) => {
							comic.GetComponent<UI2DSprite>().sprite2D = sp;
							
							// Tall strips shrink more: a 600x800 sprite becomes 333x444 at 1.8,
							// while one under 400 high is divided by 1.3.
							float magScale = 1.8f;
							
							if(sp.rect.height < 400.0f) {
								magScale = 1.3f;
							}
							
							comic.GetComponent<UI2DSprite>().width = Mathf.FloorToInt(sp.rect.width / magScale);
							comic.GetComponent<UI2DSprite>().height = Mathf.FloorToInt(sp.rect.height / magScale);
							
							// The comic turns on only while the title is inactive, as it is in
							// comic mode.
							if(title.activeSelf != true) {
								comic.SetActive(true);
							}
							
							spriteLoading = false;
						}, rand);
					break;
				case 3:
					// Name, detail and photo all come from the entry looked up by the random cat
					// ID.
					title.GetComponent<UILabel>().text		= LoadDataBase<LoadingData>.Instance.catDetailData[catID].cat_name;
					detail.GetComponent<UILabel>().text 	= LoadDataBase<LoadingData>.Instance.catDetailData[catID].cat_detail;
					
					nyanko.SetActive(false);
					
					spriteLoading = true;
					Util.getPhotoSprite(LoadDataBase<LoadingData>.Instance.catDetailData[catID].cat_id, (Sprite sp) => {
							nyanko.GetComponent<UI2DSprite>().sprite2D = sp;
							nyanko.SetActive(true);
							
							spriteLoading = false;
						});
					break;
				}
			}

			// 有効な時だけ表示
			if(enableTips == true)
			{
				// Each mode turns on its own widgets and turns off the rest, which the previous
				// mode may have left active.
				bg.SetActive(true);
				
				switch(nowDispMode)
				{
				case 1:
					title.SetActive(true);
					message.SetActive(true);
					comic.SetActive(false);
					nyanko.SetActive(false);
					detail.SetActive(false);
					break;
				case 2:
					title.SetActive(false);
					message.SetActive(false);
					nyanko.SetActive(false);
					detail.SetActive(false);
					comic.SetActive(true);
					// ニャンコ先生はロード中に点滅すると格好悪（スプライトの切り替わりをemptyで補うと切り替わり瞬間がマズイので）
					if(spriteLoading == true) {
					comic.SetActive(false);
					}
					break;
				case 3:
					title.SetActive(true);
					message.SetActive(false);
					comic.SetActive(false);
					detail.SetActive(true);
					nyanko.SetActive(true);
					// ニャンコ先生はロード中に点滅すると格好悪（スプライトの切り替わりをemptyで補うと切り替わり瞬間がマズイので）
					if(spriteLoading == true) {
					nyanko.SetActive(false);
					}
					break;
				}
			}
			else
			{
				bg.SetActive(false);
				title.SetActive(false);
				message.SetActive(false);
				comic.SetActive(false);
				nyanko.SetActive(false);
				detail.SetActive(false);
			}
		}
		

		if (cat != null)
		{
			bool preVisible = cat.activeSelf;
			
			// Avatar and input handling run only when visibility actually changes.
			if(preVisible != visible){
				if(visible){
					// CardAvatar is hidden while loading, and its earlier state is stored so
					// hiding the overlay restores it.
					avatar = GameObject.Find("CardAvatar");
					if (avatar != null)
					{
						avatarVisible = avatar.activeSelf;
						avatar.SetActive(false);
					}
				}else if (avatar != null)
				{
					avatar.SetActive(avatarVisible);
				}

				cat.SetActive(visible);
				mask.SetActive(visible);
				// Input is blocked while the loading cat shows.
				Util.setHitEnable(!visible);
			}
		}
	}
	
	
	
	// フェードイン開始
	public static void fadeIn()
	{
		fade.SetActive(true);

		// Rewinding to 0 restarts the animation even if it is mid-play or finished.
		fade.animation["fadeInNGUI"].time = 0;
		fade.animation.Play("fadeInNGUI");
	}
	
	
	// フェードアウト開始
	public static void fadeOut()
	{
		fade.SetActive(true);
		
		fade.animation["fadeOutNGUI"].time = 0;
		fade.animation.Play("fadeOutNGUI");
	}
	
	/// <summary>
	/// NowLoading以外の不要なものを削除(NGUI)
	/// </summary>
	public static void clearNGUIChild()
	{
		GameObject panel = GameObject.Find("Panel");
		if (panel != null)
		{
			foreach(Transform ch in panel.transform)
			{
				// Everything under Panel except loadCat is destroyed, including paw prints
				// parented there.
				if (ch.name != "loadCat") {
					GameObject.Destroy(ch.gameObject);
				}
			}
		}
	}
	
	private void OnApplicationQuit()
	{
	}
}
