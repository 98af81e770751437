/*
 * Drives a dropped item icon the same way a dropped cat works, but without any tutorial step. It
 * is spawned with its DropItemStatus, shows a sprite chosen only by rarity, and adds a silver or
 * gold effect for R or SR rarity. moveStart flies it to a fixed point for half a second and fades
 * out its "pic" child. After that it updates BattleMain's drop count and destroys itself.
 */
using UnityEngine;
using System.Collections;

//---
//
// ドロップしたアイテムに付与するスクリプト
//
//---

public class DropItem : MonoBehaviour {

    private readonly Vector3 MOVE_DEST_POS = new Vector3(2.55f, 1.95f); // 飛んでいく相手の位置
    private const float MOVE_FRAME_TIME = 0.5f;                 // 飛んでいく時間
    public GameObject silverPrefab;
    public GameObject goldPrefab;

    private Transform pic;
    private DropItemStatus sts;
    private BattleMain battleMain;

    public void setSts(DropItemStatus dropStatus) { sts = dropStatus; }

    /// <summary>
    /// Sets sts before Start runs, because Start reads sts.rarity straight away.
    /// </summary>
    public static GameObject Instantiate(GameObject prefab, Vector3 pos, DropItemStatus dropStatus)
    {
        GameObject o = Instantiate(prefab, pos, Quaternion.identity) as GameObject;
        DropItem spawn = o.transform.gameObject.GetComponent<DropItem>();
        spawn.setSts(dropStatus);

        return o;
    }

    // Use this for initialization
    void Awake()
    {
        pic = transform.FindChild("pic");
        GameObject battleMainObj = GameObject.Find("battleMain");
        if (battleMainObj != null)
        {
            battleMain = battleMainObj.GetComponent<BattleMain>();
        }
        // Awake runs inside Instantiate, so the item ends up 0.4 units above the requested spawn
        // position.
        transform.Translate(0, 0.4f, 0);
    }

    void Start()
    {
        // アイテム画像、背景画像の設定
        Util.getDropItemSprite(sts.rarity, (Sprite sp) => {
            pic.GetComponent<SpriteRenderer>().sprite = sp;
        });

        // エフェクト設定
        switch (sts.rarity)
        {
            case RarityConst.RARITY_R:
                GameObject silverEffect = Instantiate(silverPrefab) as GameObject;
                // Assigning the parent keeps the world position, so the effect stays centred on
                // the item whether it is moved before or after parenting.
                silverEffect.transform.position = transform.position;
                silverEffect.transform.parent = transform;
                break;
            case RarityConst.RARITY_SR:
                GameObject goldEffect = Instantiate(goldPrefab) as GameObject;
                goldEffect.transform.position = transform.position;
                goldEffect.transform.parent = transform;
                break;
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void moveStart()
    {
        // The move and the coroutine share MOVE_FRAME_TIME, so destruction comes when the flight
        // ends; the fade is a separate clip played on "pic".
        iTween.MoveTo(gameObject, MOVE_DEST_POS, MOVE_FRAME_TIME);
        StartCoroutine("waitMove");
        transform.FindChild("pic").animation.Play("smallFadeOut");
    }

    private IEnumerator waitMove()
    {
        yield return new WaitForSeconds(MOVE_FRAME_TIME);
        // battleMain is only set in Awake when a "battleMain" object was found.
        battleMain.updateDropNum();
        Destroy(gameObject);
    }

}
