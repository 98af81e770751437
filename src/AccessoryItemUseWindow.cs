/*
 * A window that spends gold bells to unlock an accessory slot for the current cat. The static
 * Instantiate fills the cost, balance and callbacks before calling initWindow, which writes the
 * labels and wires the buttons. Confirming either offers a missions dialog when bells are short or
 * posts the unlock request. The server result is passed to the caller's execute callback.
 */
using System.Collections;
using UnityEngine;

public class AccessoryItemUseWindow:MonoBehaviour{
  public UILabel labelNeedBell;
  public UILabel labelBeforeBell;
  public UILabel labelAfterBell;
  public GameObject dialog;
  public DeckEditButton closeButton;
  public DeckEditButton okButton;
  private VoidCallback closeCallback;
  public delegate void DBResultCallack(DBResult res);
  private DBResultCallack executeCallback;
  private int _userCatId;
  /// <summary>
  /// The value 100 is only a default; Instantiate overwrites it with getUnlockGoldBell().
  /// </summary>
  private int needBellGold = 100;
  private int userBellGoldNum;
  /// <summary>
  /// Blocks a second unlock request after the first OK press. It is never cleared, because the
  /// window is destroyed when the reply arrives.
  /// </summary>
  private bool pushedOK = false;

  // Windowの作成
  public static GameObject Instantiate(GameObject prefab , VoidCallback close_, DBResultCallack exe_)
  {
    GameObject obj=Instantiate(prefab) as GameObject;
    if(obj != null)
    {
      AccessoryItemUseWindow _aiu_w = obj.transform.gameObject.GetComponent<AccessoryItemUseWindow>();
      if(_aiu_w != null)
      {
        _aiu_w.pushedOK = false;
        _aiu_w._userCatId = LoadDataBase<AccessoryData>.Instance.userCatId;
        _aiu_w.closeCallback = close_;
        _aiu_w.executeCallback = exe_;
        _aiu_w.needBellGold = LoadDataBase<AccessoryData>.Instance.getUnlockGoldBell();
        // Falls back to 0 if the user data has no "bell_gold" value.
        _aiu_w.userBellGoldNum = LoadDataBase<UserData>.Instance.userData.getValue<int>("bell_gold", 0);
        _aiu_w.initWindow();
      }
    }
    return obj;
  }

  // Awake
  private void Awake(){
  }

  // Use this for initialization
  private void Start(){
    Vector3 lpos=base.transform.localScale;
    // Local position and scale are saved before reparenting and restored afterwards, because
    // changing parent rewrites them to keep the world transform.
    Vector3 ppos=(base.transform.localPosition);
    GameObject target=GameObject.Find("Panel").gameObject;
    base.transform.parent=target.transform;
    base.transform.localPosition = ppos;
    base.transform.localScale = lpos;
  }

  public void initWindow(){
    Debug.Log("------------ initWindow() ");

    labelNeedBell.text=needBellGold.ToString();
    labelBeforeBell.text=userBellGoldNum.ToString();
    // This is not clamped, so it can show a negative balance.
    labelAfterBell.text=(userBellGoldNum-needBellGold).ToString();

    closeButton.CB_ACTION=new DeckEditButton.callbackFunc(this.close);
    closeButton.SE_NAME=SEConst.SE_BUTTON_CANCEL;

    okButton.CB_ACTION=new DeckEditButton.callbackFunc(this.selectOk);
  }

  public void close(GameObject obj){
    // Destroy takes effect at the end of the frame, so the close callback below still runs.
    Destroy(this.gameObject);
    if(closeCallback != null)
      closeCallback();
  }

  public void selectOk(GameObject obj){
    Debug.Log("------------ selectOk() ");
    if(pushedOK==false){
      if(needBellGold > userBellGoldNum){
        DialogPopup.popup(dialog, "金の鈴が足りないにゃ！\nおしごとで集めるにゃ？", "アクセサリー",()=>{
          // The yes path destroys the window without calling closeCallback; the no path goes
          // through close, which does call it.
          Destroy(this.gameObject);
          LoadDataBase<MissionData>.Instance.missionInit();
        },()=>{
          close(this.gameObject);  
        },DialogPopup.Type.IIE_HAI);
      }else{
        pushedOK = true;
        postAccessorySlotUnlock();
      }
    }
  }

  public void postAccessorySlotUnlock(){
    print("postAccessorySlotUnlock() : ");

    NowLoading.setVisible(true, false);

    Hashtable post_data = new Hashtable();
    post_data.Add("uniqueID", SceneBase.UUID);
    // The cat ID is read again from AccessoryData rather than from the copy stored in _userCatId.
    post_data.Add("userCatID", LoadDataBase<AccessoryData>.Instance.userCatId);
    
    SceneBase.dbAccesser.loadStart("exeAccessorySlotUnlock", "Accessory",
      post_data, new DBAccessor.OnComplete(this.postAccessorySlotUnlock_CallBack), false,false);
  }
  public void postAccessorySlotUnlock_CallBack(DBResult res){
    Debug.Log("----------- postAccessorySlotUnlock_CallBack() ");
    // The window is removed before the caller receives the result, and the loading screen is
    // hidden afterwards.
    Destroy(this.gameObject);
    if(executeCallback != null)
      executeCallback(res);
      
    NowLoading.setVisible(false, false);
  }
}
