/*
 * Modal dialog created from a prefab by popup, which instantiates it and passes message, title,
 * callbacks and button layout to setData. setData marks the static isClose false and disables each
 * UIInput it finds, along with its collider, after recording whether each was enabled. onYes and
 * onNo run the matching callback and then destroy, which sets isClose true and restores those
 * inputs. Start reparents the dialog under "Panel" and hides "CardAvatar". OnDestroy puts the
 * avatar back to its earlier active state.
 */
using UnityEngine;

public class DialogPopup : MonoBehaviour
{
    /// <summary>
    /// A single flag shared by every dialog instance, not one per dialog.
    /// </summary>
    static bool _isClose = true;
    /// <summary>
    /// 現在の状態がCloseかどうか
    /// NGUIビュー表示時に使っている
    /// 同時にDialogOpenし場合はその後に処理がされるのでそれようの状態
    /// </summary>
    public static bool isClose
    {
        get { return _isClose; }
    }

    public enum Type {
        NONE = -1,
        /// <summary>
        /// OK
        /// </summary>
        OK,
        /// <summary>
        /// はい／いいえ
        /// </summary>
        IIE_HAI
    }

    Type _type;
    /// <summary>
    /// The enum value indexes buttonsManager.targets: OK (0) shows targets[0] and IIE_HAI (1) shows
    /// targets[1]. NONE hides every group, so the order of targets must match the enum.
    /// </summary>
    public Type type {
        get { return _type; }
        set
        {
            _type = value;

            if (_type == Type.NONE) {
                buttonsManager.setAll(false);
            }
            else {
                buttonsManager.setUnique(buttonsManager.targets[(int)_type], true);
            }
        }
    }

    /// <summary>
    /// アクティブなボタンマネージャ
    /// </summary>
    [SerializeField]
    ActiveManager buttonsManager;

    /// <summary>
    /// メッセージのラベル
    /// </summary>
    [SerializeField]
    UILabel labelMessage;
    public string message {
        get { return labelMessage.text; }
        set { labelMessage.text = value; }
    }

    /// <summary>
    /// タイトルのラベル
    /// </summary>
    [SerializeField]
    UILabel labelTitle;
    public string title {
        get { return labelTitle.text; }
        set { labelTitle.text = value; }
    }

    public VoidCallback yesCallback { get; set; }
    public VoidCallback noCallback { get; set; }
    
    GameObject avatar;
    bool avatarVisible;

    public void destroy()
    {
        _isClose = true;

        restoreUIInput();
        Destroy(gameObject);
    }

    /// <summary>
    /// The callback runs before destroy, and a null callback simply closes the dialog.
    /// </summary>
    public void onYes()
    {
        if (yesCallback != null)
        {
            yesCallback();
        }
        destroy();
    }
    public void onNo()
    {
        if (noCallback != null)
        {
            noCallback();
        }
        destroy();
    }

    public void setData(string message, string title = null, VoidCallback yesCallback = null, VoidCallback noCallback = null, Type type = Type.OK)
    {
        // Set first because the setter switches the button groups through buttonsManager.
        this.type = type;

        // A null or empty title falls back to the default title string.
        this.title = string.IsNullOrEmpty(title) ? "確認" : title;
        this.message = message;
        this.yesCallback = yesCallback;
        this.noCallback = noCallback;
        _isClose = false;

        hideUIInput();
    }

    /// <summary>
    /// Returns the new instance, which is not yet parented. Start reparents it under "Panel" and
    /// resets its scale.
    /// </summary>
    public static GameObject popup(GameObject prefab, string message, string title = null, VoidCallback yesCallback = null, VoidCallback noCallback = null, Type type = Type.OK)
    {
        var go = Instantiate (prefab) as GameObject;
        var c = go.GetComponent< DialogPopup > ();
        c.setData(message, title, yesCallback, noCallback, type);
        
        return go;
    }

    void Start()
    {
        var panel = GameObject.Find("Panel");
        transform.parent = panel.transform;
        transform.localScale = Vector3.one;

        // Remembers the avatar's active state so OnDestroy can restore exactly that state.
        avatar = GameObject.Find("CardAvatar");

        if (avatar != null)
        {
            avatarVisible = avatar.activeSelf;
            avatar.SetActive(false);
        }
    }
    
    void OnDestroy()
    {
        if (avatar != null)
        {
            avatar.SetActive(avatarVisible);
        }
    }


    /// <summary>
    /// Plays the open sound each time the object becomes enabled, including right after
    /// instantiation.
    /// </summary>
    void OnEnable()
    {
        UtilSound.playVolumeSE(SEConst.SE_OPEN_WINDOW);
    }

    UIInput[] uiInputs;
    bool[] uiInputsEnableds;

    /// <summary>
    /// FindObjectsOfType returns only active UIInputs. Their enabled states are stored in a
    /// parallel array so restoreUIInput can put each one back.
    /// </summary>
    void hideUIInput()
    {
        uiInputs = FindObjectsOfType(typeof(UIInput)) as UIInput[];
        uiInputsEnableds = new bool[uiInputs.Length];
        for (int i = 0; i < uiInputs.Length; i++)
        {
            uiInputsEnableds[i] = uiInputs[i].enabled;
            uiInputs[i].enabled = false;
            uiInputs[i].GetComponent<Collider>().enabled = false;
        }
    }
    /// <summary>
    /// Uses the arrays filled by hideUIInput, so setData must have run before destroy.
    /// </summary>
    void restoreUIInput()
    {
        for (int i = 0; i < uiInputs.Length; i++)
        {
            uiInputs[i].enabled = uiInputsEnableds[i];
            uiInputs[i].GetComponent<Collider>().enabled = uiInputsEnableds[i];
        }
    }

}
