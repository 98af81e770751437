/*
 * Shows the fish cost of a single or multi accessory gacha draw and runs the draw. The static
 * Instantiate sets the mode and close callback right after creation, so Start can read the mode
 * when it fills the labels. play checks accessory capacity and fish count. It sends the draw
 * request only when both checks pass. gotoResult queues every returned accessory for the result
 * scene and then switches to that scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class AccessoryGachaFishWindow:MonoBehaviour{
  public UILabel needNum;
  public UILabel beforeNum;
  public UILabel afterNum;

  public GameObject dialogPrefab;
  public ButtonAccessoryGachaFishWinOK buttonOK;
  /// <summary>
  /// Chooses between multiNeedFishNum and oneNeedFishNum, both in Start and in play.
  /// </summary>
  private bool _isMulti;
  private System.Action _closeFunc;

  public void setIsMulti(bool isMulti,System.Action closeFunc){
    _isMulti = isMulti;
    _closeFunc = closeFunc;
  }

  /// <summary>
  /// Sets the mode on the new component in the same call that creates it, so the value is in place
  /// before Unity runs Start.
  /// </summary>
  public static GameObject Instantiate(GameObject prefab, Vector3 pos, System.Action closeFunc, bool isMulti=false){
    GameObject obj=Instantiate(prefab, pos, Quaternion.identity) as GameObject;
    AccessoryGachaFishWindow aggfw = obj.transform.gameObject.GetComponent<AccessoryGachaFishWindow>();
    aggfw.setIsMulti(isMulti, closeFunc);
    return obj;
  }

  // Awake
  private void Awake(){
    // Reparents under the object named "Panel"; the two-argument Vector3 leaves z scale at 0.
    base.transform.parent = GameObject.Find("Panel").transform;
    base.transform.localScale = new Vector3(1, 1);
  }

  // Use this for initialization
  private void Start(){
    int useFishNum = 0;
    if(_isMulti == true){
      useFishNum = LoadDataBase<AccessoryGachaData>.Instance.multiNeedFishNum;
    }else{
      useFishNum = LoadDataBase<AccessoryGachaData>.Instance.oneNeedFishNum;
    }
    needNum.text = useFishNum.ToString();
    beforeNum.text = LoadDataBase<AccessoryGachaData>.Instance.haveFishNum.ToString();
    // This is not clamped, so it shows a negative number when fish are short, e.g. 3 owned minus 5
    // needed shows -2.
    afterNum.text = (LoadDataBase<AccessoryGachaData>.Instance.haveFishNum-useFishNum).ToString();
  }

  // Update
  private void Update(){
  }

  public void close(){
    _closeFunc();
    Destroy(this.gameObject);
  }
  public void play(){
    bool haveError = false;
    // The two checks are independent, so a full accessory list and too few fish can open two
    // dialogs in one call.
    if(LoadDataBase<AccessoryGachaData>.Instance.accessoryNumMax <= LoadDataBase<AccessoryGachaData>.Instance.haveAccessoryNum){
      haveError = true;
      DialogPopup.popup(dialogPrefab,"所持数を増やすにゃ？","アクセサリーがいっぱいにゃ！",()=>{
        // Answering yes opens the shop in Exchange mode; answering no re-enables the OK button.
        LoadDataBase<ShopData>.Instance.shopInit(ShopMain.Mode.Exchange, null);
      },()=>{
        this.buttonOK.buttonReset();
      },DialogPopup.Type.IIE_HAI);
    }
    int useFishNum = 0;
    if(_isMulti == true){
      useFishNum = LoadDataBase<AccessoryGachaData>.Instance.multiNeedFishNum;
    }else{
      useFishNum = LoadDataBase<AccessoryGachaData>.Instance.oneNeedFishNum;
    }
    if(LoadDataBase<AccessoryGachaData>.Instance.haveFishNum < useFishNum){
      haveError = true;
      DialogPopup.popup(dialogPrefab,"おみせで購入するかにゃ？","おさかなが足りないにゃ！",()=>{
        LoadDataBase<ShopData>.Instance.shopInit(ShopMain.Mode.Shop, null);
      },()=>{
        this.buttonOK.buttonReset();
      },DialogPopup.Type.IIE_HAI);
    }
    
    
    // The server request is sent only if neither dialog was shown.
    if(haveError == false){
      NowLoading.setVisible(true, true);
      NowLoading.fadeIn();
      Hashtable post;
      if(_isMulti == true){
        post= new Hashtable(){
            {"uniqueID", SceneBase.UUID},
            {"isMulti", 1},
        };
      }else{
        post = new Hashtable(){
            {"uniqueID", SceneBase.UUID},
            {"isMulti", 0},
        };
      }
      SceneBase.dbAccesser.loadStart("playGachaRare", "AccessoryGacha", post,
        new DBAccessor.OnComplete(gotoResult), true, false);
    }
  }
  /// <summary>
  /// Reads the list under result.accessoryData, hides the loading screen and registers each entry
  /// with AccessoryGachaResult.
  /// </summary>
  public void gotoResult(DBResult res){
    DBResult accessoryList = res.getNestResult("result");
    List<object> accessoryData = (List<object>)accessoryList["accessoryData"];
    NowLoading.setVisible(false, false);
    int progressID=0;
    foreach(Dictionary<string, object> data in accessoryData){
      int id=int.Parse(data["accessory_id"].ToString());
      int rarity = int.Parse(data["accessory_rarity"].ToString());
      string name = data["accessory_name"].ToString();

      progressID++;
      // Only the last entry's callback reinitialises the gacha data; every earlier one reloads the
      // result scene. With 3 entries, entries 1 and 2 call moveScene and entry 3 calls
      // accessoryGachaInit.
      if(progressID == accessoryData.Count){
        AccessoryGachaResult.addParam(id , name , (AccessoryRarityConst)rarity ,()=>{
          LoadDataBase<AccessoryGachaData>.Instance.accessoryGachaInit();
        });
      }else{
        AccessoryGachaResult.addParam(id , name , (AccessoryRarityConst)rarity ,()=>{
          SceneBase.moveScene("AccessoryGachaResult");
        });
      }
    }
    SceneBase.moveScene("AccessoryGachaResult");
  }
}
