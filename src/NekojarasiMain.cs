/*
 * Drives the home-screen cat-toy panel, switching between a start button, a select-or-wait view
 * and an in-use view with countdowns. initNekojarasi must run first: it stores the item in use,
 * end times derived from second counts, the owned mofumofu count and the HomeMain reference, then
 * redraws through UpdateNekojarasi. Update refreshes the timer labels each frame and redraws when
 * the use period, the normal item's cooldown or the five-second select view runs out. Confirming
 * in a dialog posts the use to the server, and the callback calls initNekojarasi again with the
 * returned data.
 */
using UnityEngine;
using System.Collections;

public class NekojarasiMain : MonoBehaviour {
    public GameObject m_StartButtonGroup;           // ねこじゃらし開始待ち（ボタン表示）時に操作オブジェクトをまとめたGameObject
    public GameObject m_SelectAndWaitingGroup;      // 選択と待ち表示時に操作オブジェクトをまとめたGameObject
    public GameObject m_UsingGroup;                 // ねこじゃらし使用時に操作オブジェクトをまとめたGameObject
    public GameObject m_UsingNormalGroup;           // 通常のねこじゃらし使用時のみ
    public GameObject m_UsingMofuMofuGroup;         // もふもふねこじゃらし使用時のみ
    public GameObject m_NormalWaitingGroup;         // 通常のねこじゃらし待ち時の操作オブジェクトをまとめたGameObject
    public GameObject m_NormalSelectGroup;          // 通常のねこじゃらし選択時の操作オブジェクトをまとめたGameObject
    public UILabel m_UsingNormalTimer;              // 通常のねこじゃらし利用中の残り時間表示
    public UILabel m_UsingMofuMofuTimer;            // もふもふねこじゃらし利用中の残り時間表示
    public UILabel m_WaitingNormalTimer;            // 通常のねこじゃらし次回使用までのカウント
    public UILabel m_MofuMofuNum;                   // 所持しているもふもふじゃらしの素材の数

    // 所持しているもふもふじゃらし素材の枚数
    private int _mofumofuNum = 0;
    // どちらが使用中かの判定　0:通常　1:もふもふ
    private int _usingItemNo = -1;
    // 残り時間
    private System.DateTime _usingEndDateTime = new System.DateTime();
    /// <summary>
    /// Both end times are absolute wall-clock moments, so the countdowns follow System.DateTime.Now
    /// and do not depend on frame rate.
    /// </summary>
    private System.DateTime _waitingEndDateTime = new System.DateTime();

    /// <summary>
    /// Effect prefabs instantiated by postUseNekojarasi: the first for item type 0, the second for
    /// any other type.
    /// </summary>
    public GameObject nekojarashiEffect;
    public GameObject mohujarashiEffect;

    /// <summary>
    /// Dialog prefab passed to DialogPopup.popup for every confirmation this panel shows.
    /// </summary>
    public GameObject dialog;

    /// <summary>
    /// Set by every assignment to _waitingSec and cleared in Update once the cooldown reaches zero.
    /// ToSelectAndWaiting uses it to pick the waiting group.
    /// </summary>
    private bool _waitingFlag;
    /// <summary>
    /// Seconds left before the temporary select view reverts. It is only positive after
    /// dispSelectAndWaiting, and every UpdateNekojarasi resets it to 0.
    /// </summary>
    private float _selectStaySec;

    /// <summary>
    /// Assigned in initNekojarasi, so postUseNekojarasi depends on that call having happened.
    /// </summary>
    private HomeMain homeMain;

    // 残り時間（使用中）
    private int _usingSec
    {
        get
        {
            // The cast truncates toward zero, so 0.9 seconds left reads as 0 and Update treats it
            // as finished. Past end times give negative values.
            return (int)(_usingEndDateTime - System.DateTime.Now).TotalSeconds;
        }
        set
        {
            // Stores an end time rather than a counter. For example, setting 90 at 12:00:00 makes
            // the end 12:01:30.
            _usingEndDateTime = System.DateTime.Now + System.TimeSpan.FromSeconds(value);;
        }
    }
    // 残り時間（待ち時間）
    private int _waitingSec
    {
        get
        {
            return (int)(_waitingEndDateTime - System.DateTime.Now).TotalSeconds;
        }
        set
        {
            // Any assignment, even of 0, turns on the check in Update, which then redraws once on
            // the next frame where the remaining time is zero or less.
            _waitingFlag = true;
            _waitingEndDateTime = System.DateTime.Now + System.TimeSpan.FromSeconds(value);;
        }
    }

    // Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // An in-use item is 0 or 1; -1 means idle.
        if (_usingItemNo >= 0)
        {
            //使用中は共通のタイマーを表示しておく
            m_UsingNormalTimer.text = getUsingTimerString();
            // Both labels get the same string because only one of the two using groups is active
            // at a time.
            m_UsingMofuMofuTimer.text = getUsingTimerString();
            if (_usingSec <= 0)
            {
                // Marks the panel idle before redrawing so UpdateNekojarasi falls through to the
                // start view.
                _usingItemNo = -1;
                UpdateNekojarasi();
            }

        }
        if (_waitingFlag)
        {
            m_WaitingNormalTimer.text = getWaitingTimerString();
            if (_waitingSec <= 0)
            {
                // The flag is cleared before the redraw so this branch fires only once per
                // cooldown.
                _waitingFlag = false;
                UpdateNekojarasi();
            }
        }

        if (_selectStaySec > 0)
        {
            // Counts down by frame time, unlike the use and wait timers, which compare against
            // wall-clock end times.
            _selectStaySec -= Time.deltaTime;
            if (_selectStaySec <= 0)
            {
                // Leaves the temporary select view and shows whatever the current state calls for.
                UpdateNekojarasi();
            }
        }
	}

    /// <summary>
    /// usingItemNo is 0 for normal, 1 for mofumofu, anything else for idle. usingEndSec and
    /// normalWaitingSec are seconds counted from now.
    /// </summary>
    public void initNekojarasi(int usingItemNo, int usingEndSec, int normalWaitingSec, int mofumofuItemNum)
    {
        _usingItemNo = usingItemNo;
        _usingSec = usingEndSec;
        _waitingSec = normalWaitingSec;
        _mofumofuNum = mofumofuItemNum;
        homeMain = GameObject.Find("homeMain").gameObject.GetComponent<HomeMain>();
        UpdateNekojarasi();
    }


    // ねこじゃらしの情報を反映
    private void UpdateNekojarasi()
    {
        // Chooses the view from the state: normal in use, mofumofu in use, or otherwise the start
        // view, where the wait or select group is picked by the remaining cooldown.
        if (_usingItemNo == 0)
        {
            dispNekojarasiUsing();
            m_UsingNormalTimer.text = getUsingTimerString();
        }
        else if (_usingItemNo == 1)
        {
            dispNekojarasiUsing(true);
            m_UsingMofuMofuTimer.text = getUsingTimerString();
        }
        else
        {
            dispNekojarasiStart();
            // Uses the live remaining cooldown rather than _waitingFlag, so a cooldown that has
            // just ended shows the select group.
            if (_waitingSec > 0)
            {
                m_NormalWaitingGroup.SetActive(true);
                m_NormalSelectGroup.SetActive(false);
                m_WaitingNormalTimer.text = getWaitingTimerString();
            }
            else
            {
                m_NormalWaitingGroup.SetActive(false);
                m_NormalSelectGroup.SetActive(true);
            }
        }
        m_MofuMofuNum.text = _mofumofuNum.ToString();
        // Any redraw cancels a pending select-view timeout.
        _selectStaySec = 0;
    }

    // ねこじゃらし未開始状態の表示
    private void dispNekojarasiStart()
    {
        m_StartButtonGroup.SetActive(true);
        m_SelectAndWaitingGroup.SetActive(false);
        m_UsingGroup.SetActive(false);
    }

    // ねこじゃらし使用中の表示
    public void dispNekojarasiUsing(bool isMofuMofu = false)
    {
        m_StartButtonGroup.SetActive(false);
        m_SelectAndWaitingGroup.SetActive(false);
        m_UsingGroup.SetActive(true);
        m_UsingNormalGroup.SetActive(!isMofuMofu);
        m_UsingMofuMofuGroup.SetActive(isMofuMofu);
    }

    // ねこじゃらし選択・待ち状態の表示
    private void dispSelectAndWaiting(bool isWaiting)
    {
        // Starts the five-second timer; when it runs out, Update calls UpdateNekojarasi, which
        // restores the view for the current state.
        _selectStaySec = 5; // 5秒間
        m_StartButtonGroup.SetActive(false);
        m_SelectAndWaitingGroup.SetActive(true);
        m_UsingGroup.SetActive(false);
        m_NormalWaitingGroup.SetActive(isWaiting);
        m_NormalSelectGroup.SetActive(!isWaiting);
    }


    // ねこじゃらし残り時間文字列を返す
    private string getUsingTimerString()
    {
        System.TimeSpan remainingTime = _usingEndDateTime - System.DateTime.Now;
        // Clamps past end times to zero so the label shows 00:00 instead of negative parts.
        if (remainingTime.TotalSeconds < 0)
            remainingTime = new System.TimeSpan(0);
        // Minutes come from total seconds divided by 60, so they are not wrapped at an hour. For
        // example, 3725 seconds gives 62:05.
        return string.Format("{0:00}:{1:00}", (int)remainingTime.TotalSeconds / 60, remainingTime.Seconds);
    }
    // ねこじゃらし待ち時間文字列を返す
    private string getWaitingTimerString()
    {
        System.TimeSpan remainingTime = _waitingEndDateTime - System.DateTime.Now;
        if (remainingTime.TotalSeconds < 0)
            remainingTime = new System.TimeSpan(0);
        // At one hour or more the label shows unpadded hours: 3725 seconds gives 1:02:05. Below
        // that, 125 seconds gives 02:05.
        if ((int)remainingTime.TotalSeconds >= 3600)
        {
            return string.Format("{0}:{1:00}:{2:00}", (int)remainingTime.TotalSeconds / 3600, remainingTime.Minutes, remainingTime.Seconds);
        }
        return string.Format("{0:00}:{1:00}", (int)remainingTime.TotalSeconds / 60, remainingTime.Seconds);
    }


    #region //ボタンのイベント
    /// <summary>
    /// ねこじゃらし開始を押したときの挙動
    /// </summary>
    public void ToSelectAndWaiting()
    {
        // Passes whether a cooldown is still pending, so the waiting group or the select group is
        // shown.
        dispSelectAndWaiting(_waitingFlag);
    }

    public void popupUseNormal()
    {
        // The message text comes from the cached data that postUseNekojarasi_CallBack refreshes.
        NekojarasiData nekojarasimData = LoadDataBase<HomeData>.Instance.dbNekojarasiData;

        // Yes posts item type 0. No redraws, which also cancels the select-view timeout.
        DialogPopup.popup(dialog,
                         nekojarasimData.normalMsg,
                         "猫じゃらし",
                         () =>
                           {
                               postUseNekojarasi(0);
                           },
                           () =>{
                               UpdateNekojarasi();
                           },
                         DialogPopup.Type.IIE_HAI);
    }

    public void popupUseMofuMofu()
    {
        NekojarasiData nekojarasimData = LoadDataBase<HomeData>.Instance.dbNekojarasiData;

        //所持しているなら
        if (_mofumofuNum > 0)
        {
            // With at least one mofumofu owned, confirming posts item type 1.
            DialogPopup.popup(dialog,
                         nekojarasimData.mofumofuMsg,
                         "もふもふじゃらし",
                         () =>
                         {
                             postUseNekojarasi(1);
                         },
                         () =>
                         {
                             UpdateNekojarasi();
                         },
                         DialogPopup.Type.IIE_HAI);
        }
        //所持していないなら
        else
        {
            // With none owned, the dialog offers the shop in exchange mode instead.
            DialogPopup.popup(dialog,
                         nekojarasimData.exchangeMsg,
                         "もふもふじゃらし",
                         () =>
                         {
                             LoadDataBase<ShopData>.Instance.shopInit(ShopMain.Mode.Exchange);
                         },
                         () =>
                         {
                             UpdateNekojarasi();
                         },
                         DialogPopup.Type.IIE_HAI);

        }
    }

    /// <summary>
    /// ねこじゃらし・もふもふねこじゃらし使用開始
    /// </summary>
    /// <param name="itemType">パラメータ "0":ねこじゃらし "1":もふもふねこじゃらし</param>
    public void postUseNekojarasi(int itemType)
    {
        Debug.Log("postUseNekojarasiNormal()");

        // The loading indicator stays on until postUseNekojarasi_CallBack hides it.
        NowLoading.setVisible(true);

        //使用アイテムの送信
        Hashtable data;

        data = new Hashtable()
                  {
                      { "uniqueID",SceneBase.UUID },
                      { "useItemType",itemType},
                  };

        SceneBase.dbAccesser.loadStart("exeNekojarasi",
                                       "Home",
                                       data,
                                       postUseNekojarasi_CallBack,false,false
                                      );
        // Effects start right after the request is sent, without waiting for the reply. Type 0
        // gets the normal effect and any other value gets the mofumofu one.
        if (itemType == 0)
        {
            Instantiate(nekojarashiEffect);
            homeMain.setCatNekoJarashiEffect();
        }
        else
        {
            Instantiate(mohujarashiEffect);
            homeMain.setCatMohuJarashiEffect();
        }

    }

    /// <summary>
    /// ねこじゃらし・もふもふねこじゃらし使用開始postの戻り値
    /// </summary>
    /// <param name="res">レスポンス</param>
    public void postUseNekojarasi_CallBack(DBResult res)
    {
        NowLoading.setVisible(false);

        Debug.Log("----------- postUseNekojarasi_CallBack() "); 
        
        //本体取得
        DBResult ret = res.getNestResult ("result");

        //データ取得
        LoadDataBase<HomeData>.Instance.SetupNekojarasiData(ret.getNestResult("Nekojarasi"));

        //すでに設定済みのデータでActionを起こす
        if (LoadDataBase<HomeData>.Instance.dbNekojarasiData != null)
        {
            NekojarasiData nekojarasiData = LoadDataBase<HomeData>.Instance.dbNekojarasiData;
            // Resets every timer, the item in use and the owned count from the server data, then
            // redraws.
            initNekojarasi(nekojarasiData.usingItem, nekojarasiData.endSec, nekojarasiData.waitSec, nekojarasiData.mofumofuNum);
        }

        Debug.Log("NekonabeEffect:finish");
    }
    #endregion



    
}
