/*
 * Builds and runs the lottery screen. Awake makes one panel per schedule entry, choosing the
 * prefab by camera type and hiding every paid type until the camera tutorial state is set. Start
 * adds the banners and the quick shop, then lays the panels out. cameraMove keeps the static
 * cameraIndex in range and slides the panels so that the chosen one sits at x = 0. The buy buttons
 * read cameraIndex to pick a lot id. toShop and closeShop hide and restore the panels around the
 * quick shop, and keep the caller's cancel callback so the calling button can be freed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CameraGachaMain : SceneBase {

	public	GameObject				cameraGachaPrefab;

	public	GameObject				cameraGachaInstantShopPrefab;

	public  GameObject				cameraNGachaPrefab;
	
	public  GameObject				cameraRGachaPrefab;

	public  GameObject				cameraSRGachaPrefab;

	public	GameObject				cameraPageSendPrefab;

	/// <summary>
	/// Horizontal world distance between neighbouring lottery panels.
	/// </summary>
	private const float CAMERA_SPACE_LENGTH = 10f;


	private List<GameObject> cameraObjList = new List<GameObject>();
	
	/// <summary>
	/// Static, so it carries over between loads of this scene. Start's cameraMove(0) pulls any
	/// stale value back into range.
	/// </summary>
	public static int cameraIndex = 0;

	public	GameObject				bannerPrefab;

	public	GameObject				bannerManagerPrefab;

	private	UrlBannerManager		bannerManager;

	//カメラ上背景上にあるボタンラベルなどのオブジェクト
	private GameObject				_labelGameObject;
	
	private GameObject				_bannerGameObject;

	private GameObject				_shopGameObject;

	private VoidCallback			 _canselShopCallBack = null;
	
	#region MONOBEHAIVIOUR METHODS

	protected override void Awake() {
		base.Awake();

		GameObject cameraGachaObj = Instantiate(cameraGachaPrefab) as GameObject;

		GameObject obj = Instantiate( cameraPageSendPrefab ) as GameObject;
		obj.transform.parent = GameObject.Find("Panel").transform;
		obj.transform.localScale = new Vector3 (1.6f,1.6f,1f);

		// i counts every schedule entry, including the ones skipped below, so the first positions
		// can have gaps. cameraMove in Start places every panel again anyway.
		int i = 0;
		foreach(KeyValuePair<int , DB_GACHA_SUCHEDULE_DATA> data in LoadDataBase<CameraGachaData>.Instance.sucheduleDataList) {
			Debug.Log("++++++++++++++++++++++++++++++++++++++++++++++++++++++++++camera_type:" + data.Value.camera_type);
			// FREE uses the N prefab. NORMAL uses the rare prefab. SR_ONLY uses the SR prefab. Any
			// other type picks SR or rare by use_sr_ticket.
			switch(data.Value.camera_type) {
                case (int)DB_GACHA_SUCHEDULE_DATA.CAMERA_TYPE.FREE:
                    GameObject gachaN = CameraGacha.Instantiate( cameraNGachaPrefab, Vector3.right * i * -CAMERA_SPACE_LENGTH );
                    gachaN.GetComponent<CameraGacha>().init(data.Value.pickup_cat_id, data.Value.camera_name, data.Value.end_time, data.Value.camera_detail);
                    cameraObjList.Add(gachaN);
                    break;
                case (int)DB_GACHA_SUCHEDULE_DATA.CAMERA_TYPE.NORMAL:
                    // Before the tutorial state is set, only free lotteries go into cameraObjList.
                    if(!Tutorial.getState(TutorialState.CAMERA_GACHA))
                        break;
                    GameObject gachaR  = CameraRareGacha.Instantiate( cameraRGachaPrefab, Vector3.right * i * -CAMERA_SPACE_LENGTH);
                    gachaR.GetComponent<CameraRareGacha>().init(data.Value.pickup_cat_id, data.Value.camera_name, data.Value.end_time, data.Value.camera_detail);
                    cameraObjList.Add(gachaR);
                    break;
                case (int)DB_GACHA_SUCHEDULE_DATA.CAMERA_TYPE.SR_ONLY:
                    if(!Tutorial.getState(TutorialState.CAMERA_GACHA))
                        break;
                    GameObject gachaSR = CameraSuperRareGacha.Instantiate( cameraSRGachaPrefab, Vector3.right * i * -CAMERA_SPACE_LENGTH);
                    gachaSR.GetComponent<CameraSuperRareGacha>().init(data.Value.pickup_cat_id, data.Value.camera_name, data.Value.end_time, data.Value.camera_detail);
                    cameraObjList.Add(gachaSR);
                    break;
                default:
                    if(!Tutorial.getState(TutorialState.CAMERA_GACHA)) 
                        break;
                    // A value of 1 counts as a ticket lottery, and any other value shows the fish
                    // prefab.
                    if(data.Value.use_sr_ticket == 1){
                        GameObject gachaSR1 = CameraSuperRareGacha.Instantiate( cameraSRGachaPrefab, Vector3.right * i * -CAMERA_SPACE_LENGTH);
                        gachaSR1.GetComponent<CameraSuperRareGacha>().init(data.Value.pickup_cat_id, data.Value.camera_name, data.Value.end_time, data.Value.camera_detail);
                        cameraObjList.Add(gachaSR1);
                    }
                    else{
                        GameObject gachaR1 = CameraRareGacha.Instantiate( cameraRGachaPrefab, Vector3.right * i * -CAMERA_SPACE_LENGTH);
                        gachaR1.GetComponent<CameraRareGacha>().init(data.Value.pickup_cat_id, data.Value.camera_name, data.Value.end_time, data.Value.camera_detail);
                        cameraObjList.Add(gachaR1);
                    }
                    break;
			}
			i++;
		}
	}


	void Start () {
		setupBanner ();
		_shopGameObject = Instantiate (cameraGachaInstantShopPrefab) as GameObject;
		_shopGameObject.transform.parent = GameObject.Find ("Panel").transform;
		_shopGameObject.transform.localScale = new Vector3 (1f, 1f);
		// Lays out the panels with the current index, which may be restored from an earlier visit.
		cameraMove(0);
	}
	
	void Update () {
	}
	public void right(){
		int nextBackgroundIndex = 1;
		cameraMove(nextBackgroundIndex);
	}
	
	public void left(){
		int nextBackgroundIndex = -1;
		cameraMove(nextBackgroundIndex);
	}

	/// <summary>
	/// Wraps instead of clamping. With 3 panels, moving +1 from index 2 gives 3, which becomes 0,
	/// and moving -1 from 0 gives 2.
	/// </summary>
	public void cameraMove(int addNum){
		Vector3 newPos = Vector3.zero;

		cameraIndex += addNum;

		if(cameraIndex >= cameraObjList.Count)cameraIndex = 0;
		else if(cameraIndex < 0)cameraIndex = cameraObjList.Count - 1;

		// The count factors cancel, so the offset is -cameraIndex × 10. With index 2, panel i
		// lands at 10i − 20, which puts panel 2 at x = 0.
		newPos = -cameraIndex * cameraObjList.Count * Vector3.right * (CAMERA_SPACE_LENGTH / cameraObjList.Count);
		
		for(int i = 0; i < cameraObjList.Count; i++) {
			cameraObjList[i].transform.position = Vector3.right * i * CAMERA_SPACE_LENGTH + newPos;
		}
	}

	public void setGachaActive(bool active){
		for(int i = 0; i < cameraObjList.Count; i++) {
			cameraObjList[i].SetActive(active);
		}
	}

	private void setupBanner(){
		
		// Banners are built only when the data list exists, under a manager placed at a fixed
		// Panel position.
		if(LoadDataBase<CameraGachaData>.Instance.bannerDataList != null){
			
			GameObject bannerManagerObj = Instantiate( bannerManagerPrefab ) as GameObject;
			
			bannerManagerObj.transform.parent = GameObject.Find("Panel").transform;
			
			bannerManagerObj.transform.localPosition = new Vector3 (-625f,590f,0);
			
			bannerManagerObj.transform.localScale = bannerManagerPrefab.transform.localScale;
			
			bannerManager = bannerManagerObj.GetComponent<UrlBannerManager>();
			
			foreach(BannerData data in LoadDataBase<CameraGachaData>.Instance.bannerDataList){ 
				GameObject urlBannerObj = Instantiate( bannerPrefab ) as GameObject;
				
				urlBannerObj.transform.parent = bannerManagerObj.transform;
				
				urlBannerObj.transform.localPosition = bannerPrefab.transform.localPosition;
				
				urlBannerObj.transform.localScale = bannerPrefab.transform.localScale;
				
				UrlBanner script = urlBannerObj.GetComponent<UrlBanner>();
				script.SetParam(data);
				
				bannerManager.AddBanner(script);
			}
			
			_bannerGameObject = bannerManagerObj;
		}
	}

	/// <summary>
	/// Lotteries are hidden while the shop is up. Cancel runs closeShop, and a purchase reloads the
	/// camera data instead of calling canselFunc.
	/// </summary>
	public void toShop(VoidCallback canselFunc){
		setGachaActive (false);
		_canselShopCallBack = canselFunc;
		CameraGachaOpenShop cameraGachaOpenShopScript = _shopGameObject.GetComponent< CameraGachaOpenShop > ();
		cameraGachaOpenShopScript.openShop(() => {
			closeShop();
		},() =>
		{			
			reloadCameraGacha();
		});
	}

	/// <summary>
	/// Shows the panels again and calls the stored callback, which the fish buttons use to lift
	/// their mask and free themselves.
	/// </summary>
	public void closeShop(){
		setGachaActive (true);
		if (_canselShopCallBack != null) {
			_canselShopCallBack.Invoke();
		}
	}

	/// <summary>
	/// Reinitialises the camera lottery data through CameraGachaData, for example after a purchase
	/// changes the fish count.
	/// </summary>
	public void reloadCameraGacha(){
		LoadDataBase<CameraGachaData>.Instance.cameraGachaInit();
	}

	#endregion
}
