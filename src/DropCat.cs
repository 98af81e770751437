/*
 * Drives a dropped cat icon from spawn to pickup. It shows a sprite chosen by color and rarity,
 * adds a silver or gold effect for R or SR rarity, and on moveStart flies to a fixed point and
 * fades out. After the flight it tells BattleMain to update the drop count and destroys itself.
 * While the BATTLE_DROP tutorial is enabled, Start sets the static BattleMain.pauseFlg, and
 * moveStart shows the tutorial first; the tutorial's callback clears the flag and records
 * completion before the flight starts.
 */
using UnityEngine;
using System.Collections;

//---
//
// ドロップした猫に付与するスクリプト
//
//---

public class DropCat : MonoBehaviour {

    private readonly Vector3 MOVE_DEST_POS = new Vector3(2.55f, 1.95f); // 飛んでいく相手の位置
    /// <summary>
    /// Duration in seconds, used both for the iTween move and for the coroutine wait, so the object
    /// is destroyed as the flight ends.
    /// </summary>
    private const float MOVE_FRAME_TIME = 0.5f;                 // 飛んでいく時間
    public GameObject silverPrefab;
    public GameObject goldPrefab;
    public GameObject tutorialPrefab;
	
	private Sprite[] spriteAnime;
	private Vector3 atkMoveSpeed;
    private Transform pic;
    private DropStatus sts;
    private BattleMain battleMain;

    public void setSts(DropStatus dropStatus) { sts = dropStatus;}

    /// <summary>
    /// Use this instead of plain Instantiate so sts is set before Start reads it; Awake runs before
    /// setSts and does not touch sts.
    /// </summary>
    public static GameObject Instantiate(GameObject prefab, Vector3 pos, DropStatus dropStatus)
    {
        GameObject o = Instantiate(prefab, pos, Quaternion.identity) as GameObject;
        DropCat spawn = o.transform.gameObject.GetComponent<DropCat>();
        spawn.setSts(dropStatus);

        return o;
    }

	// Use this for initialization
	void Awake () {
        pic = transform.FindChild("pic");
        GameObject battleMainObj = GameObject.Find("battleMain");
        if(battleMainObj != null){
            battleMain = battleMainObj.GetComponent<BattleMain>();
        }
        // Awake runs inside Instantiate, so this 0.4 rise is added on top of the spawn position
        // the caller passed in.
        transform.Translate(0, 0.4f, 0);
	}

    void Start()
    {
        // 猫画像、背景画像の設定
        Util.getDropCatSprite(sts.color, sts.rarity, (Sprite sp) => {
            pic.GetComponent<SpriteRenderer>().sprite = sp;
        });

        // エフェクト設定
        switch (sts.rarity)
        {
            case RarityConst.RARITY_R:
                GameObject silverEffect = Instantiate(silverPrefab) as GameObject;
                // Parenting the effect makes it follow the cat and be destroyed together with it.
                silverEffect.transform.parent = transform;
                silverEffect.transform.position = transform.position;
                break;
            case RarityConst.RARITY_SR:
                GameObject goldEffect = Instantiate(goldPrefab) as GameObject;
                goldEffect.transform.parent = transform;
                goldEffect.transform.position = transform.position;
                break;
        }

        // チュートリアル
        if( Tutorial.getEnable( TutorialState.BATTLE_DROP ) ){
            // The pause stays on until the tutorial callback in moveStart clears it.
            BattleMain.pauseFlg = true;
        }
    }

	// Update is called once per frame
	void Update () {
	
	}

    public void moveStart()
    {
        if (Tutorial.getEnable(TutorialState.BATTLE_DROP))
        {
            Tutorial.Instantiate(tutorialPrefab, TutorialState.BATTLE_DROP, delegate()
            {
                BattleMain.pauseFlg = false;

                // 次回は起動しないようにする
                PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.BATTLE_DROP), 1);
                // Save writes the completion flag to disk immediately instead of waiting for the
                // application to quit.
                PlayerPrefs.Save();

                //ドロップ猫は動かす
                iTween.MoveTo(gameObject, MOVE_DEST_POS, MOVE_FRAME_TIME);
                StartCoroutine("waitMove");
                transform.FindChild("pic").animation.Play("smallFadeOut");
            }, TutorialCtrlState.TUTORIAL_SHOT_NO_OTHER);
        }
        else
        {
            iTween.MoveTo(gameObject, MOVE_DEST_POS, MOVE_FRAME_TIME);
            StartCoroutine("waitMove");
            transform.FindChild("pic").animation.Play("smallFadeOut");
        }
    }

    private IEnumerator waitMove()
    {
        yield return new WaitForSeconds(MOVE_FRAME_TIME);
        // This needs battleMain, which Awake only sets when an object named "battleMain" exists.
        battleMain.updateDropNum();
        Destroy(gameObject);
    }

}
