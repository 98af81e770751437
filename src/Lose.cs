/*
 * Handles a lost battle. Awake finds BattleMain and plays the lose sound, and Update polls
 * Util.shotTest each frame. The first time that returns true, it builds comma-joined HP, attack
 * and speed strings for every cat, adds raid data, shows loading and sends a "lose" request.
 * battleFinish hides loading and, on code 200, either opens a raid ranking window whose close runs
 * finish, or calls finish directly. finish removes this object and starts the home scene setup.
 */
using UnityEngine;
using System.Collections;

//--
// 敗北処理を行うクラス
//--

public class Lose : MonoBehaviour
{
    /// <summary>
    /// Set on the first hit, so the request is built and sent only once.
    /// </summary>
    private bool execFlg;

    private BattleMain battleMain;

    public GameObject raidRankingPrefab;

    // Use this for initialization
    void Awake()
    {
        battleMain = GameObject.Find("battleMain").GetComponent<BattleMain>();

        UtilSound.playVolumeSE(SEConst.SE_LOSE);
    }

    // Update is called once per frame
    void Update()
    {
        if( execFlg == false )
        {
            bool isHit = Util.shotTest(null, null, 0);
            if(isHit)
            {
                execFlg = true;

                //  API用の文字列
                string catHpStr = string.Empty;
                string catAtkStr = string.Empty;
                string catSpeedStr = string.Empty;
                // -1 is sent for both values when the battle is not a raid.
                int raidHp = -1;
                int raidUserID = -1;
                // Example: three cats with HP 10, 0 and 25 produce "10,0,25"; attack and speed are
                // built the same way in the same order.
                for (int i = 0; i < battleMain.catList.Count; i++)
                {
                    //  1発目以外はカンマ追加
                    if (i != 0)
                    {
                        catHpStr += ",";
                        catAtkStr += ",";
                        catSpeedStr += ",";
                    }

                    //  体力保存
                    catHpStr += battleMain.catList[i].GetComponent<Cat>().hp.ToString();

                    //  攻撃力保存
                    catAtkStr += battleMain.catList[i].GetComponent<Cat>().atk.ToString();

                    //  スピード保存
                    catSpeedStr += battleMain.catList[i].GetComponent<Cat>().speed.ToString();
                }

                //  レイド情報
                if(LoadDataBase<BattleData>.Instance.isRaid)
                {
                    raidHp = LoadDataBase<BattleData>.Instance.raidHp;
                    //  0は戦績未録画扱いになってしまうため、1にして与える処理
                    if(raidHp <= 0)
                    {
                        raidHp = 1;
                    }
                    raidUserID = LoadDataBase<BattleData>.Instance.raidUserID;
                }

                //ローディングを表示
                NowLoading.setVisible(true);

                //　API送信用のパラメータ
                Hashtable loseParam = new Hashtable()
                    {
                        { "uniqueID", SceneBase.UUID },
                        { "starNum", LoadDataBase<BattleData>.Instance.resultStarNum },
                        { "catHpStr", catHpStr },
                        { "catAtkStr", catAtkStr },
                        { "catSpeedStr", catSpeedStr },
                        { "raidHp", raidHp },
                        { "raidUserID", raidUserID },
                        { "battleCnt", battleMain.nowStageCnt }
                    };

                // battleFinish is the callback for this request.
                SceneBase.dbAccesser.loadStart("lose", "Battle", loseParam, battleFinish, true);
            }
        }
    }

    public void battleFinish(DBResult res)
    {
        NowLoading.setVisible(false);

        // On any other code nothing more runs here, and execFlg stays true, so Update does not
        // send the request again.
        if(res.getValue<int>("result_code", 0) == 200)
        {
            DBResult nestRes = res.getNestResult("result");

            if (nestRes != null)
            {
                // The ranking data is stored even when it is null, and its null check decides
                // whether the window opens.
                LoadDataBase<BattleData>.Instance.resultRaidRankingData = nestRes.getNestResult("ResultRaidRankingPoint");
                if (LoadDataBase<BattleData>.Instance.resultRaidRankingData != null)
                {
                    RaidRankingWindow.Instantiate(raidRankingPrefab, () => { finish(); });
                }
                else {
                    finish();
                }
            }
            else
            {
                finish();
            }
        }
    }

    private void finish()
    {
        //  自身削除
        Destroy(gameObject);

        // Destroy takes effect at the end of the frame, so homeInit still runs after it.
        LoadDataBase<HomeData>.Instance.homeInit();
    }
}
