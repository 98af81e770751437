/*
 * Fills the capture result panel from one detection: colour name, star row, notice text, and
 * either the fish cost breakdown or the count of self-camera tickets. setData is the single entry
 * point. It also picks the single or multi-shot caption from CameraMain.cameraMultiMode and which
 * confirm button shows from the HomeData ticket count.
 */
using UnityEngine;

public class SceneDetectResult : MonoBehaviour {
    public UILabel labelColor;               // 猫ガチャ画面　左上	| 毛皮色
    public Stars stars;                      // 猫ガチャ画面　左上   | ★の数
    public UI2DSprite colorQuesttion;        // 猫ガチャ画面　左上   | 「？」表記

    public UILabel labelFishCost;			 // 猫ガチャ画面　下方   | お魚減る前の値
    public UILabel labelFishNow;			 // 吹き出し左上			| お魚減る後の値
    public UILabel labelFishAfter;			 // 吹き出し左上			| 所持しているお魚

    public UILabel labelNotice;				 // 吹き出し左下			| 猫ガチャメッセージ
    public UILabel labelNumToday;			 // ガチャ券かぞえ
    //confirm window
    public GameObject confirmWindow;
    public GameObject normalStr;
    public GameObject multiStr;
    public GameObject selectConfirm;
    public GameObject closeConfirm;

    public void setData(string color, int starCount, int fishCost, int fishNow)
    {
        // The literal unanalysable marker is replaced by an empty string and the question-mark
        // sprite shows instead; that empty string later selects the special five-star notice.
        if (color == "解析不能")
        {
			color = string.Empty;
            colorQuesttion.gameObject.SetActive(true);
        }
        else
        {
            colorQuesttion.gameObject.SetActive(false);
        }
        
        labelColor.text = color;

		stars.setNumStars (starCount);
		
		// A positive cost marks the fish-paid mode; zero or a negative value shows the ticket
		// counter instead.
		if (fishCost > 0) {//猫カメラガチャの時
			labelFishCost.text			= fishCost.ToString();
			labelFishNow.text			= fishNow.ToString();
			// Fish left after paying, e.g. fishNow 30 and fishCost 10 show 20.
			labelFishAfter.text			= (fishNow - fishCost).ToString();
			labelFishCost.gameObject.SetActive (true);
			labelFishNow.gameObject.SetActive (true);
			labelFishAfter.gameObject.SetActive (true);
			labelNumToday.gameObject.SetActive (false);
		}else{//自分カメラガチャの時
			labelFishCost.gameObject.SetActive (false);
			labelFishNow.gameObject.SetActive (false);
			labelFishAfter.gameObject.SetActive (false);
			labelNumToday.gameObject.SetActive (true);
			labelNumToday.text 			= LoadDataBase<HomeData>.Instance.SelfCameraGachaNum.ToString ();
		}

        // Star counts outside 1 to 5 match no case and leave the notice text as it was.
        switch (starCount)
        {
            case 1:
                labelNotice.text = CameraMain.CAMERA_NOTICE_1;
                break;
            case 2:
				labelNotice.text = CameraMain.CAMERA_NOTICE_2;
                break;
            case 3:
				labelNotice.text = CameraMain.CAMERA_NOTICE_3;
                break;
            case 4:
				labelNotice.text = CameraMain.CAMERA_NOTICE_4;
                break;
            case 5:
                // Five stars with an unreadable colour get CAMERA_NOTICE_100 rather than the
                // normal five-star notice.
                if (color != string.Empty)
				{
					labelNotice.text = CameraMain.CAMERA_NOTICE_5;
                }
                else
                {
					labelNotice.text = CameraMain.CAMERA_NOTICE_100;
                }
                break;
        }
		
		// Same shared flag that makes TakePhotoButton play the multi-shot effect.
		if (CameraMain.cameraMultiMode == true)
		{
			normalStr.SetActive(false);
			multiStr.SetActive(true);
		}
		else
		{	
			normalStr.SetActive(true);
			multiStr.SetActive(false);
		}

        // With tickets left the select button shows; at zero or below only the close button does.
        if (LoadDataBase<HomeData>.Instance.SelfCameraGachaNum > 0)
        {
            selectConfirm.SetActive(true);
            closeConfirm.SetActive(false);
        }
        else
        {
            selectConfirm.SetActive(false);
            closeConfirm.SetActive(true);
        }
    }
}
