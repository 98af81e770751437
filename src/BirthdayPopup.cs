using UnityEngine;
using System;

/// <summary>
/// ダイアログ
/// </summary>
public class BirthdayPopup : MonoBehaviour
{
    public UI2DSprite ui2DSprite;
    /// <summary>
    /// メッセージ
    /// </summary>
    [SerializeField] UILabel labelMessage = null;
    /// <summary>
    /// タイトル.
    /// </summary>
    [SerializeField] UILabel labelTitle = null;

    // コールバック
    public delegate void VoidBirthdayCallback();

	// 種類
    public enum Type
    {
        NONE = -1,
        OK = 0,
        IIE_HAI = 1
    }

    /// <summary>
    /// 表示した日付の保存キー
    /// </summary>
    public static string PREFS_NAME = "BIRTHDAY_ONCE";

    /// <summary>
    /// ポップアップの状態
    /// </summary>
    static bool _isClose = true;


	/// <summary>
	/// 状態
	/// </summary>
    public static bool isClose { get { return _isClose; } }

    /// <summary>
    /// 猫ID
    /// </summary>
    private int catID;

    /// <summary>
    /// 種類
    /// </summary>
    Type _type;

    /// <summary>
    /// 種類
    /// </summary>
    public Type type
    {
        get { return _type; }
        set { _type = value; }
    }

    /// <summary>
    /// タイトル
    /// </summary>
    public string title
    {
        get
        {
            return labelTitle.text;
        }
        set
        {
            labelTitle.text = value;
        }
    }

	/// <summary>
	/// メッセージ
	/// </summary>
	public string message
    {
        get
        {
            return labelMessage.text;
        }
        set
        {
            labelMessage.text = value;
        }
    }

    /// <summary>
    /// Yes (OK) ボタン時のイベント
    /// </summary>
    public VoidBirthdayCallback yesCallback
    { get; set; }

    /// <summary>
    /// No ボタン時のイベント
    /// </summary>
    public VoidBirthdayCallback noCallback
    { get; set; }


    /// <summary>
    /// 破棄
    /// </summary>
    public void destroy()
    {
        _isClose = true;
        DateTime dt = DateTime.Now;
        string str = dt.ToString("yyyy/MM/dd");
        PlayerPrefs.SetString(PREFS_NAME, str);
        Destroy(gameObject);
    }

    /// <summary>
    /// OK イベント
    /// </summary>
    public void onYes()
    {
        if (yesCallback != null)
        {
            yesCallback();
        }
        destroy();
    }

    /// <summary>
    /// No イベント
    /// </summary>
    public void onNo()
    {
        if (noCallback != null)
        {
            noCallback();
        }
        destroy();
    }
    /// <summary>
    /// ポップアップをセットする
    /// </summary>
    /// <param name="title">タイトル.</param>
    /// <param name="message">メッセージ.</param>
    /// <param name="yesCallback">yes（OK）時のコールバック（null時はクローズする）.</param>
    /// <param name="noCallback">no時のコールバック　(null時はクローズする).</param>
    /// <param name="type">Type.</param>
    public void setData(int catID, string message, string title = null, VoidBirthdayCallback yesCallback = null, VoidBirthdayCallback noCallback = null, Type type = Type.OK)
    {
        this.type = type;
        this.title = string.IsNullOrEmpty(title) ? "確認" : title;
        this.message = message;
        this.yesCallback = yesCallback;
        this.noCallback = noCallback;
        this.catID = catID;
        _isClose = false;
    }

    /// <summary>
    /// 指定されたプレハブを表示
    /// </summary>
    /// <param name="prefab">Prefab.</param>
    /// <param name="message">メッセージ.</param>
    /// <param name="title">タイトル.</param>
    /// <param name="yesCallback">yes（OK）時のコールバック（null時はクローズする）.</param>
    /// <param name="noCallback">no時のコールバック　(null時はクローズする).</param>
    /// <param name="type">Type.</param>
    public static GameObject popup(int catID, GameObject prefab, string message, string title = null, VoidBirthdayCallback yesCallback = null, VoidBirthdayCallback noCallback = null, Type type = Type.OK)
    {
        GameObject obj = Instantiate(prefab) as GameObject;
        BirthdayPopup dialog = obj.GetComponent<BirthdayPopup>();
        dialog.setData(catID, message, title, yesCallback, noCallback, type);
        return obj;
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
        GameObject obj = GameObject.Find("Panel");
        transform.parent = obj.transform;
        transform.localScale = Vector3.one;

        Debug.Log("id:" + catID);
        Util.getPhotoSprite(catID, (obj2) =>
        {
            ui2DSprite.sprite2D = obj2;
        });
    }
}
