/*
 * Runs the terms and player-name screens, switching windows through manager.setUnique on targets 0
 * (terms), 1 (name entry), 2 (confirm) and 3 (rename). init opens the terms window, or the rename
 * window directly when changeNameVer is set; agreeing opens name entry, whose text is checked by a
 * validate server call before the confirm window shows it. Confirming sends changePlayerName or
 * userCreate depending on changeNameVer, then calls homeInit after a dialog or calls
 * openingBattleInit. The isDialog flag, raised when several dialogs open and cleared by their OK
 * callbacks, keeps repeated presses from sending again.
 */
using UnityEngine;
using System.Collections;
using System;

public class StartMain : MonoBehaviour
{
    public bool dbg_flag;

    public bool changeNameVer;              
        
    public GameObject confirmPopupPrefab;   

    private bool isDialog;                  

    public ActiveManager manager;

    public UniWebViewerWindow uniWebViewerWindow;

    public UIInput input;

    public UIInput inputForRename;

    public GameObject windowUsernameButtonExit;

    public string      defaultName  = string.Empty;

    private bool isRename;

    public UILabel labelInputedName;


    /// <summary>
    /// Only when dbg_flag is set does the object start itself, using the inspector value of
    /// changeNameVer; otherwise nothing happens until init is called, as popup does.
    /// </summary>
    void Start()
    {
        if(this.dbg_flag){
            init(this.changeNameVer);
        }
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    void exit()
    {
        // Destroys the whole popup object, which ends every window of this flow at once.
        Destroy(this.gameObject);
    }

    
    /// <summary>
    /// 初期化処理
    /// </summary>
    /// <param name="changeNameVer"> 名前変更か？ </param>
    public void init(bool changeNameVer,string defaultName = "")
    {
        // Stored so later transitions read them: toWindowUsername prefills from defaultName, and
        // onWindowConfirmNO and onWindowConfirmYES branch on changeNameVer.
        this.changeNameVer = changeNameVer;
        this.defaultName   = defaultName;

        if(changeNameVer){
            toWindowUsername(true);
        }else{
            toWindowAgreement();
        }
    }

    /// <summary>
    /// ポップアップ表示処理
    /// </summary>
    /// <param name="prefab">   プレハブ </param>
    /// <param name="changeNameVer"> 名前変更か？ </param>
    static public void popup(StartMain prefab ,bool changeNameVer,string defaultName = "")
    {
        // An active object named Panel must exist, or Find returns null and the parenting line
        // throws; localScale is reset afterwards because assigning transform.parent keeps the
        // world scale and so can change the local one.
        GameObject obj = Instantiate(prefab.gameObject) as GameObject;
        obj.transform.parent = GameObject.Find("Panel").transform;
        obj.transform.localScale = Vector3.one;

        obj.GetComponent<StartMain>().init(changeNameVer,defaultName);
    }

    /// <summary>
    /// 利用規約ウィンドウへ遷移する処理
    /// </summary>
    void toWindowAgreement()
    {
        // Index 0 of manager.targets is the terms window; the other transitions rely on the same
        // fixed index order.
        manager.setUnique(manager.targets[0],true);
    }

    /// <summary>
    /// [利用規約] / 終了 押下時の処理
    /// </summary>
    public void onWindowAgreementClose()
    {
        exit();
    }

    // <summary>
    /// [利用規約] / WEBページ 押下時の処理
    /// </summary>
    public void onWindowAgreementConfirm()
    {
        UniWebViewerWindow viewer = Instantiate(this.uniWebViewerWindow) as UniWebViewerWindow;
        viewer.transform.parent = this.transform;
        viewer.Load("https://member.example/?page_id=662",1.0f,1.0f);
    }

    /// <summary>
    /// [利用規約] / 利用しない 押下時の処理
    /// </summary>
    public void onWindowAgreementDisagree()
    {
        // isDialog is raised here and never cleared, because the dialog's OK runs exit and
        // destroys the object; until then further presses open no second dialog.
        if(isDialog == false)
        {
            isDialog = true;

            DialogPopup.popup(
                confirmPopupPrefab,
                "プレイするには利用規約に同意していただく必要がございます。",
                null,
                new VoidCallback(exit),
                null,
                DialogPopup.Type.OK
            );
        }
    }

    /// <summary>
    /// [利用規約] / 利用規約に同意する 押下時の処理
    /// </summary>
    public void onWindowAgreementAgree()
    {
        toWindowUsername(false);
    }
    
    /// <summary>
    /// 名前入力ウィンドウへ遷移する処理
    /// </summary>
    void toWindowUsername(bool isRename = false)
    {
        // Records which input field is in use, since onWindowUsernameUsernameInput and
        // toWindowConfirm read the name from inputForRename or input according to this flag.
        this.isRename = isRename; // 名前かを設定

        // The exit button on the name window is shown only in name-change mode.
        this.windowUsernameButtonExit.gameObject.SetActive(this.changeNameVer);

        if(this.isRename)
        {
            manager.setUnique(manager.targets[3],true);

            inputForRename.defaultText = this.defaultName;
            inputForRename.value = this.defaultName;
        }
        else
        {
            manager.setUnique(manager.targets[1],true);

            input.defaultText = this.defaultName;
            input.value = this.defaultName;
        }


    }
    
    /// <summary>
    /// [名前入力] / 終了 押下時の処理
    /// </summary>
    public void onWindowUsernameClose()
    {
        exit();
    }

    /// <summary>
    /// [名前入力] / 通信開始処理
    /// </summary>
    public void onWindowUsernameUsernameInput()
    {
		// Ignored while an error dialog is open; the name is read from the label of whichever
		// input field the current window uses.
		if(isDialog==false)      
		{
            string inputName = string.Empty; // 入力文字

            // どちらの窓かで取得方法を判別し格納
            if(this.isRename){
                inputName = inputForRename.label.text;
            }else{
                inputName = input.label.text;
            }

            NowLoading.setVisible(true);

            Hashtable param = new Hashtable();
            param.Add("uniqueID",SceneBase.UUID);
            param.Add("name",inputName);

            // Asks the server to validate the name; on success the confirm window opens, on
            // failure the server's detail text is shown and isDialog stays raised until that
            // dialog's OK clears it.
            SceneBase.dbAccesser.loadStart("validate","Index",param,
                (res)=>{
                    NowLoading.setVisible(false);

                    DBResult result = res.getNestResult("result");

                    // A missing success key counts as false, so a reply without it is handled as a
                    // rejected name.
                    bool   success = result.getValue<bool>("success",false);
                    string detail  = result.getValue<string>("detail",null);

                    if(success){
                        toWindowConfirm();
                    }else{
                        isDialog = true;

                        VoidCallback callback = ()=>{
                            isDialog = false;
                        };

                        DialogPopup.popup(
                            confirmPopupPrefab,
                            detail,
                            null,
                            callback,
                            null,
                            DialogPopup.Type.OK
                        );
                    }
                }
            );
		}
    }

    /// <summary>
    ///  確認用ウィンドウへ遷移を行う処理
    /// </summary>
    void toWindowConfirm()
    {
        // Copies the chosen name into labelInputedName, which onWindowConfirmYES then sends, so
        // this label is what reaches the server.
        manager.setUnique(manager.targets[2],true);

        if(this.isRename)
        {
            labelInputedName.text = inputForRename.label.text;
        }else{
            labelInputedName.text = input.label.text;
        }

    }

    /// <summary>
    /// 名前入力ウィンドウへ遷移する処理
    /// </summary>
    public void onWindowConfirmNO()
    {
        // Going back reopens the rename window in name-change mode and the name entry window
        // otherwise, the same choice init makes.
        toWindowUsername(this.changeNameVer);
    }

    /// <summary>
    /// 名前を登録して通信を開始する処理
    /// </summary>
    public void onWindowConfirmYES()
    {
        if(!isDialog){
            string inputName = labelInputedName.text;

            Hashtable param = new Hashtable();
            param.Add("uniqueID",SceneBase.UUID);
            param.Add("name",inputName);
            param.Add("os_type",Util.getOS());      // OSを追加
			

            if(changeNameVer){
                NowLoading.setVisible(true);

                SceneBase.dbAccesser.loadStart("changePlayerName","Index",param,
                    (res)=>{
                        NowLoading.setVisible(false);

                        DBResult result = res.getNestResult("result");
                        bool   success = result.getValue<bool>("success",false);
                        string detail  = result.getValue<string>("detail",null);

                        // Raised on both outcomes; on success it stays raised, so YES presses are
                        // ignored until the dialog's OK runs homeInit.
                        isDialog = true;
                        if(success){
                            VoidCallback callback = LoadDataBase<HomeData>.Instance.homeInit;

                            DialogPopup.popup(
                                confirmPopupPrefab,
                                "名前を変更したにゃ！",
                                null,
                                callback,
                                null,
                                DialogPopup.Type.OK
                            );
                        }else{
                            VoidCallback callback = ()=>{
                                isDialog = false;
                            };

                            DialogPopup.popup(
                                confirmPopupPrefab,
                                detail,
                                null,
                                callback,
                                null,
                                DialogPopup.Type.OK
                            );
                        }
                    }
                );
			}else{
                NowLoading.setVisible(true,true);

                SceneBase.dbAccesser.loadStart("userCreate","Index",param,
                    (res)=>{
                        NowLoading.setVisible(false);

                        DBResult result = res.getNestResult("result");
                        bool   success  = result.getValue<bool>("success",false);
                        string detail   = result.getValue<string>("detail",null);
                        // A created user goes straight to toAdv; a failure shows the server
                        // detail, and its OK callback clears isDialog.
                        if(success){
                            toAdv();
                        }else{
                            VoidCallback callback = ()=>{
                                isDialog = false;
                            };

                            DialogPopup.popup(
                                confirmPopupPrefab,
                                detail,
                                null,
                                callback,
                                null,
                                DialogPopup.Type.OK
                            );
                        }
                    },
                    false

                );
		    }
		}
    }

    /// <summary>
    /// 導入バトルへ遷移する処理
    /// </summary>
    void toAdv()
    {
        // Hands control to LoadDataBase<BattleData> to start the opening battle.
        LoadDataBase<BattleData>.Instance.openingBattleInit();
    }
}
