/*
 * Loads the accessory gacha screen's state from the server and then moves to that scene.
 * accessoryGachaInit shows the loading overlay and sends the "init" request. Its callback,
 * gotoAccessoryGacha, copies each value from the nested "result" into the public fields, rebuilds
 * the banner list, and queues the scene change as a task. attachAccessory is used on its own: it
 * places accessory sprites as children of a given transform, on the same layer and sorting layer
 * as another transform.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AccessoryGachaData : LoadDataBase<AccessoryGachaData>
{
    public bool normalGachaEnable;          //ノーマルガチャが引けるかどうか
    /// <summary>
    /// Starts at 999, but gotoAccessoryGacha overwrites it with the response value using 0 as the
    /// fallback, so the 999 only applies before the first load.
    /// </summary>
    public int oneNeedFishNum = 999;       //ハイレアガチャ単発に必要な魚の数
    public int multiNeedFishNum = 999;     //ハイレアガチャ10連に必要な魚の数
    public int haveFishNum;                 //所持魚数
    public int haveAccessoryNum;            //所持アクセサリ数
    public int accessoryNumMax;             //所持アクセサリ上限
    public string normalGachaTitle;         //ノーマルガチャの名前
    public string normalGachaRarity;        //ノーマルガチャのレアリティ
    public string rareGachaOneTitle;        //ハイレアガチャ単発の名前
    public string rareGachaMultiTitle;      //ハイレアガチャ10連の名前

    public List<BannerData> bannerDataList; //アクセサリガチャのバナーリスト

    // アクセ画面の初期化処理
    public void accessoryGachaInit()
    {
        // The overlay stays up across the request; gotoAccessoryGacha sets it visible again and
        // never hides it itself.
        NowLoading.setVisible(true, true);
        NowLoading.fadeIn();

        Hashtable query = new Hashtable() {
			{"uniqueID", SceneBase.UUID},
       	};
        // スレッドでAPIにリクエストを出す
        SceneBase.dbAccesser.loadStart("init", "AccessoryGacha", query, gotoAccessoryGacha);
    }

    // ロード完了後のコールバック
    public void gotoAccessoryGacha(DBResult res)
    {
        DBResult result = res.getNestResult("result");
        // The second argument of each getValue is the fallback value (false, 0 or null), not the
        // field's initial value.
        normalGachaEnable = result.getValue<bool>("normal_gacha_enable", false);
        haveFishNum = result.getValue<int>("fish_num", 0);
        oneNeedFishNum = result.getValue<int>("rare_gacha_one_need_fish", 0);
        multiNeedFishNum = result.getValue<int>("rare_gacha_multi_need_fish", 0);
        haveAccessoryNum = result.getValue<int>("have_accessory_num", 0);
        accessoryNumMax = result.getValue<int>("accessory_num_max", 0);
        normalGachaTitle = result.getValue<string>("normal_gacha_title", null);
        normalGachaRarity = result.getValue<string>("normal_gacha_rarity", null);
        rareGachaOneTitle = result.getValue<string>("rare_gacha_one_title", null);
        rareGachaMultiTitle = result.getValue<string>("rare_gacha_multi_title", null);
        //バナー情報を保存
        SetupBanner((List<object>)result["BannerData"]);

        // The scene change runs as a single task that calls task.delete() on itself right after
        // moveScene; exec below starts it.
        TaskAsset task = new TaskAsset();

        task.add(() =>
        {
            SceneBase.moveScene("accessoryGacha");
            task.delete();
        });

        NowLoading.setVisible(true, true);
        task.exec();

    }

    /// <summary>
    /// Each entry must hold accessory_id, pos_x and pos_y. Positions are integers in hundredths, so
    /// a pos_x of 150 becomes a local x of 1.5. Sprites arrive through a callback, so each child
    /// object is created inside that callback rather than in the loop.
    /// </summary>
    public void attachAccessory(List<object> accessoryData, Transform parent, Transform pic, float scale)
    {
        // The name suffix counts down from the entry count, so three entries are named accessory3,
        // accessory2 and accessory1.
        int i = accessoryData.Count;
        foreach (Dictionary<string, object> data0 in accessoryData)
        {
            //アクセサリのIDから画像を取得して、猫の上にアタッチする
            int acc_id = int.Parse(data0["accessory_id"].ToString());
            float posX = int.Parse(data0["pos_x"].ToString()) / 100f;
            float posY = int.Parse(data0["pos_y"].ToString()) / 100f;

            //名前が被らない事の保険（基本的にはないが、重複した場合に完全に表示が一致するのを多少でも防ぐ）のため連番をくっつける
            string name = "accessory" + i;
            --i;  //連番用

            Util.getAccessorySprite(acc_id, (Sprite obj) =>
            {
                // name, posX and posY are declared inside the loop body, so each callback captures
                // its own entry's values.
                GameObject tempObj0 = new GameObject(name);
                SpriteRenderer spriteRenderer0 = tempObj0.AddComponent<SpriteRenderer>();
                spriteRenderer0.sprite = obj;
                tempObj0.transform.parent = parent.transform;
                tempObj0.AddComponent<AccessorySortOrder>();
                tempObj0.transform.localPosition = new Vector3(posX, posY);
                tempObj0.transform.localScale = new Vector3(scale, scale);
                // The accessory copies the layer and sorting layer of pic, which need not be the
                // same object as parent.
                tempObj0.gameObject.layer = pic.gameObject.layer;
                tempObj0.transform.renderer.sortingLayerName = pic.transform.renderer.sortingLayerName;
            }, "m");
        }
    }

    /// <summary>
    /// A null list does nothing and keeps any earlier banners. Otherwise the list on the shared
    /// Instance, which is not necessarily this object, is replaced with one BannerData per entry.
    /// </summary>
    private void SetupBanner(List<object> resultBannerData)
    {
        if (resultBannerData != null)
        {
            LoadDataBase<AccessoryGachaData>.Instance.bannerDataList = new List<BannerData>();

            foreach (object o in resultBannerData)
            {
                // Each entry must be a dictionary that holds both banner_url and destination_url;
                // a missing key throws KeyNotFoundException.
                Dictionary<string, object> banner = (Dictionary<string, object>)o;
                BannerData bannerData = new BannerData(banner["banner_url"].ToString(), banner["destination_url"].ToString());
                LoadDataBase<AccessoryGachaData>.Instance.bannerDataList.Add(bannerData);
            }
        }
    }


}
