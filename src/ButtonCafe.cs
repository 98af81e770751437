/*
 * On press, plays the short button sound and opens the café menu for the assigned cat, passing
 * along the user and master cat data.
 */
using System;
using UnityEngine;

public class ButtonCafe : ButtonBase
{
    public GameObject cafeWindowPrefab;

    public Action startCallBackFunc;

    public Action endCallBackFunc;

    public Action startEffectFunc;

    public Action endEffectFunc;

    public DeckEditDB.USER_CAT userCatData;

    public DeckEditDB.DATA_CAT catData;


    protected override void exec()
    {
        base.exec();

        UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);

        openCafeMenu();
    }

    //ねこメニュー起動
    public void openCafeMenu()
    {
        // The four callbacks are assigned through the cafeMenuController type before Instantinate
        // is called, so they are in place when the window is built, and they replace whatever
        // another button set earlier.
        cafeMenuController.startCallBackFunc = startCallBackFunc;

        cafeMenuController.endCallBackFunc = endCallBackFunc;

        cafeMenuController.startEffectFunc = startEffectFunc;

        cafeMenuController.endEffectFunc = endEffectFunc;

        cafeMenuController.Instantinate(cafeWindowPrefab, userCatData, catData);
    }
}
