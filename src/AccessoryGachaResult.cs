/*
 * Plays the reveal of one lottery prize. Callers queue prizes with addParam before this scene
 * loads. Each reveal reads the head of the static queue in Awake and Start to set the icon, rarity
 * displays, sparkle effect, name label and next-button callback; displayText then removes that
 * head. A tap between 0.5 and 3 seconds into the animation skips it once, to the 3-second point.
 * After the name shows, the share panel appears, and once its button is not executing, the next
 * button fires.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Read-only record of one queued prize, plus the callback handed to the next button.
/// </summary>
public class AccessoryGachaResultStatus
{
    private int _accessoryID;
    private string _name;
    private AccessoryRarityConst _rarity;

    private OnFinish _callback;

    public delegate void OnFinish();

    public AccessoryGachaResultStatus(int accessoryID, string name, AccessoryRarityConst rarity, OnFinish callback)
    {
        this._accessoryID = accessoryID;
        this._name = name;
        this._rarity = rarity;
        this._callback = callback;
    }

    public int accessoryID
    {
        get { return _accessoryID; }
    }
    public string name
    {
        get { return _name; }
    }
    public AccessoryRarityConst rarity
    {
        get { return _rarity; }
    }
    public OnFinish callback
    {
        get { return _callback; }
    }
}

public class AccessoryGachaResult : MonoBehaviour {

    private const int SKIP_FRAME = 3;

    private GameObject panel;
    public SpriteRenderer unit;

    private int accessoryID;
    public BirthRarity birthRarity;
    public CapsuleRarity capsuleRarity;

    public ButtonAccessoryGachaResultNext buttonNext;

    public GameObject whitePrefab;

    public GameObject effect;

    public GameObject nameLabelPrefab;
    private UILabel nameLabel;

    private bool skipFlg;


    public GameObject spreadPrefab;
    private GameObject spread;
    private ButtonSpread buttonSpread;

    private AccessoryGachaResultStatus sts;

    /// <summary>
    /// Static, so the queue outlives each reveal; entries stay until displayText or clearParam
    /// removes them.
    /// </summary>
    private static List<AccessoryGachaResultStatus> accessoryGachaResultStatus
        = new List<AccessoryGachaResultStatus>();
    private static AccessoryGachaResultStatus.OnFinish _callback = null;

    public static void addParam(int accessoryID, string name, AccessoryRarityConst rarity, AccessoryGachaResultStatus.OnFinish callback)
    {
        accessoryGachaResultStatus.Add(new AccessoryGachaResultStatus(accessoryID, name, rarity, callback));
    }

    public static void clearParam()
    {
        accessoryGachaResultStatus.Clear();
    }



    void Awake()
    {
        // Expects at least one queued prize. Awake and Start both read entry 0, so displayText
        // must not run before Start.
        if(accessoryGachaResultStatus.Count == 0)
            Debug.LogError("gacha result range Error");
        accessoryID = accessoryGachaResultStatus[0].accessoryID;
        Util.getAccessorySprite(accessoryID, delegate(Sprite obj)
        {
            unit.sprite = obj;
        }, "s"
        );

        // The cast maps the accessory rarity to RarityConst by numeric value, so the two enums
        // must share values.
        birthRarity.setRarity((RarityConst)accessoryGachaResultStatus[0].rarity);
        capsuleRarity.setRarity(accessoryGachaResultStatus[0].rarity);
        buttonNext.setCallback(accessoryGachaResultStatus[0].callback);

        // An SR prize keeps the SR sparkle and hides the normal one; every other rarity does the
        // reverse.
        if (accessoryGachaResultStatus[0].rarity == AccessoryRarityConst.RARITY_SR)
            effect.transform.FindChild("SparkleCat").gameObject.SetActive(false);
        else
            effect.transform.FindChild("SparkleCatSR").gameObject.SetActive(false);

        skipFlg = false;
    }

    void Start()
    {
        panel = GameObject.Find("Panel").gameObject;

        sts = accessoryGachaResultStatus[0];
        var obj = Instantiate(nameLabelPrefab) as GameObject;
        obj.transform.parent = panel.transform;
        nameLabel = obj.transform.FindChild("Label").GetComponent<UILabel>();
        nameLabel.text = sts.name;
        nameLabel.enabled = false;

        UtilSound.playVolumeSE(SEConst.SE_CAT_GROW);

        // The share panel starts hidden with auto exec off; displayText shows it.
        spread = Instantiate(spreadPrefab, new Vector3(1.6f, 1.65f), Quaternion.identity) as GameObject;
        spread.SetActive(false);
        buttonSpread = spread.transform.FindChild("root/button").GetComponent<ButtonSpread>();
        buttonSpread.setAutoExecFlg(false);

        animation.Play();
    }

    void Update()
    {
        // skipFlg allows only one skip per reveal. Outside 0.5 to 3 seconds, taps do nothing.
        if (Util.shotTest() && !skipFlg && 0.5f < animation["accessoryGachaResult"].time && animation["accessoryGachaResult"].time < 3.0f)
        {
            skipFlg = true;
            animation.Play();
            animation["accessoryGachaResult"].time = 3f;
        }


        // Polled every frame while the share panel is visible. Whenever the share button reports
        // it is not executing, the next button's exec runs.
        if (spread.activeSelf)
        {
            buttonSpread.buttonExec();
            if (!buttonSpread.execFlg)
                buttonNext.exec();
        }
    }

    public void displayWhite()
    {
        UtilSound.playVolumeSE(SEConst.SE_CAT_BIRTH);
        var obj = Instantiate(whitePrefab) as GameObject;
        obj.transform.parent = panel.transform;

        effect.transform.gameObject.SetActive(false);
    }

    public void displayText()
    {
        nameLabel.enabled = true;
        spread.SetActive(true);
        // Removing the head here lets the next reveal read the following prize.
        accessoryGachaResultStatus.RemoveAt(0);
    }

    void OnDestroy()
    {
        Destroy(this.effect.gameObject);
    }

}
