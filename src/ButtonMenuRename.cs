/*
 * Home menu button that opens the rename popup through StartMain.popup, passing the StartMain
 * prefab, true and the current PlayerName, then closes the enclosing HomeMenu.
 */
using UnityEngine;

//----------------------------------------------------------------------------
/// <summary>
/// 名前変更画面を開く
/// </summary>
public class ButtonMenuRename : ButtonBase {
    public StartMain prefab;
    /// <summary>
    /// Set from outside before a press; if it is left unset, null is passed to the popup.
    /// </summary>
    public string PlayerName { get; set; }

    // ------------------------------------------------------------------------
    // public

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ButtonMenuRename() {
    }

    // ------------------------------------------------------------------------
    // protected

    /// <summary>
    /// ボタンの処理
    /// </summary>
    protected override void exec() {
        this._execFlg = true;

        // SE再生
        UtilSound.playVolumeSE(SEConst.SE_OPEN_WINDOW);

        StartMain.popup(prefab, true, this.PlayerName);

        //閉じる処理
        Destroy(gameObject.GetComponentInParent<HomeMenu>().gameObject);
    }
}
