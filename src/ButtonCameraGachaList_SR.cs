/*
 * Shows the camera gacha item list from listPrefab after a short click sound.
 */
using UnityEngine;


/// <summary>
/// カメラガチャのSRアイテム一覧リストを表示するボタンクラス
/// </summary>

public class ButtonCameraGachaList_SR : ButtonBase
{

    public GameObject listPrefab;

    public ButtonCameraGachaList_SR()
    {
    }

    protected override void exec()
    {
        UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
        
        // The fifth argument is true here; the Rare button passes false.
        cameraGachaListController.Instantinate(listPrefab, 0, 4,1, true, false);

    }

}
