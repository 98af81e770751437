/*
 * On press, plays the short button sound and asks the scene's single cafeMenuController to open
 * the order popup for this button's order type.
 */

public class ButtonCafeMenuOrder : ButtonBase
{
    /// <summary>
    /// 猫の店メニューにて、ボタン、チェックボタンが押された場合の注文タイプ
    /// </summary>
    public ButtonCafeMenuOrder.CatCafeOrderType m_OrderType = ButtonCafeMenuOrder.CatCafeOrderType.DamageUp;


    protected override void exec()
    {
        base.exec();

        UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);

        //猫メニュー起動中の処理
        SingletonSceneLocalObject<cafeMenuController>.Instance.openOrderPopup(m_OrderType);
    }

    /// <summary>
    /// 猫の店メニューにて、ボタン、チェックボタンのタイプ
    /// </summary>
    public enum CatCafeOrderType
    {
        /// <summary>
        /// 攻撃UP
        /// </summary>
        DamageUp = 1,

        /// <summary>
        /// 個数UP
        /// </summary>
        CountPlus,

        /// <summary>
        /// 防御UP
        /// </summary>
        DefenseUp
    }
}
