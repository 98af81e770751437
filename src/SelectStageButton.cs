/*
 * Fills one stage row of a scrolling stage list and adds long-press handling. setParam writes the
 * name, level, battle count, and boss and clear markers, then picks the next reward still to earn.
 * It also shows one attribute icon per distinct enemy element, starts the remaining-time display
 * and draws the clear-condition icon. Awake collects the children of icon, which
 * setQualificationIcon later hides and then shows selectively. Update acts only while the pointer
 * is inside the parent scroll window, and there it times how long the row is held to fire
 * CALLBACK_HOLD.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectStageButton : scrollButton {

    private readonly int BOX_COLLIDER_WIDTH = 582;
    private readonly int BOX_COLLIDER_HEIGHT = 150;
    public readonly int MAX_DOG_ATTR_ICON = 5;

    /// <summary>
    /// Seconds of continuous tapTest contact needed before the hold callback fires.
    /// </summary>
    private readonly float HOLD_TIME= 1.0f;

    private GameObject iconBase = null;
    private List<GameObject> iconList = new List<GameObject>();

    public int STAGE_ID
    {
        get;
        private set;
    }

    private ScrollGameObjectWindow compoWindow = null;

    /// <summary>
    /// Reset to zero when contact breaks or when the hold fires.
    /// </summary>
    private float holdTime = 0.0f;
    private scrollButton.cbFunc cbHoldFunction = null;
    public scrollButton.cbFunc CALLBACK_HOLD
    {
        set
        {
            cbHoldFunction = value;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        
        // Rebuilt here so each Awake starts from exactly the current children of icon.
        this.iconList = new List<GameObject>();

        GameObject icon = this.gameObject.transform.FindChild("icon").gameObject;
        foreach( Transform child in icon.transform )
        {
            this.iconList.Add( child.gameObject );
        }

        // iconBase is one of these children, so the hide loop in setQualificationIcon hides it
        // too, and each condition case must switch it back on.
        iconBase = this.iconList.Find(i => i.name == "iconBase");
    }

    /// <summary>
    /// dataStageRewardArray must hold at least one reward, because its first element is read
    /// directly. dataStageEnemyArray may be empty, which leaves every DogAttr slot untouched.
    /// </summary>
    public void setParam(storyMain.DATA_STAGE dataStage, 
                         storyMain.DATA_STAGE_REWARD[] dataStageRewardArray, 
                         storyMain.DATA_STAGE_ENEMY[] dataStageEnemyArray,
                         int clearCnt,
                         bool newStage )
    {
        this.STAGE_ID = dataStage.stage_id;
        // ステージ名
        UILabel uiStageName = transform.FindChild("stageName").gameObject.GetComponent<UILabel>();
        uiStageName.text = dataStage.stage_name;

        // ステージレベル
        UILabel uiStageLv = transform.FindChild("stageLevel").gameObject.GetComponent<UILabel>();
        uiStageLv.text = dataStage.stage_lv.ToString();

        // バトル数
        UILabel uiBattleNum = transform.FindChild("battleNum").gameObject.GetComponent<UILabel>();
        uiBattleNum.text = dataStage.battle_num.ToString();

        // ボスかどうか
        GameObject uiBossIcon = transform.FindChild("boss").gameObject;
        uiBossIcon.SetActive( dataStage.stage_is_boss );

        // クリアかどうか
        bool clearFlag = (clearCnt > 0);

        // The clear marker and its count appear only when the stage has been cleared at least
        // once.
        transform.FindChild("clear").gameObject.SetActive(clearFlag);

        if (clearFlag)
        {
            UILabel uiClearCount = transform.FindChild("clear").transform.FindChild("clearCnt").gameObject.GetComponent<UILabel>();

            uiClearCount.text = clearCnt.ToString();
        }


        storyMain.DATA_STAGE_REWARD dataStageReward = null;
        // Picks the first reward, in array order, whose clear_times exceeds clearCnt. With
        // clear_times 1, 5 and 10, a clearCnt of 5 picks the 10 entry. A clearCnt of 12 finds
        // none, so the last entry is used.
        storyMain.DATA_STAGE_REWARD lastDataStageReward = dataStageRewardArray[0];
        foreach (storyMain.DATA_STAGE_REWARD reward in dataStageRewardArray)
        {
            lastDataStageReward = reward;
            if (reward.clear_times > clearCnt)
            {
                dataStageReward = reward;
                break;
            }
        }

        // complete is true while a reward is still pending; the child named complete is shown only
        // when it is false.
        bool complete = dataStageReward != null;
        if (!complete)
        {
            dataStageReward = lastDataStageReward;
        }

        //for new!!
        transform.FindChild("new").gameObject.SetActive(newStage && !dataStage.stage_is_boss);
        // Splitting on the boss flag means a new stage shows exactly one of new or newAfterBoss.
        transform.FindChild("newAfterBoss").gameObject.SetActive(newStage && dataStage.stage_is_boss);

        {
            UI2DSprite compoSprite = this.gameObject.transform.FindChild("reward").gameObject.GetComponent<UI2DSprite>();
            Util.getRewardSprite((Sprite sp) =>
            {
                compoSprite.sprite2D = sp;
            }, dataStageReward.reward_type, dataStageReward.reward_id, "s");
        }

        GameObject uiComplete = this.gameObject.transform.FindChild("complete").gameObject;
        uiComplete.SetActive(!complete);

        UILabel uiDuty = this.gameObject.transform.FindChild("duty").gameObject.GetComponent<UILabel>();
        // Shows the clear count target of the chosen reward; once every reward is earned, this is
        // the last reward's target.
        uiDuty.text = dataStageReward.clear_times.ToString();

        // 出現ドックたち
        int catIconElementFlag = 0;
        foreach (storyMain.DATA_STAGE_ENEMY data in dataStageEnemyArray)
        {
            // Builds a bitmask of enemy elements. Masking with 0x1f keeps each shift between 0 and
            // 31, and duplicate elements set the same bit, so each element counts once.
            catIconElementFlag |= 1 << (data.enemy_element & 0x1f);
        }
        ElementConst[] list = new ElementConst[]
        {
                ElementConst.ELEMENT_TYPE_FIRE, ElementConst.ELEMENT_TYPE_WATER,
                ElementConst.ELEMENT_TYPE_WIND, ElementConst.ELEMENT_TYPE_SHINE, ElementConst.ELEMENT_TYPE_DARK
        };
        int j = 0;
        // Fills DogAttr0, DogAttr1 and so on in the fixed order fire, water, wind, shine, dark,
        // skipping elements that are absent. For example, dark and water enemies put water in
        // DogAttr0 and dark in DogAttr1. Slots beyond the number of distinct elements keep
        // whatever they showed before.
        foreach (ElementConst element in list)
        {
            if ((catIconElementFlag & (1 << ((int)element))) != 0)
            {
                GameObject go = this.gameObject.transform.FindChild("DogAttr" + j).gameObject;

                setDogAttributeIcon( go, element);

                j++;
            }
        }

        // 残り時間

        StoryRemainTime stageTimer = this.gameObject.transform.FindChild("sprite_time").GetComponent<StoryRemainTime>();
        stageTimer.setStageEndTime( dataStage.stage_end_time );

        // クリア条件アイコン
        setQualificationIcon(dataStage.stage_type,
                             dataStage.stage_type_value);
    }

    private void setDogAttributeIcon(GameObject obj, ElementConst element)
    {
        GameObject fire = obj.transform.FindChild("fire").gameObject;
        GameObject water = obj.transform.FindChild("water").gameObject;
        GameObject wind = obj.transform.FindChild("wind").gameObject;
        GameObject light = obj.transform.FindChild("light").gameObject;
        GameObject dark = obj.transform.FindChild("dark").gameObject;
        fire.SetActive(element == ElementConst.ELEMENT_TYPE_FIRE);
        water.SetActive(element == ElementConst.ELEMENT_TYPE_WATER);
        wind.SetActive(element == ElementConst.ELEMENT_TYPE_WIND);
        light.SetActive(element == ElementConst.ELEMENT_TYPE_SHINE);
        dark.SetActive(element == ElementConst.ELEMENT_TYPE_DARK);
    }


    /// <summary>
    /// stageTypeValue is 1-based within each table: an element condition with value 2 shows
    /// iconWaterCat, and a weapon condition with value 1 shows iconSlashCat. A value of 0 or past
    /// the table's length throws an IndexOutOfRangeException. STAGE_TYPE_NONE and any unlisted type
    /// leave every icon, including iconBase, hidden.
    /// </summary>
    private void setQualificationIcon(int stageType, int stageTypeValue)
    {
        string[] catElementIconName = new string[] { "iconFireCat", "iconWaterCat", "iconWindCat", "iconLightCat", "iconDarkCat" };
        string[] catWeaponIconName = new string[] { "iconSlashCat", "iconStrikeCat", "iconShootCat", "iconMagicCat" };
        string[] catColorIconName = new string[] { "iconBrownCat", "iconGrayCat", "iconPinkCat", "iconBlackCat", "iconBlueCat", "iconWhiteCat" };

        foreach (GameObject icon in this.iconList)
        {
            icon.SetActive(false);
        }

        switch( (StageTypeConst)stageType)
        {
            case StageTypeConst.STAGE_TYPE_NONE:
                {
                    this.iconBase.SetActive(false);

                    break;
                }
            case StageTypeConst.STAGE_TYPE_ELEMENT:
                {
                    this.iconBase.SetActive(true);

                    this.iconList.Find(i => i.name == catElementIconName[stageTypeValue - 1]).SetActive(true);

                    break;
                }
            case StageTypeConst.STAGE_TYPE_WEAPON:
                {
                    this.iconBase.SetActive(true);

                    this.iconList.Find(i => i.name == catWeaponIconName[stageTypeValue - 1]).SetActive(true);

                    break;
                }
            case StageTypeConst.STAGE_TYPE_COLOR:
                {
                    this.iconBase.SetActive(true);

                    this.iconList.Find(i => i.name == catColorIconName[stageTypeValue - 1]).SetActive(true);

                    break;
                }
        }
    }

    /// <summary>
    /// Caches compoWindow from the parent on the first frame, as SelectFriendButton does. Here the
    /// pointer position is the origin of a ray from _camera through the mouse position, scaled by
    /// 360 before the window test.
    /// </summary>
    protected override void Update()
    {
        if (compoWindow == null)
        {
            GameObject compoWindowObject = gameObject.transform.parent.gameObject;
            compoWindow = compoWindowObject.GetComponent<ScrollGameObjectWindow>();
        }

        Ray ray = _camera.ScreenPointToRay(Input.mousePosition);
        Vector3 nowPosition = ray.origin * 360.0f;

        if (compoWindow.IsInsideWindow(nowPosition) == true)
        {

            base.Update();


            // A tapResult of 1 adds this frame's time, and any other result restarts the count, so
            // the hold must be unbroken.
            int tapResult = Util.tapTest(_camera, gameObject.collider);
            if ( tapResult == 1 )
            {
                this.holdTime += Time.deltaTime;
            }
            else
            {
                this.holdTime = 0.0f;
            }
            bool shotResult = Util.shotTest(_camera, gameObject.collider);
            // A hold does not fire while _scroll is set. holdTime is reset before the callback, so
            // continued holding fires once per full second rather than every frame.
            if( this.holdTime >= HOLD_TIME && !this._scroll )
            {
                this.holdTime = 0.0f;

                // The sound plays only when a callback is registered; without one, the count still
                // resets.
                if (this.cbHoldFunction != null)
                {
                    UtilSound.playVolumeSE( SE_NAME );
                    this.cbHoldFunction( gameObject );
                }
            }
        }
    }
}
