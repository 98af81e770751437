/*
 * Home screen button that heals a cat with a can. Awake caches the HomeMain and the sibling
 * CatHome. exec asks the player to confirm, or offers the shop when no cans remain. useCan sends a
 * "canHeal" request, and canHeal applies the returned HP and can count. _execFlg stays raised
 * while the dialog or the request is pending and is lowered on cancel or when the response
 * arrives.
 */
using UnityEngine;
using System.Collections;

//----------------------------------------------------------------------------
/// <summary>
/// ネコ缶を使って回復する
/// </summary>
public class ButtonUseCan : ButtonBase
{
    private HomeMain homeMain;
    private CatHome cat;

    //----------------------------------------------------------

    public ButtonUseCan()
    {
    }

    protected override void Awake()
    {
        base.Awake();
        // Needs an object named "homeMain" and a sibling named "picParent" that carries CatHome;
        // Awake throws if either is missing.
        homeMain = GameObject.Find("homeMain").GetComponent<HomeMain>();
        cat = this.transform.parent.FindChild("picParent").GetComponent<CatHome>();
    }

    protected override void exec()
    {
        print("hit");
        this._execFlg = true;

        // SE再生
        UtilSound.playVolumeSE(SEConst.SE_OPEN_WINDOW);

        // A can count above 0 leads to the heal confirmation, and anything else to an offer to buy
        // cans; both dialogs pass cancel as the second callback.
        if(homeMain.playerSts.can > 0)
        {
            DialogPopup.popup(
                homeMain.confirmPopupPrefab,
                "猫缶を使って\n" + cat.catName + "を回復するにゃ？",
                "確認",
                new VoidCallback(useCan),
                new VoidCallback(cancel),
                DialogPopup.Type.IIE_HAI
            );
        }
        else
        {
            DialogPopup.popup(
                homeMain.confirmPopupPrefab,
                "猫缶がないのにゃあ\n購入するにゃ？",
                "確認",
                new VoidCallback(gotoShop),
                new VoidCallback(cancel),
                DialogPopup.Type.IIE_HAI
            );
        }
    }

    /// <summary>
    /// 回復リクエスト
    /// </summary>
    public void useCan()
    {
        NowLoading.setVisible(true, false);

        Hashtable param = new Hashtable()
        {
            { "uniqueID", SceneBase.UUID },
            { "deckNo", cat.deckNo },
            { "deckOrder", cat.deckOrder }
        };
        // The loading overlay stays visible until canHeal hides it when the response arrives.
        SceneBase.dbAccesser.loadStart("canHeal", "Home", param, new DBAccessor.OnComplete(this.canHeal), false, false);
    }

    /// <summary>
    /// 回復リクエスト終了時
    /// </summary>
    /// <param name="res"></param>
    public void canHeal(DBResult res)
    {
        this._execFlg = false;

        NowLoading.setVisible(false, false);

        // Reads result.healStatus from the response; a missing value defaults to 0.
        DBResult result = res.getNestResult("result").getNestResult("healStatus");
        int catHP = result.getValue<int>("cat_hp", 0);
        int canNum = result.getValue<int>("can_num", 0);

        UtilSound.playVolumeSE(SEConst.SE_HEAL);
        UtilSound.playVolumeVoice(VoiceConst.VOICE_GRAD, cat.charaID, cat.evolutionStep, false, 0);

        //HPゲージを回復させる
        cat.hpHeal(catHP, "MAX");

        //猫缶の数の表示を変更
        homeMain.setCanNum(canNum);
    }

    /// <summary>
    /// ネコ缶がない人はショップに誘導する処理
    /// </summary>
    public void gotoShop()
    {
        LoadDataBase<ShopData>.Instance.shopInit(ShopMain.Mode.Exchange, null);
    }

    public void cancel()
    {
        this._execFlg = false;
    }
}
