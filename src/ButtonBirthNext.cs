/*
 * Runs a registered finish callback at most once per button, ignoring presses while the object is
 * inactive, while a tutorial is showing, or when the shot test fails.
 */
using UnityEngine;

/// <summary>
/// 猫GET！と名前付け、おうち配置ボタンの統合クラス
/// </summary>
public class ButtonBirthNext : MonoBehaviour
{
	private bool _execFlg = false;
	
	private BirthStatus.OnFinish _callback = null;
	
	/// <summary>
	/// Must be called before exec, because exec calls the callback without a null check.
	/// </summary>
	public void setCallback(BirthStatus.OnFinish callback)
	{
		_callback = callback;
	}

	public void exec()
	{
		//アクティブでない場合は処理しない
		if( !transform.gameObject.activeSelf ) return;

        // チュートリアル中なら処理しない
        if (Tutorial.viewingFlg) return;

        //ボタン処理中だったら処理しない
        if (!Util.shotTest(null, null, 0)) return ;

		//すでに次へが押下されている場合、処理しない
		if( _execFlg ) return;
		
		// Set before the callback runs, so any later press returns early.
		_execFlg = true;
		
		_callback();
    }

    
}
