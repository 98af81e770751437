/*
 * Drives the cat camera screen from the shot to the birth scene. takePhoto runs cat-face detection
 * on the current webcam frame and keeps the outcome in detectResult. toSceneDetectResult then
 * refreshes the fish count from the server before switching to the result panel. From there
 * onDecideBirth either opens the shop, whose close returns through toSceneDetectResult, or calls
 * toBirth, which requests a camera gacha draw and hands the drawn cats to the birth scene.
 * decideFlg blocks repeated decisions until it is cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraMain : MonoBehaviour {
	public CameraTexture cameraTexture;

	[UnityEngine.SerializeField]
	private CatFaceDetectResult detectResult;
	public GameObject dialogPrefab;
  public GameObject userCatNameInputWindowPrefab;
	public GameObject tutorialPrefab;
	public GameObject confirmPopupPrefab;

    public GameObject cameraBannerPrefab;    //バナーのprefab
    public GameObject cameraBannerManagerPrefab;    //バナー制御のprefab

	public GameObject sceneTakePhoto;
	public SceneDetectResult sceneResult;

	private bool decideFlg;
	public static string CAMERA_NOTICE_1 = string.Empty;
	public static string CAMERA_NOTICE_2 = string.Empty;
	public static string CAMERA_NOTICE_3 = string.Empty;
	public static string CAMERA_NOTICE_4 = string.Empty;
	public static string CAMERA_NOTICE_5 = string.Empty;
	public static string CAMERA_NOTICE_100 = string.Empty;


    // バナー管理用クラス
    private CameraBannerManager cameraBannerManager;

	// マルチトレジャーモード管理
	public GameObject buttonNormalMode;
	public GameObject normalStr;
	public GameObject multiStr;
	public GameObject cameraGachaListPrefab;
	/// <summary>
	/// Shared by all instances. When set, onDecideBirth charges ten times detectResult.fishNeed and
	/// toBirth sends cameraMultiMode as 1.
	/// </summary>
	public static bool cameraMultiMode;

	/// <summary>
	/// Reads the fish count from the cached user data, so it matches the server only after
	/// updateFishNow has replaced that data.
	/// </summary>
	public int FishNow
	{
		get{
			return LoadDataBase<UserData>.Instance.userData.getValue<int>("fish");
		}
	}

	/**
	 * サーバーから魚の数を取得して更新する
	 */
	public void updateFishNow(System.Action callback) {
		// ユーザ情報取得
		NowLoading.setVisible (true);
		Hashtable param = new Hashtable ();
		param.Add ("uniqueID", SceneBase.UUID);
		// On reply, the user data and the six camera notice strings are overwritten from the
		// result node. The callback may be null.
		SceneBase.dbAccesser.loadStart ("init", "Home", param, (DBResult res) => {
			NowLoading.setVisible (false);
			Debug.Log("afterUpdateFishNow");
			DBResult resnext = res.getNestResult ("result");
			LoadDataBase<UserData>.Instance.userData = resnext.getNestResult("UserData");
			CAMERA_NOTICE_1 = resnext.getValue<string>("camera_notice_1");
			CAMERA_NOTICE_2 = resnext.getValue<string>("camera_notice_2");
			CAMERA_NOTICE_3 = resnext.getValue<string>("camera_notice_3");
			CAMERA_NOTICE_4 = resnext.getValue<string>("camera_notice_4");
			CAMERA_NOTICE_5 = resnext.getValue<string>("camera_notice_5");	
			CAMERA_NOTICE_100 = resnext.getValue<string>("camera_notice_100");
			if (callback != null) {
				callback();
			}
		}, true);
	}
	
	/// <summary>
	/// Reparents this screen under the object named Panel and removes the object named UI1 before
	/// the camera starts.
	/// </summary>
	void Start () {
		transform.parent = GameObject.Find("Panel").transform;
		Destroy(GameObject.Find("UI1"));

		updateMultiModeUI();

		cameraTexture.init();

		// The tutorial is marked done in PlayerPrefs only when the tutorial's callback runs.
		if (Tutorial.getEnable(TutorialState.TUTORIAL_CAMERA)) {
			Tutorial.Instantiate (tutorialPrefab, TutorialState.TUTORIAL_CAMERA, () => {
				PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.TUTORIAL_CAMERA), 1);
				PlayerPrefs.Save();
            }, TutorialCtrlState.TUTORIAL_SHOT_NO_OTHER);
        }

		// Until the daily mission tutorial state is reached, the multi-mode label, the normal-mode
		// button and its label stay hidden.
		if(!Tutorial.getState (TutorialState.DAIRY_MISSION))
		{
			// マルチトレジャーまでOFF可だね・・・
			multiStr.SetActive (false);
			buttonNormalMode.SetActive(false);
			normalStr.SetActive(false);
		}
		toSceneTakePhoto();
	}

    private void setupBanner()
    {
        if (LoadDataBase<HomeData>.Instance.cameraBannerDataList != null)
        {
            GameObject prefabCameraBanner = Instantiate(cameraBannerManagerPrefab) as GameObject;
            prefabCameraBanner.transform.parent = gameObject.transform;
            prefabCameraBanner.transform.localPosition = cameraBannerManagerPrefab.transform.localPosition;
            prefabCameraBanner.transform.localScale = cameraBannerManagerPrefab.transform.localScale;
            cameraBannerManager = prefabCameraBanner.GetComponent<CameraBannerManager>();
            foreach (CameraBannerData cameraBannerData in LoadDataBase<HomeData>.Instance.cameraBannerDataList)
            {
                GameObject prefabCameraBannerItem = Instantiate(cameraBannerPrefab) as GameObject;
                prefabCameraBannerItem.transform.parent = prefabCameraBanner.transform;
                prefabCameraBannerItem.transform.localPosition = cameraBannerPrefab.transform.localPosition;
                prefabCameraBannerItem.transform.localScale = cameraBannerPrefab.transform.localScale;
                CameraBanner cameraBanner = prefabCameraBannerItem.GetComponent<CameraBanner>();
                cameraBanner.SetParam(cameraBannerData);
                cameraBannerManager.AddCameraBanner(cameraBanner);
            }
        }
    }


	/// <summary>
	/// Returns to the shooting panel and restarts the camera. Banners come back only if a manager
	/// exists.
	/// </summary>
	public void toSceneTakePhoto() {
		cameraTexture.play ();
        sceneTakePhoto.gameObject.SetActive(true);
        sceneResult.gameObject.SetActive(false);
        if (cameraBannerManager!=null)
        {
            cameraBannerManager.gameObject.SetActive(true);
        }
	}

	public void takePhoto() {
		WebCamTexture webcamTexture = cameraTexture.getWebcamTexture ();

		bool debug_sendImageToServer = false;
		if (debug_sendImageToServer) {
			StartCoroutine(debug_uploadImageToServer(webcamTexture));
		}

		// Detection uses the raw 32-bit pixels with the frame's own width and height. Its result
		// feeds the result panel, the log and the gacha request.
		var colorsArray = webcamTexture.GetPixels32();
		detectResult = CatFaceDetector.detectCatFace(ref colorsArray, webcamTexture.width, webcamTexture.height);

		NowLoading.setVisible (false);
		// The panel doesn't switch here; it switches only after the fish refresh returns.
		toSceneDetectResult();
	}

	private IEnumerator debug_uploadImageToServer(WebCamTexture webcamTexture)
	{
		Texture2D snap = new Texture2D(webcamTexture.width, webcamTexture.height);

		//ピクセル情報を詰め替えています
		snap.SetPixels(webcamTexture.GetPixels());

		//texture2d の情報をappliyすることで、gpuへ転送しています
		snap.Apply();

		//画像をjpgに変えちゃいます。
		//jpgは容量が小さくなるので、詳しい話は省略させていただきますが、
		//一応png形式でもuploadごにょごにょは可能です。
		byte[] file = snap.EncodeToJPG();
		string uploadURL = "http://debug-upload.example/debugTemp.php";
		WWWForm postForm = new WWWForm();
		//byte配列をフォームに追加しちゃいます。
		postForm.AddBinaryData("fileToUpload", file, "fileToUpload.jpg", "image/jpg");
		WWW upload = new WWW(uploadURL, postForm);
		//送信が終わるまで待つ
		yield return upload;
		if (upload.error == null)//エラーを吐かなければ成功
			Debug.Log("upload done :" + upload.text);
		else
			Debug.Log("Error during upload: " + upload.error);//エラーを吐けば失敗
	}
	
	
	/// <summary>
	/// The fish count is refreshed first so that the result panel and the shop check compare
	/// against the server's count. toSceneDetectResultCallback_Free runs once the refresh returns.
	/// </summary>
	private void toSceneDetectResult() {
		// 魚の更新を呼び出してから画面遷移をするように変更

		updateFishNow(toSceneDetectResultCallback_Free);
	}
	
	private void toSceneDetectResultCallback() {
		sceneTakePhoto.gameObject.SetActive(false);
        sceneResult.gameObject.SetActive(true);
        if (cameraBannerManager != null)
        {
            cameraBannerManager.gameObject.SetActive(false);
        }

		Util.setHitEnable(true);

		// 解析不能の場合は、色の表示変更
		
		string color = detectResult.colorType;
		if (detectResult.colorImpossibleFlg) {
			color = "解析不能";
		}

		int fishNeed = detectResult.fishNeed;
		if (cameraMultiMode) {
			fishNeed = detectResult.fishNeed * 10;
		}
		sceneResult.setData(color, detectResult.catRateStarCount, fishNeed, FishNow);
		
		decideFlg = false;
		// チュートリアル中で解析不能ならチュートリアルを飛ばし、魚の増え方を手動で合わせる
		if (detectResult.FinishCameraTutotial == 0 &&
		    detectResult.colorImpossibleFlg) {
			Tutorial.Instantiate (tutorialPrefab, TutorialState.CAMERA_COLOR_IMPOSSIBLE, () => {
			}, TutorialCtrlState.TUTORIAL_SHOT_NO_OTHER);	// チュートリアル時の進行先で変更
		}

        //ログデータ送信失敗処理を考慮するように変更
        Dictionary<string, object> logData = new Dictionary<string, object>();
        int colorCode = CameraMain.changeCameraColor(detectResult.colorCodeForBirth);
        if (detectResult.colorImpossibleFlg)
        {
            colorCode = 999;
        }
        logData["uid"] = SceneBase.userID;
        logData["calc_color"] = colorCode;
        logData["cat_star"] = (int)(detectResult.catRateStarCount - 1);
        logData["version"] = "177";
        OnSuccess onSuccessCallback = () =>
        {
            Debug.Log("SendLogData:Success");
        };
        OnError onErrorCallback = (string errorCode, string errorMsg) =>
        {
            Debug.Log("SendLogData:Error_ErrorCode:" + errorCode + "_ErrorMsg:" + errorMsg);
        };

        AppTreasureData.SendLogData("history_cat_camera",
            logData,
            onSuccessCallback, onErrorCallback);
	}

	/// <summary>
	/// Swaps the shooting panel and banners for the result panel and re-enables hits.
	/// </summary>
	private void toSceneDetectResultCallback_Free()
	{
		sceneTakePhoto.gameObject.SetActive(false);
		sceneResult.gameObject.SetActive(true);
		if (cameraBannerManager != null)
		{
			cameraBannerManager.gameObject.SetActive(false);
		}
		
		Util.setHitEnable(true);
		
		// 解析不能の場合は、色の表示変更
		
		string color = detectResult.colorType;
		// An unreadable colour shows a fixed label instead of colorType.
		if (detectResult.colorImpossibleFlg) {
			color = "解析不能";
		}

		// Zeroing the stored cost also changes onDecideBirth, which reads the same field. A cost
		// of 30 becomes 0, and ten times 0 in multi mode is still 0, so FishNow < 0 is false and
		// toBirth runs without the shop prompt.
		detectResult.fishNeed = 0;
		int fishNeed = detectResult.fishNeed;

		sceneResult.setData(color, detectResult.catRateStarCount, fishNeed, FishNow);
		
		// Reopens the decision for this new result.
		decideFlg = false;
		// チュートリアル中で解析不能ならチュートリアルを飛ばし、魚の増え方を手動で合わせる
		if (detectResult.FinishCameraTutotial == 0 &&
		    detectResult.colorImpossibleFlg) {
			Tutorial.Instantiate (tutorialPrefab, TutorialState.CAMERA_COLOR_IMPOSSIBLE, () => {
			}, TutorialCtrlState.TUTORIAL_SHOT_NO_OTHER);	// チュートリアル時の進行先で変更
		}
		
		//ログデータ送信失敗処理を考慮するように変更
		Dictionary<string, object> logData = new Dictionary<string, object>();
		// The log sends the converted colour code, or a fixed code when the colour is unreadable,
		// and the star count less one, so 3 stars logs 2. Success and failure only reach the debug
		// log.
		int colorCode = CameraMain.changeCameraColor(detectResult.colorCodeForBirth);
		if (detectResult.colorImpossibleFlg)
		{
			colorCode = 999;
		}
		logData["uid"] = SceneBase.userID;
		logData["calc_color"] = colorCode;
		logData["cat_star"] = (int)(detectResult.catRateStarCount - 1);
		logData["version"] = "177";
		OnSuccess onSuccessCallback = () =>
		{
			Debug.Log("SendLogData:Success");
		};
		OnError onErrorCallback = (string errorCode, string errorMsg) =>
		{
			Debug.Log("SendLogData:Error_ErrorCode:" + errorCode + "_ErrorMsg:" + errorMsg);
		};
		
		AppTreasureData.SendLogData("history_cat_camera",
		                            logData,
		                            onSuccessCallback, onErrorCallback);
	}
	
	/// <summary>
	/// decideFlg stops a double tap from drawing twice. It is cleared by answering no in the dialog
	/// or by the next result panel.
	/// </summary>
	public void onDecideBirth() {
		if (! decideFlg) {
			decideFlg = true;
			
			int fishNeed = detectResult.fishNeed;
			if (cameraMultiMode) {
				fishNeed = detectResult.fishNeed * 10;
			}
			// Equal counts pass. For example, 5 fish against a cost of 8 in multi mode, which
			// becomes 80, opens the shop prompt.
			bool needShop = FishNow < fishNeed;
			if (needShop) {
				DialogPopup.popup(
						dialogPrefab,
						"おさかなが足りないにゃ！おみせで買うにゃ？",
						null,
						new VoidCallback(this.toShop), 
						() => decideFlg = false, DialogPopup.Type.IIE_HAI);
			} else {
				toBirth();
			}
		}
	}
	
	/// <summary>
	/// Reinitialises the home data before this screen is destroyed.
	/// </summary>
	public void toHome() {
		LoadDataBase<HomeData>.Instance.homeInit ();
		Destroy(this.gameObject);
	}

	public GameObject itemWindowPrefab;
	
	/// <summary>
	/// Reuses an InstantShop already on this object or adds one. The result panel is hidden while
	/// the shop is open. Both shop callbacks return through toSceneDetectResult, so the fish count
	/// is refreshed and the result panel reappears after shopping.
	/// </summary>
	public void toShop() {
		InstantShop instantShop = this.gameObject.GetComponent<InstantShop>() ?? this.gameObject.AddComponent<InstantShop>();
		itemWindowPrefab.GetComponent<ShopItemWindow> ().SetSpriteDepth (1000);
        sceneResult.gameObject.SetActive(false);
        instantShop.OpenShopWindow (itemWindowPrefab, toSceneDetectResult, toSceneDetectResult, 10);
	}

	/// <summary>
	/// Maps a birth colour to the camera colour numbers. Gray and blue share 1, black gives 2, mike
	/// 3, pink 4 and white 5. Any other value gives 0.
	/// </summary>
	public static int changeCameraColor(int color) {
		// cameraの色定義とbirthの色定義が違うのでここで変換
		
		int cameraColor = 0;
		// 解析不能の場合は0
		switch((CatColorConst)color) {
			case CatColorConst.CAT_COLOR_GRAY:
			case CatColorConst.CAT_COLOR_BLUE:
					cameraColor = 1;
					break;
			case CatColorConst.CAT_COLOR_BLACK:
					cameraColor = 2;
					break;
			case CatColorConst.CAT_COLOR_MIKE:
					cameraColor = 3;
					break;
			case CatColorConst.CAT_COLOR_PINK:
					cameraColor = 4;
					break;
			case CatColorConst.CAT_COLOR_WHITE:
					cameraColor = 5;
					break;
		}
		
		return cameraColor;
	}

	/// <summary>
	/// Builds the same colour, rank and unreadable flag that toBirth sends. The rank is stars less
	/// one, so 4 stars gives rank 3.
	/// </summary>
	public void toGachaList()
	{
		int colorCodeForBirth = detectResult.colorCodeForBirth;
		int rank = detectResult.catRateStarCount - 1;
		int changeCameraColorCode = CameraMain.changeCameraColor(colorCodeForBirth);

		// 解析不能フラグを1へ変更
		int colorImpossible = 0;
		if(detectResult.colorImpossibleFlg){
			colorImpossible = 1;
		}

		cameraGachaListController.Instantinate(
			cameraGachaListPrefab, 
			changeCameraColorCode, 
			rank , 
			colorImpossible,
			false,
			true);

	}

	//「うまれた！名前を決めよう」へ
	private void toBirth()
	{
		//抽選ロジックを呼んでその結果を引数として渡す
		// ガチャロジック要求パラメータ取得
		int colorCode = detectResult.colorCodeForBirth;
		int rank = detectResult.catRateStarCount - 1;
		int changeCameraColorCode = CameraMain.changeCameraColor(colorCode);

		// 解析不能フラグを1へ変更
		int colorImpossible = 0;
		if(detectResult.colorImpossibleFlg){
			colorImpossible = 1;
		}

		// The server receives both bool flags as 0 or 1.
		int cameraMultiFlg = 0;
		if(cameraMultiMode){
			cameraMultiFlg = 1;
		}

		// ガチャを1回カメラが引く
		NowLoading.setVisible (true , true);
		Hashtable param = new Hashtable();
		param.Add("cameraColor", changeCameraColorCode);
		param.Add("rank", rank);
		param.Add("uniqueID", SceneBase.UUID);
		param.Add("colorImpossible", colorImpossible);
		param.Add("cameraMultiMode", cameraMultiFlg);

		// On reply, the birth queue is cleared and this screen is reset to shooting before the
		// drawn cats are queued.
		SceneBase.dbAccesser.loadStart("doSelfCameraGasya", "CameraGacha", param, (DBResult res) => 
		{
			NowLoading.setVisible(false);

			Birth.clearParam();

			//抽選した猫情報から、生まれ変わる猫情報を取得
			DBResult resNest = res.getNestResult("result");
			List<object> catDataList = (List<object>)resNest["catData"];
			toSceneTakePhoto();

			// クローンして戻る
			int i = 0;
			// Each drawn cat gets a DropStatus and a callback that opens the name window for it.
			// add_hp and add_atk default to 0 when null; every other numeric field must parse.
			foreach (Dictionary<string, object> catData in catDataList) 
			{
				int catID = int.Parse (catData ["cat_id"].ToString ());
				int baseCatID = int.Parse (catData ["cat_chara_id"].ToString ());
				CatColorConst catColor = (CatColorConst)(int.Parse (catData ["cat_color"].ToString ()));
				RarityConst catRarity = (RarityConst)(int.Parse (catData ["cat_rarity"].ToString ()));
				string catName = catData ["cat_name"].ToString ();
				string catDescription = catData ["cat_comment"].ToString ();
				int addHPbyLvMax = catData ["add_hp"] != null ? int.Parse (catData ["add_hp"].ToString ()) : 0;
				int addAtkbyLvMax = catData ["add_atk"] != null ? int.Parse (catData ["add_atk"].ToString ()) : 0;
				int catLove = int.Parse (catData ["cat_love"].ToString ());
				int addLove = int.Parse (catData ["add_love"].ToString ());
				int evo_step = int.Parse (catData ["evo_step_num"].ToString ());
				int skillId = int.Parse(catData["feature_id1"].ToString());

				int userCatId = int.Parse (catData["user_cat_id"].ToString());
				string defaultCatName = catData ["cat_name"].ToString ();
				++i;
				// i counts from 1, so only the last cat's name window reinitialises camera data
				// when it closes. Each earlier window moves to the birth scene again to show the
				// next cat. With two cats, the first closes into the birth scene and the second
				// into cameraInit.
				if (i == catDataList.Count) {
					// 最後の画面遷移
					Birth.addParam(
							new DropStatus(catID, baseCatID,catColor,catRarity,catName,catDescription,addHPbyLvMax,addAtkbyLvMax,catLove, addLove, evo_step, true, skillId),
							() => {
									GameObject input = Instantiate(userCatNameInputWindowPrefab) as GameObject;
									UserCatNameInputWindow uci = input.GetComponent<UserCatNameInputWindow>();
									uci.OnEnd = () => {
										LoadDataBase<CameraData>.Instance.cameraInit();
									};
									uci.CatId = catID;
									uci.UserCatId = userCatId;
									uci.DefaultCatName = defaultCatName;
							}
					);

				} else {
					// 次ページがあるか
					Birth.addParam(
							new DropStatus(catID, baseCatID,catColor,catRarity,catName,catDescription,addHPbyLvMax,addAtkbyLvMax,catLove, addLove, evo_step, true, skillId),
							() => {
									GameObject input = Instantiate(userCatNameInputWindowPrefab) as GameObject;
									UserCatNameInputWindow uci = input.GetComponent<UserCatNameInputWindow>();
									uci.OnEnd = () => {
											SceneBase.moveScene ("birth");
									};
									uci.CatId = catID;
									uci.UserCatId = userCatId;
									uci.DefaultCatName = defaultCatName;
							}
					);
				}
			}	
			// The birth scene is entered even when the list is empty, and this screen is destroyed
			// once the cats are handed over.
			SceneBase.moveScene ("birth");
			Destroy(this.gameObject);
		}, true);
	}
	
	// マルチトレジャーモード管理
	public void changeTimesMultiMode()
	{
	}

	public void changeTimesNormalMode()
	{
	}

	private void updateMultiModeUI()
	{
	}
}
