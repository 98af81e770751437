/*
 * Shows one deck of up to four cats in the slots catPos1 to catPos4, with deck tab buttons, a
 * selection cursor, a remove button and leader-skill labels. Instantiate creates the object and
 * stores the shared cat and leader-skill lists, and Start wires the buttons and draws deck 1.
 * DispDeckUpdate rebuilds the slots from dbUserCat and then calls SelectOrder to place the cursor.
 * A tap on a slot goes through PushDeckCatPos to select, move or swap. Swaps and removals are
 * passed to the CB_ callbacks and then redrawn from the list, so the callback has to update that
 * list first.
 */
using System.Collections.Generic;
using System;

using UnityEngine;

public class DeckZone : MonoBehaviour
{
    public delegate void callbackFunc(GameObject obj);
    public delegate void callbackFuncRemove(int catID);
    public delegate void callbackFuncSwap(int catID1, int catID2);

    public callbackFunc CB_CHANGE_DECK { get; set; }
    public callbackFuncSwap CB_SWAP_CAT { get; set; }
    public callbackFuncRemove CB_REMOVE_CAT { get; set; }
    public callbackFunc CB_DECK_AUTO { get; set; }
    public Action<int> CB_INFO { get; set; }

    public GameObject DeckCatPrefab;
    private List<DeckEditDB.USER_CAT> dbUserCat;
    private List<DeckEditDB.DATA_CAT_LEADER_SKILL> dbDataCatLeaderSkill;
    /// <summary>
    /// Index 0 holds null so that each index equals a deck_order from 1 to 4. It is built lazily on
    /// the first redraw.
    /// </summary>
    private List<GameObject> catPosList;
    /// <summary>
    /// Deck tab buttons, one for each deck up to _deckMax, filled in Start.
    /// </summary>
    private List<GameObject> _SelectButton;
    private GameObject _objOrderCursor;
    private DeckEditRemoveButton _compoRemoveButton;
    private int _selectDeckOrder;
    private UILabel _labelLeaderSkillName;
    private UILabel _labelLeaderSkillComment;
    private int _deckMax; // 表示するデッキの最大数
    public int CURRENT_DECK { get; private set; }
    public int CURRENT_ORDER { get; private set; }
    /// <summary>
    /// Write-only. Sets touch on every deck tab and all four slots, including the current tab that
    /// DispDeckUpdate disabled. It leaves the remove button alone.
    /// </summary>
    public bool TOUCH_ENABLE {
        set {
            ////////////////////////////////////////////////////////////////////
            //デッキ又はタウンセレクトボタンのタッチ設定
            for (int i = 0; i < _deckMax; i++ )
            {
                int num = i + 1;
                var name = "deckButton" + num;
                var buttonObj = transform.FindChild(name).gameObject;
                var button = buttonObj.GetComponent<DeckEditDeckSelectButton>();
                button.TOUCH_ENABLE = value;
            }
            ////////////////////////////////////////////////////////////////////
            //スロットボタンのタッチ設定
            for (int i=1;i<=4;i++ )
            {
                var name = "catPos" + i;
                var buttonObj = transform.FindChild(name).gameObject;
                var button = buttonObj.GetComponent<DeckEditCatPosButton>();
                button.TOUCH_ENABLE = value;
            }
        }
    } 

    /// <summary>
    /// Stores references to the caller's lists, not copies, so later changes to those list objects
    /// show up on the next redraw.
    /// </summary>
    public static GameObject Instantiate(GameObject prefab, ref List<DeckEditDB.USER_CAT> dbUC, ref List<DeckEditDB.DATA_CAT_LEADER_SKILL> dbDCLS)
    {
        var obj = UnityEngine.Object.Instantiate(prefab) as GameObject;
        var compo = obj.GetComponent<DeckZone>();

        compo.dbUserCat = dbUC;
        compo.dbDataCatLeaderSkill = dbDCLS;
        compo.catPosList = null;

        // デッキの最大数を取得
        if (LoadDataBase<UserData>.Instance.userData == null)
        {
            compo._deckMax = 2;  // NULL の時はデフォルトの2を代入
        }
        else
        {
            // room_max defaults to 2, and the following line clamps it to the range 2 to 4, so 6
            // becomes 4 and 1 becomes 2.
            compo._deckMax = LoadDataBase<UserData>.Instance.userData.getValue<int>("room_max", 2);
        }
        // 無駄にデッキを表示できてしまうのでその対策
        compo._deckMax = Math.Max(Math.Min(compo._deckMax, 4), 2);
        // CURRENT_DECK stays 0 until Start draws deck 1.
        compo.CURRENT_DECK = 0;
        compo.CURRENT_ORDER = 0;
        // The callbacks are cleared here, so the caller must assign CB_SWAP_CAT and CB_REMOVE_CAT
        // afterwards or swaps and removals do nothing.
        compo.CB_CHANGE_DECK = null;
        compo.CB_SWAP_CAT = null;
        compo.CB_REMOVE_CAT = null;
        return obj;
    }

    private void Awake()
    {
    }

    private void Start()
    {
        // Panel
        var transScale = transform.localScale;
        var transLocalPosition = transform.localPosition;
        var panel = GameObject.Find("Panel").gameObject;
        transform.parent = panel.transform;
        transform.localPosition = transLocalPosition;
        transform.localScale = transScale;

        // Deck select button 
        _SelectButton = new List<GameObject>();
        for (int i=0;i < _deckMax;i++)
        {
            int num = i + 1;
            var name = "deckButton" + num;
            // Tabs deckButton1 to deckButtonN are activated here. Tabs beyond _deckMax keep
            // whatever active state the prefab gave them.
            var obj = transform.FindChild(name).gameObject;
            obj.SetActive(true);
            _SelectButton.Add(obj);
            var compo = obj.GetComponent<DeckEditDeckSelectButton>();
            compo.CB_ACTION = (GameObject objButton) =>
            {
                // The deck number comes from the pressed button's deckID, not from the loop index.
                var compoButton = objButton.transform.GetComponent<DeckEditDeckSelectButton>();
                DispDeckUpdate(compoButton.deckID);
            };
        }
        _objOrderCursor = transform.FindChild("select").gameObject;
        _compoRemoveButton = transform.FindChild("removeButton").gameObject.GetComponent<DeckEditRemoveButton>();
        _compoRemoveButton.CB_ACTION = RemoveDeckCat;


        _labelLeaderSkillName = transform.FindChild("LabelLeaderSkillName").gameObject.GetComponent<UILabel>();
        _labelLeaderSkillComment = transform.FindChild("LabelLeaderSkillComment").gameObject.GetComponent<UILabel>();
        // The first draw sets CURRENT_DECK to 1 and positions the cursor.
        DispDeckUpdate(1);
    }

    private void Update()
    {
    }

    public void UpdateDBUserCat(ref List<DeckEditDB.USER_CAT> db)
    {
        // A null list is ignored and the previous list stays in use.
        if (db != null)
        {
            dbUserCat = db;
        }
    }

    public void DispDeckUpdate(int deckNo)
    {
        CURRENT_DECK = deckNo;

        // SelectBtn
        foreach (var buttonObj in _SelectButton)
        {
            var sp = buttonObj.transform.FindChild("2D Sprite").gameObject.GetComponent<UI2DSprite>();
            var compo = buttonObj.GetComponent<DeckEditDeckSelectButton>();
            // The current deck's tab is drawn on top at depth 2 and made untouchable, so pressing
            // it again does not redraw. The other tabs return to depth 0 and become touchable.
            sp.depth = (deckNo == compo.deckID) ? 2 : 0;
            compo.TOUCH_ENABLE = (deckNo == compo.deckID) ? false : true;
        }

        // Cat pos
        if ( catPosList == null)
        {
            catPosList = new List<GameObject>();
            catPosList.Add(null);  // 空
            catPosList.Add(transform.FindChild("catPos1").gameObject);
            catPosList.Add(transform.FindChild("catPos2").gameObject);
            catPosList.Add(transform.FindChild("catPos3").gameObject);
            catPosList.Add(transform.FindChild("catPos4").gameObject);
        }
        foreach (var posObj in catPosList)
        {
            if (posObj != null)
            {
                var compo = posObj.GetComponent<DeckEditCatPosButton>();
                // Every redraw reassigns the slot callbacks and turns slot touch back on.
                compo.TOUCH_ENABLE = true;
                compo.CB_ACTION = (GameObject obj) =>
                {
                    DeckEditCatPosButton dbutton = obj.GetComponent<DeckEditCatPosButton>();
                    PushDeckCatPos(dbutton.order);
                };
                compo.CB_HOLD_ACTION = (GameObject obj) =>
                {
                    DispInfoCat(obj);
                };

                Transform cat = posObj.transform.FindChild("deckCat");
                if (cat != null)
                {
                    // Destroy only takes effect at the end of the frame, so the old cat is
                    // detached first. Otherwise it would sit beside the new child, which has the
                    // same name, and FindChild or GetComponentInChildren could pick it up.
                    cat.transform.parent = null;
                    Destroy(cat.gameObject);
                }
            }
        }

        DeckEditDB.DATA_CAT_LEADER_SKILL dcls = null;
        // Cat data
        foreach (DeckEditDB.USER_CAT userCat in dbUserCat)
        {
            if (userCat.deck_no == deckNo)
            {
                // Cats in this deck with a deck_order of 0 are counted but not drawn. Any positive
                // order must be between 1 and 4 to index catPosList.
                if (userCat.deck_order > 0)
                {
                    // デッキ配置のにゃんコを表示
                    GameObject deckCatObj = DeckCat.Instantiate(DeckCatPrefab, userCat);
                    deckCatObj.transform.parent = catPosList[userCat.deck_order].transform;
                    deckCatObj.transform.localPosition = Vector3.zero;
                    deckCatObj.transform.localScale = Vector3.one;
                    deckCatObj.name = "deckCat";
                }
                // リーダースキルは配置場所ではなく、１番目の設定中のにゃんコで参照する
                if (userCat.deck_order == 1)
                {
                    // The labels are left blank if no cat holds order 1 or no skill matches its
                    // ID.
                    dcls = GetDataCatLeaderSkill(userCat.cat_leader_skill_id);
                }
            }
        }

        // リーダースキルの表示
        if (dcls == null)
        {
            _labelLeaderSkillName.text = string.Empty;
            _labelLeaderSkillComment.text = string.Empty;
        }
        else
        {
            _labelLeaderSkillName.text = dcls.cat_leader_skill_name;
            _labelLeaderSkillComment.text = dcls.cat_leader_skill_comment;
        }

        // コールバック
        if (CB_CHANGE_DECK != null)
        {
            CB_CHANGE_DECK(this.gameObject);
        }

        // デッキ内のにゃんコ数でリストを更新
        int c = CountCatInDeck(deckNo) + 1;
        if (c >= catPosList.Count)
        {
            c = 0;
        }
        SelectOrder(c);
    }

    private void SelectOrder(int order)
    {
        // Order 0 hides the cursor and leaves CURRENT_ORDER at 0, which PushDeckCatPos reads as
        // nothing selected.
        bool selected = order >= 1 && !(order > catPosList.Count);
        _objOrderCursor.SetActive(selected);
        if (selected)
        {
            _objOrderCursor.transform.localPosition = catPosList[order].transform.localPosition;
        }
        CURRENT_ORDER = order;

        // Removeボタン
        _compoRemoveButton.TOUCH_ENABLE = (GetCatData(CURRENT_DECK, order) == null)
            ? false : true;
        // デッキから意外すると空きへ位置が移動するため、1にゃんコは移動できないようにする
        if (_compoRemoveButton.TOUCH_ENABLE &&  CURRENT_DECK == 1)
        {
            // Remove is touchable only when a cat sits at the selected slot. In deck 1 it is also
            // disabled when that cat is the deck's only one, so one cat in deck 1 leaves the
            // button gray.
            _compoRemoveButton.TOUCH_ENABLE = CountCatInDeck(CURRENT_DECK) > 1;
        }
    }

    private void PushDeckCatPos(int order)
    {
        // Tapping the selected slot deselects it. With cursor on 2, tapping 4 swaps if both slots
        // hold cats, and otherwise just moves the cursor to 4.
        if (CURRENT_ORDER == order)
        {
            // カーソルの位置が押した場所と同じ＞選択解除
            SelectOrder(0);
        }
        else if (CURRENT_ORDER == 0)
        {
            // カーソルが0（選択なし）の状態なので選択
            SelectOrder(order);
        }
        else
        {
            // にゃんコの入れ替え
            var  cat1 = GetCatData(CURRENT_DECK, CURRENT_ORDER);
            var  cat2 = GetCatData(CURRENT_DECK, order);
            if ( cat1 != null && cat2 != null)
            {
                SwapCatOrder(ref cat1, ref cat2);
            }
            else 
            {
                // 空きへ
                SelectOrder(order);
            }
        }
    }

    public void SwapCatOrder(ref DeckEditDB.USER_CAT cat1, ref DeckEditDB.USER_CAT cat2)
    {
        // Without CB_SWAP_CAT nothing happens. The refs are never reassigned, and the redraw moves
        // the cursor back to the first free slot.
        if (CB_SWAP_CAT != null)
        {
            CB_SWAP_CAT(cat1.user_cat_id, cat2.user_cat_id);
            DispDeckUpdate(CURRENT_DECK);
        }
    }

    private void RemoveDeckCat(GameObject obj)
    {
        if (CB_REMOVE_CAT != null)
        {
            // This expects a cat at the current slot, which SelectOrder only allows by making the
            // button touchable when it found one there.
            var cat = GetCatData(CURRENT_DECK, CURRENT_ORDER);
            CB_REMOVE_CAT(cat.user_cat_id);
            DispDeckUpdate(CURRENT_DECK);
        }
        // This overrides what the redraw set, so the button stays disabled until the next
        // SelectOrder.
        _compoRemoveButton.TOUCH_ENABLE = false;
    }

    // 表示中のデッキ中のにゃんコを数える
    private int CountCatInDeck(int deckNo)
    {
        int c = 0;
        foreach (var c1 in dbUserCat)
        {
            // Counts every cat with this deck_no, including those with order 0.
            c += (c1.deck_no == deckNo) ? 1 : 0;
        }
        return c;
    }

    // にゃんコ毎の設定情報
    private DeckEditDB.USER_CAT GetCatData(int deck, int order)
    {
        // Returns the first match, or null if none matches. Order 0 matches cats whose deck_order
        // is 0.
        foreach (var c in dbUserCat)
        {
            if (c.deck_no == deck && c.deck_order == order)
            {
                return c;
            }
        }
        return null;
    }

    // にゃんコ毎のリーダースキル情報
    private DeckEditDB.DATA_CAT_LEADER_SKILL GetDataCatLeaderSkill(int leaderSkillID)
    {
        // Linear search that returns the first skill with the ID, or null.
        foreach (var c in dbDataCatLeaderSkill)
        {
            if (c.cat_leader_skill_id == leaderSkillID)
            {
                return c;
            }
        }
        return null;
    }

    private void DispInfoCat(GameObject obj)
    {
        if (CB_INFO != null)
        {
            var buttonCompo = obj.transform.GetComponent<DeckEditCatPosButton>();
            var deckCompo = obj.GetComponentInChildren<DeckCat>();
            if (deckCompo != null)
            {
                var catID = deckCompo.UserCat.user_cat_id;
 
                // デッキ内のにゃんコ数以下の場所だったら合成できる状態と判定
                if (buttonCompo.order <= CountCatInDeck(CURRENT_DECK))
                {
                    CB_INFO(catID);
                }
            }
        }
    }
}
