/*
 * Shows the camera gacha item list from listPrefab after a short click sound.
 */
using UnityEngine;


/// <summary>
/// カメラガチャのRareアイテム一覧リストを表示するボタンクラス
/// </summary>

public class ButtonCameraGachaList_Rare : ButtonBase
{

    public GameObject listPrefab;

    public ButtonCameraGachaList_Rare()
    {
    }

    protected override void exec()
    {
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
        
        // Matches the SR button's call except the fifth argument, which is false here.
        cameraGachaListController.Instantinate(listPrefab, 0, 4, 1, false, false );

    }

}
