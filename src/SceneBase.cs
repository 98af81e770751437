/*
 * Shared base for scene controllers. On the first Awake in the process, it sets the frame rate,
 * creates a persistent asset-bundle loader, loads the "load" scene additively, starts the purchase
 * backend and resolves a device UUID, registering new ones with the server. Every Awake attaches a
 * fresh DBAccessor and, once per process and only after shop data exists, requests store products.
 * Purchases run as chained coroutines: ItemPurchase fetches a payload, PurchaseProduct drives the
 * store with a timeout, and crystalItemPurchaseClickedCommu passes the receipt to the caller and
 * consumes the product. Static fields carry state across scenes, while the purchase callbacks and
 * the busy flag belong to each instance and are reset by EndPurchase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public abstract class SceneBase : MonoBehaviour
{
    public GameObject confirmPopupPrefab;

	//最初の一回目かどうかを判断するフラグ
    static private bool init = false;
    /// <summary>
    /// Set by restart so that the Awake in the reloaded scene resolves the UUID again, even though
    /// init is already true.
    /// </summary>
    static private bool restartFlg = false;

    public static AsyncOperation scene_ao;
    public static GameObject load;
    /// <summary>
    /// Set by moveScene and not cleared anywhere in this class, so later moveScene calls do nothing
    /// until other code resets it.
    /// </summary>
    public static bool moving = false;
    /// <summary>
    /// Static, so each Awake replaces it with the component on the newest scene object, and every
    /// nowLoading wait below reads whichever accessor is current.
    /// </summary>
    public static DBAccessor dbAccesser;

    public static LoadAssetBundle loadAssetbundle;

    public static string UUID = "";

    public static int userID = 0;

    private AsyncOperation async = null;

    /// <summary>
    /// Created once on the first Awake and shared by all scenes.
    /// </summary>
    private static PurchaseBase purchase;

    private List<string> paymentList;
    private static bool isStartRequestProductData = false;

    /// <summary>
    /// Per-instance guard that makes ItemPurchase return at once while a purchase on this object is
    /// still running.
    /// </summary>
    private bool isExecutePurchase = false;

    public PurchaseBase GetPurchase()
    {
        return purchase;
    }

    public bool IsStartRequestProductData()
    {
        return isStartRequestProductData;
    }

    // プレハブを指定してダイアログ表示
    public void displayPopup(string message, string title = null,
                             VoidCallback yesCallback = null, VoidCallback noCallback = null,
                             DialogPopup.Type type = DialogPopup.Type.OK)
    {
        DialogPopup.popup(confirmPopupPrefab, message, title, yesCallback, noCallback, type);
    }

    /// <summary>
    /// Order matters: dbAccesser must exist before createUUID posts with it, and purchase must be
    /// initialized before registShop requests product data.
    /// </summary>
    protected virtual void Awake()
    {
        dbAccesser = gameObject.AddComponent<DBAccessor>();
        gameObject.AddComponent<PurchaseRecovery>();

        if (!init)
        {
            Application.targetFrameRate = 60;

            GameObject ob = new GameObject("loadAssetbundle");
            loadAssetbundle = ob.AddComponent<LoadAssetBundle>();

            loadAssetbundle.setDialogPrefab(confirmPopupPrefab);

            DontDestroyOnLoad(ob);

            init = true;

            Application.LoadLevelAdditive("load");

            createUUID();

            AppTreasureData.Initialize();
            purchase = new AndroidPurchase();
            purchase.Initialize();

            isStartRequestProductData = false;
        }

        if (restartFlg)
        {
            restartFlg = false;
            createUUID();
        }

        registShop();
    }

    public void registShop()
    {
        // If shop data is not loaded yet, nothing happens and the request is left for a later
        // call. Once it has been sent, the static flag blocks any repeat in this process.
        if (LoadDataBase<ShopData>.Instance.dbDataShop != null && 
            !isStartRequestProductData)
        {
            paymentList = new List<string>();
            foreach (object itme in LoadDataBase<ShopData>.Instance.dbDataShop)
            {
                ShopDB.DATA_SHOP dsc = new ShopDB.DATA_SHOP(itme);
                // Only rows with payment_type 1 become store product IDs. For example, rows with
                // types 1, 0, 1 produce two IDs.
                if (dsc.payment_type == 1)
                {
                    paymentList.Add(PurchaseBase.getShopIDName(dsc.item_id));
                }
            }

            Debug.Log("createProductList");
            purchase.RequestProductData(paymentList.ToArray());

            isStartRequestProductData = true;
            Debug.Log("isStartRequestProductData:true");
        }
    }

    // チュートリアルの設定データを削除する
    public static void clearTutorialPlayerPrefs()
    {
        // Each index from 0 to Length-1 is cast to TutorialState, so this covers every member only
        // when the enum values run contiguously from zero.
        int enumLength = Enum.GetValues(typeof(TutorialState)).Length;
        for (int i = 0; i < enumLength; ++i)
        {
            PlayerPrefs.DeleteKey(Tutorial.getPlayerPrefsString((TutorialState)i));
        }
        PlayerPrefs.DeleteKey(Tutorial.getOpeningBattlePlayerPrefs());
    }

    void createUUID()
    {
        //guidが空で初回起動がどうか確認して分岐
        if (PlayerPrefs.GetString("guid") == string.Empty)
        {
            // The "N" format gives 32 hex digits without hyphens.
            System.Guid guid = System.Guid.NewGuid();
            UUID = guid.ToString("N");

            Hashtable post = new Hashtable
            {
                {"uniqueID", UUID },
                {"os_type", Util.getOS() },
            };

            // The guid is saved only in loadFinish after the server accepts it. A failed
            // registration leaves PlayerPrefs empty, so the next createUUID generates a new ID.
            dbAccesser.loadStart("regist", "Index", post, loadFinish);
        }
        else
        {
            UUID = PlayerPrefs.GetString("guid");
            print(UUID);
        }
    }

    //ここではじめて初回起動かどうか判定しuuidをゲーム内で保存
    public void loadFinish(DBResult res)
    {
        // A missing result_code reads as 0 and so falls into the error branch.
        if (res.getValue("result_code", 0) == 200)
        {
                Debug.Log("createData:" + UUID);
                // ユーザーIDの取得
                userID = res.getNestResult("result").getValue("user_id", 0);
                //PlayerPrefsを使ってguidを保存
                //放っておくと消えるので注意
                PlayerPrefs.SetString("guid", UUID);
                PlayerPrefs.Save();
        }
        else
        {
            DialogPopup.popup( confirmPopupPrefab, "ユーザ登録にしっぱいしたにゃ！", "エラー", null, null, DialogPopup.Type.OK );
        }
    }

    public void createFinish(DBResult res)
    {
        print(res);
    }

    //シーン遷移
    public static void moveScene(string sceneName)
    {
        // While moving is set, calls are ignored. Reloading the current scene skips the loading
        // overlay.
        if (!moving)
        {
            moving = true;
            if (Application.loadedLevelName != sceneName)
            {
                NowLoading.setVisible(true, true);
                scene_ao = Application.LoadLevelAsync(sceneName);
                scene_ao.priority = 0;
            }
            else
            {
                scene_ao = Application.LoadLevelAsync(sceneName);
                scene_ao.priority = 0;
            }
        }
    }

    public static void restart()
    {
        restartFlg = true;
        moveScene("mediaPlayer");
    }

    protected virtual void OnDestroy()
    {
        NowLoading.clearNGUIChild();
    }

    protected virtual void OnApplicationQuit()
    {
        purchase.Release();
    }

    private float _purchaseTimeOutStartTime = 0;
    /// <summary>
    /// On resume, the timeout start is reset, so the ten seconds in PurchaseProduct count from the
    /// return to the app rather than from the purchase request.
    /// </summary>
    protected virtual void OnApplicationPause(bool isPause)
    {
        if (!isPause)
        {
            _purchaseTimeOutStartTime = Time.realtimeSinceStartup;
        }

        if (isPause)
        {
            // サスペンド状態になる前に呼ばれます。
            return;
        }
        //バックグラウンドから復帰したとき呼ばれます。
    }

    private ShopDB.DATA_SHOP _dsc;
    private string localPayload = "";

    public delegate void BuyCallBack(string json_data = "", string signature = "");

    private BuyCallBack _func = null;
    private VoidCallback _cancelFunc = null;

    /// <summary>
    /// If a purchase is already running, this yields once and ends. Otherwise it stores the
    /// callbacks, shows the overlay, waits for the payload request, and then either starts
    /// PurchaseProduct on code 200 or calls the cancel callback and ends the purchase.
    /// </summary>
    public IEnumerator ItemPurchase(ShopDB.DATA_SHOP dsc, BuyCallBack func = null, VoidCallback cancelFunc = null)
    {
        if (isExecutePurchase)
        {
            yield return 0;
            yield break;
        }

        Debug.Log("ItemPurchase");

        _dsc = dsc;
        _func = func;
        _cancelFunc = cancelFunc;
        NowLoading.setVisible(true, false);

        StartPurchase();

        int resultCode = 0;
        localPayload = "";
        getPayload((resultCode_, payload_) =>
        {
            resultCode = resultCode_;
            localPayload = payload_;
        });

        // resultCode is filled by the getPayload callback. This wait relies on that callback
        // having run by the time the accessor reports it is idle.
        while (dbAccesser.nowLoading)
        {
            yield return 0;
        }

        if (resultCode == 200)
        {
            StartCoroutine(PurchaseProduct(purchase, localPayload));
        }
        else
        {
            if (_cancelFunc != null)
            {
                _cancelFunc();
            }

            EndPurchase();
        }

        yield return 0;
    }

    public void getPayload(Action<int, string> completeCallback)
    {
        Hashtable post = new Hashtable
			{
				{ "uniqueID", UUID },
			};

        dbAccesser.loadStart("getPayloadID", "Shop", post, (res) =>
        {
            int resultCode = res.getValue("result_code", 0);

            // A missing payload_id yields an empty string. The field is written here and again by
            // the caller's callback.
            localPayload = res.getNestResult("result").getValue("payload_id", "");

            if (completeCallback != null)
            {
                completeCallback(resultCode, localPayload);
            }
        });
    }

    /// <summary>
    /// Requests the product from the store, then branches on the state it reports: success, cancel
    /// or error.
    /// </summary>
    private IEnumerator PurchaseProduct(PurchaseBase purchase, string payload)
    {
        string productID = PurchaseBase.getShopIDName(_dsc.item_id);

        _purchaseTimeOutStartTime = Time.realtimeSinceStartup;
        purchase.PurchaseProduct(productID, payload);

        // Polls each frame while the store reports no state. Once ten seconds of real time pass
        // (for example, started at 100.0 and now 110.0), it shows a timeout popup, calls the
        // cancel callback, ends the purchase and then yields forever.
        while (purchase.PurchaseState == PurchaseBase.State.None)
        {
            float delta = Time.realtimeSinceStartup - _purchaseTimeOutStartTime;
            if (delta >= 10.0f)
            {
                if (purchase.PurchaseState != PurchaseBase.State.Success)
                {
                    DialogPopup.popup(confirmPopupPrefab, "決済タイムアウトにゃ！", null, null, null, DialogPopup.Type.OK);

                    if (_cancelFunc != null)
                    {
                        _cancelFunc();
                    }

                    EndPurchase();

                    while (true)
                    {
                        yield return 0;
                    }
                }
            }

            yield return 0;
        }

        switch (purchase.PurchaseState)
        {
            case PurchaseBase.State.Success:
                //AppPartyTrackSDK Payment送信
                AppPartyTrack.SendPayment(productID, 1, "JPY", _dsc.item_price);
                
                StartCoroutine(crystalItemPurchaseClickedCommu(purchase));
                break;
            // Cancel の場合かえる
            case PurchaseBase.State.Cancel:
                {
                    Hashtable post = new Hashtable
			        {
				        { "uniqueID", UUID },
				        { "payloadID", payload },
			        };

                    // On cancel, the server-side payload is deleted first. After that request and
                    // the dialog both finish, the cancel callback runs and the overlay is hidden.
                    dbAccesser.loadStart("deletePayloadID", "Shop", post, deleteFinish);

                } while (dbAccesser.nowLoading)
                {
                    yield return 0;
                }
                DialogPopup.popup(confirmPopupPrefab, "キャンセルしたにゃ！", null, null, null, DialogPopup.Type.OK);
                while (!DialogPopup.isClose)
                {
                    yield return 0;
                }

                if (_cancelFunc != null)
                {
                    _cancelFunc();
                }

                EndPurchase();

                NowLoading.setVisible(false, false);
                break;
            // Error の場合かえる
            case PurchaseBase.State.Error:
                {
                    Hashtable post = new Hashtable
			        {
				        { "uniqueID", UUID },
				        { "payloadID", payload },
			        };

                    // Same cleanup as the cancel case, with a different message.
                    dbAccesser.loadStart("deletePayloadID", "Shop", post, deleteFinish);

                } while (dbAccesser.nowLoading)
                {
                    yield return 0;
                }
                DialogPopup.popup(confirmPopupPrefab, "決済を取り消したにゃ！", null, null, null, DialogPopup.Type.OK);
                while (!DialogPopup.isClose)
                {
                    yield return 0;
                }

                if (_cancelFunc != null)
                {
                    _cancelFunc();
                }

                EndPurchase();

                NowLoading.setVisible(false, false);
                break;
        }
    }

    /// <summary>
    /// The result of the payload deletion is ignored.
    /// </summary>
    private void deleteFinish(DBResult res) { }

    /// <summary>
    /// Gives the caller the receipt and transaction ID and waits for any server request that
    /// started. It then consumes the product and waits for the store to report a consume state
    /// before hiding the overlay.
    /// </summary>
    private IEnumerator crystalItemPurchaseClickedCommu(PurchaseBase purchase)
    {
        if (_func != null)
        {
            _func(purchase.Receipt, purchase.TransactionID);
            while (dbAccesser.nowLoading)
            {
                yield return 0;
            }
        }

        purchase.ConsumeProduct(PurchaseBase.getShopIDName(_dsc.item_id));
        while (purchase.ConsumeState == PurchaseBase.State.None)
        {
            yield return 0;
        }

        NowLoading.setVisible(false, false);

        EndPurchase();

        yield return 0;
    }

    private void StartPurchase()
    {
        Debug.Log("StartPurchase");

        isExecutePurchase = true;
    }

    /// <summary>
    /// Callbacks and the shop row are cleared only when a purchase was running, but the busy flag
    /// is cleared every time.
    /// </summary>
    private void EndPurchase()
    {
        if (isExecutePurchase)
        {
            //コールバックなどを初期化する
            _dsc = null;
            _func = null;
            _cancelFunc = null;
        }

        isExecutePurchase = false;
    }
}
