/*
 * Turns a lottery reply into the hatching sequence. toBirth hides the loading overlay and clears
 * Birth's queue. It then queues one DropStatus per cat in result.catData, each with a callback
 * that opens the naming window, moves to the birth scene and destroys this object. Start marks the
 * camera tutorial as seen in PlayerPrefs before it shows the tutorial, so the tutorial appears
 * only once. toShop passes shop requests on to CameraGachaMain.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraGachaController : SingletonSceneLocalObject<CameraGachaController> {

	public GameObject				userCatNameInputWindowPrefab;

	public CameraGachaMain 				m_CameraGachaMain;

	public GameObject				tutorialPrefab;

	void Awake() {
		InstanceCheckOnAwake();
	}
	
	void Start () {

		// The flag is saved before the tutorial is built, so quitting partway through does not
		// show it again.
		if(Tutorial.getEnable(TutorialState.CAMERA_GACHA))
		{
			PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.CAMERA_GACHA), 1);
			PlayerPrefs.Save();
			Tutorial.Instantiate(tutorialPrefab,TutorialState.CAMERA_GACHA
			                     , () => 
			                     {
			}, TutorialCtrlState.TUTORIAL_SHOT);
		}
	
	}
	
	void Update () {

	}
	
	/// <summary>
	/// Expects result.catData to be a list of dictionaries. A missing numeric key throws in
	/// int.Parse, except add_hp and add_atk, which fall back to 0 when null.
	/// </summary>
	public	void	toBirth(DBResult res){

		NowLoading.setVisible(false, false);
		
		Birth.clearParam();

		DBResult dbResult = res.getNestResult("result");

		List<object> catArray		= dbResult["catData"]  as List<object>;

		int i = 0;
		foreach(Dictionary<string, object> catData in catArray) {
			int catID				= int.Parse(catData["cat_id"].ToString());			
			int charaCatID			= int.Parse(catData["cat_chara_id"].ToString());			
			CatColorConst catColor	= (CatColorConst)(int.Parse(catData["cat_color"].ToString()));
			RarityConst rarity		= (RarityConst)(int.Parse(catData["cat_rarity"].ToString()));
			string catName			= catData["cat_name"].ToString();
			string catComment		= catData["cat_comment"].ToString();
			int addHp				= (catData["add_hp"] != null) ? int.Parse(catData["add_hp"].ToString()) : 0;
			int addAtk				= (catData["add_atk"] != null) ? int.Parse(catData["add_atk"].ToString()) : 0;
			int catLove				= int.Parse(catData["cat_love"].ToString());
			int addLove 			= int.Parse(catData["add_love"].ToString());
			int catEvoStep			= int.Parse(catData["evo_step_num"].ToString());
			int catFeatureId		= int.Parse(catData["feature_id1"].ToString());
			int userCatId           = int.Parse(catData["user_cat_id"].ToString());
			// Read from the same cat_name key as catName, and offered as the default in the naming
			// window.
			string defaultCatName    = catData["cat_name"].ToString();
			
			i++;
			// i is counted before this check, so only the final cat takes this branch. With 11
			// cats, the first ten naming windows end by reloading the birth scene for the next
			// cat, and the eleventh ends with cameraGachaInit to return to the lottery screen.
			if(i == catArray.Count) {
				Birth.addParam( new DropStatus(catID,charaCatID,catColor,rarity,catName,catComment
			                               ,addHp,addAtk,catLove,addLove,catEvoStep, true, catFeatureId), () => {
					GameObject newObj = Instantiate(userCatNameInputWindowPrefab) as GameObject;
					UserCatNameInputWindow uI = newObj.GetComponent<UserCatNameInputWindow>();
					uI.OnEnd = () => {
						LoadDataBase<CameraGachaData>.Instance.cameraGachaInit();
					};
					uI.CatId = catID;
					uI.UserCatId = userCatId;
					uI.DefaultCatName = defaultCatName;
				});
			} else {
				Birth.addParam( new DropStatus(catID,charaCatID,catColor,rarity,catName,catComment
			                               ,addHp,addAtk,catLove,addLove,catEvoStep, true, catFeatureId), () => {
					GameObject newObj = Instantiate(userCatNameInputWindowPrefab) as GameObject;
					UserCatNameInputWindow uI = newObj.GetComponent<UserCatNameInputWindow>();
					uI.OnEnd = () => {
						SceneBase.moveScene("birth");
					};
					uI.CatId = catID;
					uI.UserCatId = userCatId;
					uI.DefaultCatName = defaultCatName;
				});
			}
		}
		
		// The scene change comes after every cat is queued, so Birth sees the whole list.
		SceneBase.moveScene("birth");

		Destroy(this.gameObject); 
	}
	
	public void toShop(VoidCallback canselFunc){
		m_CameraGachaMain.toShop(canselFunc);
	}
}
