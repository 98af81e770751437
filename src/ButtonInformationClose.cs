/*
 * Button that closes the information panel, records in PlayerPrefs the highest notice number seen
 * for information id 2, and saves the preferences.
 */
using UnityEngine;

//----------------------------------------------------------------------------
/// <summary>
/// インフォメーションを閉じるボタン
/// </summary>
public class ButtonInformationClose : ButtonBase {

    // ------------------------------------------------------------------------
    // public

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ButtonInformationClose()
    {
    }

	// ------------------------------------------------------------------------
	// protected

	/// <summary>
	/// ボタンの処理
	/// </summary>
	protected override void exec() {
        // SE再生
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_CANCEL);

        this._execFlg = true;
        // Destroy is deferred to the end of the frame, so the bookkeeping below still runs.
        Destroy(base.transform.parent.parent.gameObject);

        //お知らせボタンを押した時の保存処理
        foreach (InfoNoData infoData in LoadDataBase<HomeData>.Instance.infoNoDataList)
        {
            // Only entries with id 2 are recorded; entries with any other id are skipped.
            if (infoData.id == 2)
            {
                // The stored number only grows. For example, a stored 5 and no 7 give 7, while no
                // 3 leaves 5; a missing key reads as 0.
                string infoKey = "info_id_" + infoData.id;
                //一番後ろのデータと同じか小さい場合は書き換えしない
                if (infoData.no > PlayerPrefs.GetInt(infoKey, 0))
                {
                    PlayerPrefs.SetInt(infoKey, infoData.no);
                }
            }
        }

        // Writes the preferences to disk even when nothing changed.
        PlayerPrefs.Save();
    }
}
