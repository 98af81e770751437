/*
 * Static helpers for a Unity game: a parser that turns a list of row dictionaries into an id-keyed
 * table, builders for asset names and scenario URLs, sprite loaders, single-pointer hit tests,
 * share links and OS version parsing. Each sprite loader pads ids with fillZero into an asset
 * name, picks an asset-bundle type, and hands both to SpriteManager or GameObjectManager. In the
 * callback it cuts the loaded texture into one or more sprites and passes them to the caller's
 * delegate. The hit tests read touch input first and fall back to the mouse only when no finger is
 * down, raycast from a camera, and compare the nearest hit with a given collider. They share
 * static state: an enable flag with a collider-name filter, last-hit collider names, and
 * per-gesture positions and counters kept between calls, so their results depend on being called
 * repeatedly across frames.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>
/// Every member is static, so all callers share the hit-test fields below.
/// </summary>
public class Util {

    // tapTest's results: nothing, a touch held on the collider, a release (as TouchConst)
    public enum TapState { NONE, DOWN, UP }

    //呼ばれた時の水平方向移動方向
    private static SwipeDirection preSts;

    private static Dictionary<string, int> ly;


    /// <summary>
    /// Fix the parse table.
    /// </summary>
    /// <param name="dbresult">リストでレスポンスが帰って来た時のパーサ</param>
    /// <param name="keyName">指定したキーが取れる</param>
    public static Dictionary<int, T> fixParseTable<T>(object dbresult, string keyName = "") where T : DataStore, new()
    {
        //取ってきた値をListに変更
        List<object> list = (List<object>)dbresult;

        // Rows are cast straight to List<object> and Dictionary<string, object>, so any other
        // shape throws InvalidCastException, and an empty list yields an empty table. When two
        // rows resolve to the same index, the later row overwrites the earlier one.
        Dictionary<int, T> ret = new Dictionary<int, T>();

        //Listの値を取りながら繰り返し
        foreach (object o in list)
        {
            //一行取り出したよ
            Dictionary<string, object> nowOne = (Dictionary<string, object>)o;

            // Each row gets a fresh T filled by storeValue before its index is read, so the stored
            // object holds the whole row, key column included.
            T dataStore = new T();
            dataStore.storeValue(nowOne);

            // Stays 0 if keyName names a column the row lacks, so all such rows collide on key 0.
            int index = 0;

            //nowOneの値を繰り返す
            //KeyValuaePairは構造体
            foreach (KeyValuePair<string, object> oo in nowOne)
            {
                //keyNameが空文字の場合
                if (keyName == string.Empty)
                {
                    //indexが0 の場合
                    if (index == 0)
                    {
                        // With no keyName, the first entry the dictionary enumerates supplies the
                        // key; a row enumerated as id 12 then name is stored under 12. int.Parse
                        // on ToString throws if that value is not an integer.
                        index = int.Parse(oo.Value.ToString());
                        break;
                    }
                }
                //指定したKeyだった場合
                else
                {
                    if (oo.Key == keyName)
                    {
                        // With keyName cat_id and a row whose cat_id is 305, the row is stored at
                        // 305 wherever that column sits in the row.
                        index = int.Parse(oo.Value.ToString());
                        break;
                    }
                }
            }

            //値つっこみ
            ret[index] = dataStore;
            nowOne = null;
            dataStore = null;
        }

        return ret;
    }

    /// <summary>
    /// Both overloads discard their arguments, so calls to debugLog produce no output.
    /// </summary>
    public static void debugLog(object message)
    {
    }

    public static void debugLog(object message, UnityEngine.Object context)
    {
    }

    /// <summary>
    /// ストーリー関連
    /// <summary>
    public static string getScenarioTsvURL(int stageID, bool isEpilogue = false)
    {
        string scenarioTsvPath = string.Empty;
        if (!isEpilogue)
        {
            scenarioTsvPath = "prologue";
        }
        else
        {
            scenarioTsvPath = "epilogue";
        }

        // With stageID 3 and isEpilogue true this gives UTAGE_TSV_URL +
        // "/epilogue/stage_3/Boot.tsv"; unlike the sprite names, the stage number is not
        // zero-padded.
        return Environment.UTAGE_TSV_URL + "/" + scenarioTsvPath + "/stage_" + stageID + "/Boot.tsv";
    }

    public static string getScenarioResourceURL()
    {
        // Only appends a trailing slash to the resource base so callers can concatenate relative
        // paths onto it.
        return Environment.UTAGE_RESOURCE_URL + "/";
    }


    /// <summary>
    /// スプライトの取得
    /// </summary>

    public static void getRewardSprite(Action<Sprite> func, int type, int id = 0, string size = "s")
    {
        string spriteName = string.Empty;
        // ASSETBUNDLE_MAX_NUM is only a starting value; every switch branch overwrites it.
        LoadAssetBundle.AssetBundleType beLoadType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_MAX_NUM;
        switch ((RewardTypeConst)type)
        {
            case RewardTypeConst.REWARD_TYPE_CAT:
                int verNum = LoadAssetBundle.getVerByCatID(id);
                // Cat icons live in a versioned bundle: the enum value is offset from
                // ASSETBUNDLE_THREE_D_CAT_DB by verNum - 1, so version 1 maps to that member and
                // version 2 to the next one. This depends on the versioned members being
                // consecutive in the enum.
                beLoadType = (LoadAssetBundle.AssetBundleType)((int)LoadAssetBundle.AssetBundleType.ASSETBUNDLE_THREE_D_CAT_DB + verNum - 1);

                // Id 42 gives icon/m/cat_icon_m_00042; getCatIdFromRewardSprite strips this prefix
                // back off.
                spriteName = "icon/m/cat_icon_m_" + fillZero(id, 5);
                break;

            case RewardTypeConst.REWARD_TYPE_BELL:
            case RewardTypeConst.REWARD_TYPE_GOLDBELL:
            case RewardTypeConst.REWARD_TYPE_FISH:
            case RewardTypeConst.REWARD_TYPE_CAN:
            case RewardTypeConst.REWARD_TYPE_CAT_HAVE_NUM:
            case RewardTypeConst.REWARD_TYPE_ACCESSORY_HAVE_NUM:
            case RewardTypeConst.REWARD_TYPE_GOHOUBI_SET:
            case RewardTypeConst.REWARD_TYPE_RANKING_SET:
                beLoadType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPRITE;
                // This group shares one icon per type and does not use id; type 2, for example,
                // gives item/128/reward_m_002.
                spriteName = "item/128/reward_m_" + fillZero(type, 3);
                break;

            case RewardTypeConst.REWARD_TYPE_ITEM:
            case RewardTypeConst.REWARD_TYPE_ROOM:
                beLoadType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPRITE;
                // Items and rooms vary by id as well: type 6 with id 1 gives
                // item/128/reward_m_006_01.
                spriteName = "item/128/reward_m_" + fillZero(type, 3) + "_" + fillZero(id, 2);
                break;

            case RewardTypeConst.REWARD_TYPE_ACCESSORY:
                // spriteName stays empty here because accessories are loaded by getAccessorySprite
                // further down.
                beLoadType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_ACCESSORY_ICON;
                break;
            default:
                // Unknown types get the same per-type icon name as the currency group.
                beLoadType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPRITE;
                spriteName = "item/128/reward_m_" + fillZero(type, 3);
                break;
        }

        // Every branch but the accessory one loads through SpriteManager and wraps the whole
        // texture as one centred sprite.
        if (beLoadType != LoadAssetBundle.AssetBundleType.ASSETBUNDLE_ACCESSORY_ICON)
        {
            SpriteManager.GetInstance().Register(beLoadType, spriteName, (tex) =>
            {
                Sprite sprite = new Sprite();
                sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));

                func(sprite);
            });
        }
        else if (beLoadType == LoadAssetBundle.AssetBundleType.ASSETBUNDLE_ACCESSORY_ICON)// しっぽ
        {
            // Accessory rewards always use the small icon set.
            getAccessorySprite(id, (spr) =>
            {
                func(spr);
            }, "s");
        }

    }

    public static int getCatIdFromRewardSprite(Texture2D tex)
    {
        int id = 0;
        // Strips the icon prefix from the texture name: cat_icon_m_00042 becomes 00042 and parses
        // to 42. A name with any other leftover text makes int.Parse throw FormatException.
        string idStr = tex.name.Replace("cat_icon_m_", string.Empty);
        id = int.Parse(idStr);

        return id;
    }

    public static void getBaseCatSprite(int id, int color, Action<Sprite[]> func)
    {
        LoadAssetBundle.AssetBundleType beLoadType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_BASE_CAT;

        // The base sheet is chosen by cat id, for example cat_00007.
        string spriteName = "cat_" + fillZero(id, 5);

        // When Environment.APRILFOOL_FLG is 1 and the local clock's month and day both match the
        // checks below, the sheet is chosen by color instead of id; color 3 gives sp_cat_03.
        if (Environment.APRILFOOL_FLG == 1)
        {
            if (System.DateTime.Now.Month == 4)
            {
                if (System.DateTime.Now.Day == 1)
                {
                    spriteName = "sp_cat_" + fillZero(color, 2);
                }
            }
        }

        // The loaded sheet is cut into a 5 by 4 grid of 204-pixel cells, read left to right and
        // then top to bottom. That gives 20 frames, and a frame's index is h * 5 + w.
        SpriteManager.GetInstance().RegisterNoCache(beLoadType, spriteName, (tex) =>
        {
            List<Sprite> sprites = new List<Sprite>();
            Sprite sprite = new Sprite();

            // 分割して取る場合
            int __widht = 204;
            for (int h = 0; h < 4; h++)
                for (int w = 0; w < 5; w++)
                {
                    // Texture coordinates start at the bottom-left, so row h is found by counting
                    // down from the top: for h = 1 and w = 2 the cell starts at x = 408, y =
                    // tex.height - 408. The pivot sits at the bottom centre of each frame.
                    sprite = Sprite.Create(tex, new Rect(0 + (__widht * w), tex.height - __widht - (__widht * h), __widht, __widht), new Vector2(0.5f, 0f));
                    sprites.Add(sprite);
                }

            func(sprites.ToArray());
            sprites.Clear();
        });
    }

    public static void getBigCatSprite(int id, Action<Sprite[]> func)
    {
        int __widht = 256;
        // Cut the same way as the base sheet, but as a 4 by 4 grid of 256-pixel cells (16 frames).
        // Each frame is 255 pixels tall, one less than its cell, so the cell's topmost pixel row
        // is left out.
        SpriteManager.GetInstance().RegisterNoCache(LoadAssetBundle.AssetBundleType.ASSETBUNDLE_BIG_CAT, "cat_c_" + fillZero(id, 5), (tex) =>
        {
            List<Sprite> sprites = new List<Sprite>();
            Sprite sprite = new Sprite();
            for (int h = 0; h < 4; h++)
                for (int w = 0; w < 4; w++)
                {
                    sprite = Sprite.Create(tex, new Rect(0 + (__widht * w), tex.height - __widht - (__widht * h), __widht, __widht - 1), new Vector2(0.5f, 0f));
                    sprites.Add(sprite);
                }
            func(sprites.ToArray());
            sprites.Clear();
        });
    }

    //にゃんこが猫缶開けた演出用（にゃんこのエスケープシーケンス）
    public static void getEscapeCatSprite(int id, Action<Sprite[]> func)
    {
        int __widht = 128;
        // Reads a single top row of four 128-pixel frames, each with a bottom-centre pivot.
        SpriteManager.GetInstance().Register(LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPLIT, "escape/cat_escape_" + fillZero(id, 5), (tex) =>
        {
            List<Sprite> sprites = new List<Sprite>();
            Sprite sprite = new Sprite();
            for (int h = 0; h < 1; h++)
                for (int w = 0; w < 4; w++)
                {
                    sprite = Sprite.Create(tex, new Rect(0 + (__widht * w), tex.height - __widht - (__widht * h), __widht, __widht), new Vector2(0.5f, 0f));
                    sprites.Add(sprite);

                }
            func(sprites.ToArray());
            sprites.Clear();
        });
    }

    //入手画面の表示用（色違いをまとめて一枚の画像に書き出してごりごり切り取るほうが半返しでやすくていいかなーって思い、去年できなかったけど分割して表示）
    public static void getDropCatSprite(CatColorConst color, RarityConst rarity, Action<Sprite> func)
    {
        SpriteManager.GetInstance().Register(LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPLIT, "drop/cat_drop_" + fillZero((int)color, 5), (tex) =>
        {
            int __width = 64;
            Sprite sprite = new Sprite();
            // Takes one 64-pixel cell from the top row, with the column chosen by rarity - 1:
            // rarity 1 takes x = 0 and rarity 3 takes x = 128. The sheet itself is chosen by
            // color, padded to five digits.
            sprite = Sprite.Create(tex, new Rect(0 + (__width * ((int)rarity - 1)), tex.height - __width, __width, __width), new Vector2(0.5f, 0.5f));
            func(sprite);
        }
        );
    }

    //入手画面の表示用（レアリティは１つでやっちゃっていいかなーって思い、とりあえず分割して表示）
    public static void getDropItemSprite(RarityConst rarity, Action<Sprite> func)
    {
        // Same cell layout as getDropCatSprite, but every present reads from one fixed sheet.
        SpriteManager.GetInstance().Register(LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPLIT, "drop/present_drop_00001", (tex) =>
        {
            int __width = 64;
            Sprite sprite = new Sprite();
            sprite = Sprite.Create(tex, new Rect(0 + (__width * ((int)rarity - 1)), tex.height - __width, __width, __width), new Vector2(0.5f, 0.5f));
            func(sprite);
        }
        );
    }

    //戦闘中の敵
    public static void getBaseDogSprite(int id, Action<Sprite[]> func)
    {
        // Enemy sheets are a 4 by 4 grid of 204-pixel cells, giving 16 frames in the same order as
        // the cat sheets.
        SpriteManager.GetInstance().Register(LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPLIT, "dog/battle/dog_" + fillZero(id, 5), (tex) =>
        {
            List<Sprite> sprites = new List<Sprite>();
            Sprite sprite = new Sprite();
            int __widht = 204;
            for (int h = 0; h < 4; h++)
                for (int w = 0; w < 4; w++)
                {
                    sprite = Sprite.Create(tex, new Rect(0 + (__widht * w), tex.height - __widht - (__widht * h), __widht, __widht), new Vector2(0.5f, 0f));
                    sprites.Add(sprite);
                }
            func(sprites.ToArray());
            sprites.Clear();
        });
    }

    //カットイン
    public static void getSkillCutinSprite(int id, Action<Sprite> func)
    {
        // Wraps the whole texture as one centred sprite, loaded through RegisterNoCache.
        SpriteManager.GetInstance().RegisterNoCache(LoadAssetBundle.AssetBundleType.ASSETBUNDLE_CUT_IN_CAT, "cat_cutin_" + fillZero(id, 5), (tex) =>
        {
            Sprite sprite = new Sprite();
            sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            func(sprite);
        });
    }

    //スキル発動演出で使うぺたっとした写真
    public static void getSkillCatSprite(int id, Action<Sprite> func)
    {
        // Uses the same versioned-bundle offset as the cat reward icon.
        int verNum = LoadAssetBundle.getVerByCatID(id);
        LoadAssetBundle.AssetBundleType beLoadType = (LoadAssetBundle.AssetBundleType)((int)LoadAssetBundle.AssetBundleType.ASSETBUNDLE_THREE_D_CAT_DB + verNum - 1);
        string spriteName = "photo/cat_photo_" + fillZero(id, 5);
        SpriteManager.GetInstance().Register(beLoadType, spriteName, (tex) =>
        {
            Sprite sprite = new Sprite();
            sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            func(sprite);
        });
    }

    public static void getResultCatSprite(int id, Action<Sprite> func)
    {
        int verNum = LoadAssetBundle.getVerByCatID(id);
        LoadAssetBundle.AssetBundleType beLoadType = (LoadAssetBundle.AssetBundleType)((int)LoadAssetBundle.AssetBundleType.ASSETBUNDLE_THREE_D_CAT_DB + verNum - 1);
        string spriteName = "face/m/cat_face_m_" + fillZero(id, 5);
        SpriteManager.GetInstance().Register(beLoadType, spriteName, (tex) =>
        {
            Sprite sprite = new Sprite();
            // Crops away the bottom 54 pixels and pivots at the top centre, so the face hangs from
            // its top edge. The texture must be taller than 54 pixels for the rect to have a
            // positive height.
            sprite = Sprite.Create(tex, new Rect(0, 54, tex.width, tex.height - 54), new Vector2(0.5f, 1f));
            func(sprite);
        });
    }

    public static int getIdFromResultCatSprite(Texture2D tex)
    {
        int id = 0;
        // Reverses the name built in getResultCatSprite: cat_face_m_00015 parses to 15.
        string idStr = tex.name.Replace("cat_face_m_", string.Empty);
        id = int.Parse(idStr);

        return id;
    }

    public static void getPhotoSprite(int id, Action<Sprite> func)
    {
        int verNum = LoadAssetBundle.getVerByCatID(id);
        LoadAssetBundle.AssetBundleType beLoadType = (LoadAssetBundle.AssetBundleType)((int)LoadAssetBundle.AssetBundleType.ASSETBUNDLE_THREE_D_CAT_DB + verNum - 1);
        // Builds the same asset name and bundle as getSkillCatSprite.
        string spriteName = "photo/cat_photo_" + fillZero(id, 5);
        SpriteManager.GetInstance().Register(beLoadType, spriteName, (tex) =>
        {
            Sprite sprite = new Sprite();
            sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            func(sprite);
        });
    }

    public static int getIdFromPhotoSprite(Texture2D tex)
    {
        int id = 0;
        // Strips cat_photo_, so cat_photo_00015 gives 15.
        string idStr = tex.name.Replace("cat_photo_", string.Empty);
        id = int.Parse(idStr);

        return id;
    }

    public static void getFaceSprite(int id, Action<Sprite> func, string size = "m")
    {
        int verNum = LoadAssetBundle.getVerByCatID(id);
        LoadAssetBundle.AssetBundleType beLoadType = (LoadAssetBundle.AssetBundleType)((int)LoadAssetBundle.AssetBundleType.ASSETBUNDLE_THREE_D_CAT_DB + verNum - 1);
        // size picks both the folder and the prefix: size s with id 15 gives
        // face/s/cat_face_s_00015.
        string spriteName = "face/" + size + "/cat_face_" + size + "_" + fillZero(id, 5);
        SpriteManager.GetInstance().Register(beLoadType, spriteName, (tex) =>
        {
            Sprite sprite = new Sprite();
            sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            func(sprite);
        });
    }

    public static void getUnitSprite(int id, Action<Sprite> func, string size = "m")
    {
        // Always loads the large unit image; the size argument is not part of the name.
        SpriteManager.GetInstance().RegisterNoCache(LoadAssetBundle.AssetBundleType.ASSETBUNDLE_UNIT_CAT, "cat_unit_l_" + fillZero(id, 5), (tex) =>
        {
            Sprite sprite = new Sprite();
            sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            func(sprite);
        });
    }

    public static int getIdFromUnitSprite(Texture2D tex)
    {
        int id = 0;
        // cat_unit_l_00101 parses to 101.
        string idStr = tex.name.Replace("cat_unit_l_", string.Empty);
        id = int.Parse(idStr);
        return id;
    }

    public static void getDogUnitSprite(int id, Action<Sprite> func)
    {
        string spriteName = "dogUnit/dog_unit_l_" + fillZero(id, 5);
        SpriteManager.GetInstance().Register(LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPLIT, spriteName, (tex) =>
        {
            Sprite sprite = new Sprite();
            sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            func(sprite);
        });
    }

    public static void getBattleBgSprite(int id, Action<Sprite> func)
    {
        // Backgrounds pad ids to two digits, so 5 gives battle/battle_bg_05; ids of 100 or more
        // keep all their digits.
        string spriteName = "battle/battle_bg_" + fillZero(id, 2);
        SpriteManager.GetInstance().Register(LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPRITE, spriteName, (tex) =>
        {
            Sprite sprite = new Sprite();
            sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            func(sprite);
        });
    }

    public static void getHomeBgSprite(int id, Action<Sprite> func)
    {
        string spriteName = "home/home_bg_" + fillZero(id, 2);
        SpriteManager.GetInstance().Register(LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPRITE, spriteName, (tex) =>
        {
            Sprite sprite = new Sprite();
            sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            func(sprite);
        });
    }

    public static void getStoryBgSprite(int id, Action<Sprite> func)
    {
        // Story and map backgrounds both come from the story folder, with different prefixes.
        string spriteName = "story/battle_bg_s_" + fillZero(id, 2);
        SpriteManager.GetInstance().Register(LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPRITE, spriteName, (tex) =>
        {
            Sprite sprite = new Sprite();
            sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            func(sprite);
        });
    }

    public static void getMapBgSprite(int id, Action<Sprite> func)
    {
        string spriteName = "story/quest_bg_" + fillZero(id, 2);
        SpriteManager.GetInstance().Register(LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPRITE, spriteName, (tex) =>
        {
            Sprite sprite = new Sprite();
            sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            func(sprite);
        });
    }

    public static void getSkillEffectPrefab(int id, Action<GameObject> func)
    {
        // Folder and asset share one six-digit name: id 12 gives skill_000012/skill_000012. The
        // loaded GameObject is passed on unchanged.
        string pathStr = "skill_" + fillZero(id, 6) + "/skill_" + fillZero(id, 6);
        GameObjectManager.GetInstance().Register(LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SKILL, pathStr, (go) =>
        {
            func(go);
        });
    }

    public static void getEventPointIcon(int id, Action<Sprite> func)
    {
        // Event icons use five-digit ids within the event bundle.
        string spriteName = "event_point_" + fillZero(id, 5);
        SpriteManager.GetInstance().Register(LoadAssetBundle.AssetBundleType.ASSETBUNDLE_EVENT, spriteName, (tex) =>
        {
            Sprite sprite = new Sprite();
            sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            func(sprite);
        });
    }

    public static void getEventRaidIcon(int id, Action<Sprite> func)
    {
        string spriteName = "event_raid_" + fillZero(id, 5);
        SpriteManager.GetInstance().Register(LoadAssetBundle.AssetBundleType.ASSETBUNDLE_EVENT, spriteName, (tex) =>
        {
            Sprite sprite = new Sprite();
            sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            func(sprite);
        });
    }

    public static void getEventRaidCutin(int id, Action<Sprite> func)
    {
        string spriteName = "event_raid_cutin_" + fillZero(id, 5);
        // Logs the resolved asset name before loading.
        Debug.Log("path:" + spriteName);
        SpriteManager.GetInstance().Register(LoadAssetBundle.AssetBundleType.ASSETBUNDLE_EVENT, spriteName, (tex) =>
        {
            Sprite sprite = new Sprite();
            sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            func(sprite);
        });
    }

    public static void getAccessorySprite(int id, Action<Sprite> func, string size = "m")
    {
        string spriteName = string.Empty;

        // ASSETBUNDLE_SPLIT and an empty name remain when size is neither s nor m.
        LoadAssetBundle.AssetBundleType beLoadType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPLIT;
        switch (size)
        {
            // s selects the icon bundle with names like accessory_icon_00012; m selects the
            // full-size bundle with accessory_00012.
            case "s":
                beLoadType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_ACCESSORY_ICON;
                spriteName = "accessory_icon_" + fillZero(id, 5);
                break;
            case "m":
                beLoadType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_ACCESSORY;
                spriteName = "accessory_" + fillZero(id, 5);
                break;
        }

        SpriteManager.GetInstance().RegisterNoCache(beLoadType, spriteName, (tex) =>
        {
            Sprite sprite = new Sprite();
            sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            func(sprite);
        });
    }

    public static int getIdFromAccessorySprite(Texture2D tex)
    {
        int id = 0;
        // A name that contains icon after its first character, such as accessory_icon_00012, is
        // read as an icon. Any other name, including one that starts with icon, has only the
        // accessory_ prefix stripped.
        if (tex.name.IndexOf("icon") > 0)
        {
            string idStr = tex.name.Replace("accessory_icon_", string.Empty);
            id = int.Parse(idStr);
        }
        else
        {
            string idStr = tex.name.Replace("accessory_", string.Empty);
            id = int.Parse(idStr);
        }
        return id;
    }

    public static void getComicSprite(Action<Sprite> func, int id = 0)
    {
        // Comic pages pad to four digits, so the default id 0 gives comic/comic_0000.
        string spriteName = "comic/comic_" + fillZero(id, 4);
        LoadAssetBundle.AssetBundleType beLoadType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPRITE;
        SpriteManager.GetInstance().Register(beLoadType, spriteName, (tex) =>
        {
            Sprite sprite = new Sprite();
            sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            func(sprite);
        });
    }

    /// <summary>
    /// 頭に足りない桁数の数だけ0を付け足す
    /// </summary>
    /// <returns>The zero.</returns>
    /// <param name="id">Identifier.</param>
    /// <param name="digitNum">Digit number.</param>
    public static string fillZero(int id, int digitNum)
    {
        int digit = 1;
        string returnNum = id.ToString();

        // For each digit position beyond the first, one zero is prepended if id is smaller than
        // that power of ten. For fillZero(7, 3), 7 < 10 adds a zero and 7 < 100 adds another,
        // giving 007. Longer numbers are never cut, so fillZero(123, 2) returns 123, and
        // fillZero(0, 5) gives 00000.
        for (int i = 0; i < (digitNum - 1); i++)
        {
            digit = digit * 10;
            if (id < digit)
            {
                returnNum = '0' + returnNum;
            }
        }

        return returnNum;
    }

    /// <summary>
    /// Holds the name of the collider the last shotTest raycast struck, set even when it was not
    /// the collider being tested; swipeColiderName and tapColiderName do the same for swipeTest and
    /// tapTest.
    /// </summary>
    public static string shotColiderName { get { return _shotColiderName; } }
    private static string _shotColiderName = string.Empty;

    public static string swipeColiderName { get { return _swipeColiderName; } }
    private static string _swipeColiderName = string.Empty;

    public static string tapColiderName { get { return _tapColiderName; } }
    private static string _tapColiderName = string.Empty;

    /// <summary>
    /// Clears all three last-hit names. Nothing else in the class clears them, so each keeps the
    /// previous hit until the next raycast hit or this call.
    /// </summary>
    public static void resetHitColiderName()
    {
        _shotColiderName = string.Empty;
        _swipeColiderName = string.Empty;
        _tapColiderName = string.Empty;
    }
    /// <summary>
    /// Ray origin of the latest shotTest raycast. It is written once a release passes the movement
    /// check, before the raycast result is known.
    /// </summary>
    public static Vector3 hitPos { get { return _hitPos; } }
    private static Vector3 _hitPos = Vector3.zero;


    //当たり判定有効フラグ
    public static bool hitEnable { get { return _hitEnable; } }
    /// <summary>
    /// While false, each hit test rejects any collider whose name does not contain
    /// enableColiderName. It rejects all input if that name is empty or no collider is given.
    /// </summary>
    private static bool _hitEnable = true;

    //当たり判定有効フラグ設定
    public static void setHitEnable(bool hitEnable_)
    {
        _hitEnable = hitEnable_;
    }

    //有効なコライダー判定
    public static string enableColiderName { get { return _enableColiderName; } }
    private static string _enableColiderName = string.Empty;

    //有効なコライダー判定名設定
    public static void setEnableColiderName(string enableColiderName_)
    {
        _enableColiderName = enableColiderName_;
    }

    /// <summary>
    /// Latch for tapTest's once mode, shared by every caller. A press reported with once sets it,
    /// and a release reported with once clears it.
    /// </summary>
    static bool onceFlg = false;

    //WebGL用タッチ判定（シングルタップ)
    static int MOVE_NONE_FRAME = 2; //タップ自体を無視するフレーム数
    static int MOVE_LENGTH = 500;//どの位動いたらタップにならないか

    /// <summary>
    /// Non-zero after a release that moved too far, which makes shotTest return false for that
    /// release; it is recomputed on every release.
    /// </summary>
    static int moveCancelCnt = 0;
    /// <summary>
    /// Where the current press began, taken from the touch's Began phase or from the mouse-down
    /// position.
    /// </summary>
    static Vector3 shotMousePos = Vector3.zero;
    /// <summary>
    /// Returns true for a release that came up on the same spot where the pointer went down, when
    /// the nearest raycast hit is collider. With two or more touches it returns false, and the
    /// mouse is read only when no finger is down. Passing neither camera nor collider turns it into
    /// a plain release detector that skips the movement check.
    /// </summary>
    public static bool shotTest(Camera camera = null, Collider collider = null, int layerMask = 0)
    {

        if (!hitEnable)
        {
            if (collider == null)
            {
                return false;
            }
            if (enableColiderName == string.Empty)
            {
                return false;
            }
            if (enableColiderName != string.Empty && collider.name.IndexOf(enableColiderName) == -1)
            {
                return false;
            }
        }

        if (Input.touchCount < 2)
        {
            if (Input.touchCount == 1)
            {
                Touch touch = Input.touches[0];

                if (touch.phase == TouchPhase.Began)
                {
                    // Records the press point so the release can be compared with it.
                    shotMousePos = new Vector3(touch.position.x, touch.position.y);
                }

                if (touch.phase == TouchPhase.Ended)
                {

                    float distX = touch.position.x - shotMousePos.x;
                    float distY = touch.position.y - shotMousePos.y;
                    // Each axis is tested separately against MOVE_LENGTH in squared pixels, so 500
                    // allows about 22 pixels per axis. A drift of 20 pixels (400) still taps,
                    // while 23 pixels (529) cancels.
                    float dist2X = distX * distX;
                    float dist2Y = distY * distY;

                    if (dist2X > MOVE_LENGTH || dist2Y > MOVE_LENGTH)
                    {
                        moveCancelCnt = MOVE_NONE_FRAME;
                    }
                    else
                    {
                        moveCancelCnt = 0;
                    }


                    // With no camera and no collider, every single-finger release counts, even one
                    // that moved.
                    if (camera == null && collider == null)
                    {
                        return true;
                    }
                    if (moveCancelCnt > 0)
                    {
                        return false;
                    }


                    // Only the nearest hit is examined, so a collider behind another one never
                    // matches. layerMask 0 selects Physics.Raycast's default layers rather than an
                    // empty mask.
                    Ray ray = camera.ScreenPointToRay(Input.touches[0].position);
                    _hitPos = ray.origin;
                    RaycastHit hit;
                    bool isMatchRaycast;

                    if (layerMask != 0)
                    {
                        isMatchRaycast = Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, layerMask);
                    }
                    else
                    {
                        isMatchRaycast = Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity);
                    }

                    if (isMatchRaycast)
                    {
                        _shotColiderName = hit.collider.name;
                        // A hit on some other collider falls through to the final return false.
                        if (hit.collider == collider)
                        {
                            return true;
                        }
                    }
                    else if (!isMatchRaycast)
                    {
                        return false;
                    }
                }

            }
            //WebGL用タッチ判定 (ブラウザ上ならこれが普通なのかもしれない？)
            else if (Input.GetMouseButtonUp(0))
            {

                //1px以上マウスが動いていないかチェック（ドラッグ抑止)
                if (shotMousePos.x != Input.mousePosition.x || shotMousePos.y != Input.mousePosition.y)
                {
                    moveCancelCnt = MOVE_NONE_FRAME;
                }
                else
                {
                    moveCancelCnt = 0;
                }

                if (camera == null && collider == null)
                {
                    return true;
                }

                if (moveCancelCnt > 0)
                {
                    return false;
                }

                Ray ray = camera.ScreenPointToRay(Input.mousePosition);
                _hitPos = ray.origin;
                RaycastHit hit;

                Debug.Log("layerMask:" + layerMask);
                bool isMatchRaycast;
                if (layerMask != 0)
                {
                    isMatchRaycast = Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, layerMask);
                }
                else
                {
                    isMatchRaycast = Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity);
                }

                if (isMatchRaycast)
                {
                    Debug.Log("shotHit:" + hit.collider.name);
                    _shotColiderName = hit.collider.name;
                    if (hit.collider == collider)
                    {
                        return true;
                    }
                }
                else if (!isMatchRaycast)
                {
                    return false;
                }
            }
            //WebGL用タッチ判定
            else if (Input.GetMouseButtonDown(0))
            {
                // A mouse press only records the position; the result comes on the release frame.
                shotMousePos = Input.mousePosition;
            }
        }

        return false;
    }

    //スワイプ
    static int BUFFER_FRAME = 20; //判定のブランク
    /// <summary>
    /// Counts down stationary swipeTest calls after the last movement and is reset to BUFFER_FRAME
    /// whenever the touch moves.
    /// </summary>
    static int swipeCnt = 0;//DefaultのswipeTestのテンプレがこうなってたから真似＋ブランク処理したらこうなった。削らないように
    /// <summary>
    /// Pointer position at the previous successful swipeDirectionalTest call; Vector3.zero means no
    /// position has been stored yet.
    /// </summary>
    static Vector3 swipePos = Vector3.zero;

    /// <summary>
    /// Turns swipeTest successes into a direction by comparing the pointer with where it was at the
    /// previous success. Directions therefore come from the step between two calls, not from the
    /// whole gesture.
    /// </summary>
    public static SwipeDirection swipeDirectionalTest(Camera camera, Collider collider, int layerMask = 0)
    {
        if (!hitEnable)
        {
            if (collider == null)
            {
                return SwipeDirection.SWIPE_NONE;
            }
            if (enableColiderName == string.Empty)
            {
                return SwipeDirection.SWIPE_NONE;
            }
            if (enableColiderName != string.Empty && collider.name.IndexOf(enableColiderName) == -1)
            {
                return SwipeDirection.SWIPE_NONE;
            }
        }

        bool swp = swipeTest(camera, collider, layerMask);


        if (swp)
        {
            // While the stored position is zero, a success only records the position and reports
            // SWIPE_OTHER.
            if (swipePos == Vector3.zero)
            {
                swipePos = Input.mousePosition;
                return SwipeDirection.SWIPE_OTHER;
            }

            SwipeDirection ret;
            Vector2 vec2 = Input.mousePosition - swipePos;
            // The larger squared component picks the axis. A step of (-30, 10) gives 900 against
            // 100, so SWIPE_LEFT; (5, -12) gives SWIPE_DOWN. An exact tie, including no movement,
            // repeats the previous direction held in preSts.
            float _x = vec2.x * vec2.x;
            float _y = vec2.y * vec2.y;

            if (_x > _y) { if (vec2.x < 0) { ret = SwipeDirection.SWIPE_LEFT; } else { ret = SwipeDirection.SWIPE_RIGHT; } }

            else if (_x < _y) { if (vec2.y < 0) { ret = SwipeDirection.SWIPE_DOWN; } else { ret = SwipeDirection.SWIPE_UP; } }

            else { ret = preSts; }

            swipePos = Input.mousePosition;
            preSts = ret;

            return ret;
        }

        return SwipeDirection.SWIPE_NONE;
    }
    /// <summary>
    /// Reports whether a single pointer is dragging over collider. A touch counts only while its
    /// nearest raycast hit is collider; the mouse counts whenever button 0 is held over it. With
    /// neither camera nor collider, any single touch or held button counts.
    /// </summary>
    public static bool swipeTest(Camera camera = null, Collider collider = null, int layerMask = 0)
    {
        if (!hitEnable)
        {
            if (collider == null)
            {
                return false;
            }
            if (enableColiderName == string.Empty)
            {
                return false;
            }
            if (enableColiderName != string.Empty && collider.name.IndexOf(enableColiderName) == -1)
            {
                return false;
            }
        }

        if (Input.touchCount < 2)
        {
            if (Input.touchCount == 1)
            {
                bool hit = false;
                if (camera == null && collider == null)
                {
                    return true;
                }
                Ray ray = camera.ScreenPointToRay(Input.touches[0].position);
                RaycastHit rHit;

                bool isMatchRaycast;
                if (layerMask != 0)
                {
                    isMatchRaycast = Physics.Raycast(ray.origin, ray.direction, out rHit, Mathf.Infinity, layerMask);
                }
                else
                {
                    isMatchRaycast = Physics.Raycast(ray.origin, ray.direction, out rHit, Mathf.Infinity);
                }

                if (!isMatchRaycast)
                {
                    return false;
                }

                if (rHit.collider == collider)
                {
                    hit = true;
                }

                Touch touch = Input.touches[0];


                if (hit)
                {
                    _swipeColiderName = rHit.collider.name;
                    // Moved, Ended and Canceled phases count as movement and refill the buffer.
                    // Began and Stationary use up one unit per call, so after movement stops the
                    // result stays true for 19 more calls before going false.
                    if (touch.phase != TouchPhase.Stationary && touch.phase != TouchPhase.Began)
                    {
                        swipeCnt = BUFFER_FRAME;
                        return true;
                    }
                    else
                    {
                        // Clamped at zero so a long hold cannot push the counter negative, and a
                        // press with no prior movement returns false.
                        swipeCnt -= 1;
                        if (swipeCnt <= 0)
                        {
                            swipeCnt = 0;
                        }
                        if (swipeCnt > 0)
                        {
                            return true;
                        }
                    }
                }
            }
            //WebGL用タッチ判定 (ブラウザ上ならこれが普通なのかもしれない？)
            else if (Input.GetMouseButton(0))
            {

                if (camera == null && collider == null)
                {
                    return true;
                }

                Ray ray = camera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;

                bool isMatchRaycast;
                if (layerMask != 0)
                {
                    isMatchRaycast = Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, layerMask);
                }
                else
                {
                    isMatchRaycast = Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity);
                }


                if (isMatchRaycast)
                {
                    _swipeColiderName = hit.collider.name;
                    if (hit.collider == collider)
                    {
                        return true;
                    }
                }
                else if (!isMatchRaycast)
                {
                    return false;
                }

            }


        }

        return false;
    }

    /// <summary>
    /// Taps the test.
    /// </summary>
    public static int tapTest(Camera camera, Collider collider, bool once = false, int layerMask = 0, bool began = false)
    {

        // Returns 1 while a single pointer presses on collider, 2 when no pointer is pressing, and
        // 0 otherwise (two or more touches, a miss, a filtered collider or a missing camera);
        // these match TapState DOWN, UP and NONE.
        if (!hitEnable)
        {
            if (collider == null)
            {
                return 0;
            }
            if (enableColiderName == string.Empty)
            {
                return 0;
            }
            if (enableColiderName != string.Empty && collider.name.IndexOf(enableColiderName) == -1)
            {
                return 0;
            }
        }

        if (Input.touchCount < 2)
        {
            if (Input.touchCount == 1)
            {
                Touch touch = Input.touches[0];
                bool judge = false;

                // By default Began, Moved and Stationary count as pressing; with began set, a
                // Moved finger is treated as released and returns 2.
                if (!began)
                {
                    judge = (touch.phase == TouchPhase.Began ||
                                 touch.phase == TouchPhase.Moved ||
                                 touch.phase == TouchPhase.Stationary);

                }
                else
                {
                    judge = (touch.phase == TouchPhase.Began ||
                                 touch.phase == TouchPhase.Stationary);
                }

                if (judge)
                {
                    // Without camera and collider, any press counts, but only while onceFlg is
                    // clear, even when once is false. A latch set by another caller sends this
                    // path on to the camera == null check, which returns 0.
                    if (camera == null && collider == null && !onceFlg)
                    {
                        if (once)
                        {
                            onceFlg = true;
                        }
                        return 1;
                    }
                    if (camera == null)
                    {
                        return 0;
                    }
                    Ray ray = camera.ScreenPointToRay(Input.touches[0].position);
                    RaycastHit hit;

                    bool isMatchRaycast;
                    if (layerMask != 0)
                    {
                        isMatchRaycast = Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, layerMask);
                    }
                    else
                    {
                        isMatchRaycast = Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity);
                    }

                    if (isMatchRaycast)
                    {
                        _tapColiderName = hit.collider.name;
                        // In once mode, the first press on collider sets the shared onceFlg, and
                        // later presses go unreported until a release with once clears it. Without
                        // once, every pressed call on collider returns 1.
                        if (!once || (once && !onceFlg))
                        {
                            if (hit.collider == collider)
                            {
                                if (once)
                                {
                                    onceFlg = true;
                                }
                                return 1;
                            }
                        }
                    }
                    else if (!isMatchRaycast)
                    {
                        return 0;
                    }
                }
                else
                {
                    // A release clears the latch only when this call also uses once.
                    if (once)
                    {
                        onceFlg = false;
                    }
                    return 2;
                }
            }
            //WebGL用タッチ判定 (ブラウザ上ならこれが普通なのかもしれない？)
            else if (Input.GetMouseButton(0))
            {


                if (camera == null && collider == null && !onceFlg)
                {
                    if (once)
                    {
                        onceFlg = true;
                    }
                    return 1;
                }
                if (camera == null)
                {
                    return 0;
                }
                Ray ray = camera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;

                bool isMatchRaycast;
                if (layerMask != 0)
                {
                    isMatchRaycast = Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, layerMask);
                }
                else
                {
                    isMatchRaycast = Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity);
                }

                if (isMatchRaycast)
                {
                    _tapColiderName = hit.collider.name;
                    if (!once || (once && !onceFlg))
                    {
                        if (hit.collider == collider)
                        {
                            if (once)
                            {
                                onceFlg = true;
                            }
                            return 1;
                        }
                    }
                }
                else if (!isMatchRaycast)
                {
                    return 0;
                }

            }
            else
            {
                // With no finger down and no mouse button held, the call also counts as a release,
                // so 2 comes back on every idle call, and in once mode it clears the latch.
                if (once)
                {
                    onceFlg = false;
                }
                return 2;
            }
        }

        // Reached with two or more touches, or when a pressed pointer hits a different collider.
        return 0;
    }


    /// <summary>
    /// ツイッター
    /// </summary>
    /// <param name="msg">投稿するメッセージ</param>
    public static void postToTwitter(string msg, string tag = " #thisGameTag")
    {
        //ツイートを開く
        Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL((msg + tag)));
    }

    /// <summary>
    /// LINE
    /// </summary>
    /// <param name="msg">投稿するメッセージ</param>
    public static void postToLine(string msg)
    {
        // Escapes the whole message as UTF-8 so it travels as one query string.
        Application.OpenURL("http://line.naver.jp/R/msg/text/?" + WWW.EscapeURL(msg, System.Text.Encoding.UTF8));
    }

    /// <summary>
    /// iOSのバージョンを取得する
    /// </summary>
    /// <returns>The version.</returns>
    /// 
    public static float getiOSVersion()
    {
        // Returns the fixed value -1 instead of reading a version.
        return -1;
    }

    /// <summary>
    /// Androidのバージョンを取得する
    /// </summary>
    /// <returns>The android version.</returns>
    public static float getAndroidVersion()
    {
        // Keeps the text before the first '/', then takes the last space-separated word of its
        // first dot-separated part as the major number. Float.Parse throws on non-numeric pieces
        // and follows the current culture's decimal separator.
        string osName = SystemInfo.operatingSystem;

        // ｢/｣以下の不要部分を削る
        osName = osName.Split(new char[] { '/' })[0].Trim();

        // ｢.｣単位で分割
        string[] versionStrSplit = osName.Split(new char[] { '.' });

        // 先頭がゴミValueなので切り捨てて、｢.｣で連結したものを作る
        string versionStr = string.Empty;
        // The first part supplies the major number followed by a dot, and the rest are appended
        // with no dots between them. Android OS 9 / API-28 yields 9. and parses to 9, while
        // Android OS 4.4.2 / API-19 yields 4.42.
        for (int i = 0; i < versionStrSplit.Length; i++)
        {
            if (i == 0)
            {
                string[] tmp = versionStrSplit[i].Split(new char[] { ' ' });
                versionStr += tmp[tmp.Length - 1] + '.';
            }
            else
            {
                versionStr += versionStrSplit[i];
            }
        }

        // floatに変換する
        float version = float.Parse(versionStr);

        // 戻り値
        return version;
    }

    /// <summary>
    /// プラットフォームにあわせたOSのバージョンを返す
    /// </summary>
    /// <returns>The O.</returns>
    public static float getOSVersion()
    {
		// Every platform goes through the Android parser.
		return getAndroidVersion ();
    }

    /// <summary>
    /// 実行するプラットフォーム名
    /// </summary>
    /// <returns>The O.</returns>
    public static string getOS()
    {
        // Raw SystemInfo.operatingSystem string, not parsed.
        return SystemInfo.operatingSystem;
    }

    /// <summary>
    /// Splits a string into dot-separated blocks of four counted from the right, with a shorter
    /// leading block when the length is not a multiple of four. 123456789 (length 9) gives
    /// 1.2345.6789, 12345678 gives 1234.5678, and an empty string returns empty.
    /// </summary>
    public static string ChangeIdString(string original)
    {
        if (original.Length == 0)
        {
            return string.Empty;
        }

        int length = original.Length;

        // count is the size of the leading block, from 1 to 4.
        int count = length % 4;

        if (count == 0)
        {
            count = 4;
        }

        string str = string.Empty;

        for (int i = 0; i < count; i++)
        {
            str += original[i];
        }

        // Always appended after the leading block, so a string of at most four characters comes
        // back with a dot at the end: 1234 gives 1234.
        str += '.';

        int cuttingPoint = 0;

        for (int i = 0; i < (length - count); i++)
        {
            str += original[count + i];

            // Inside the loop a dot follows every fourth character, except after the final
            // character.
            if (cuttingPoint == 3 && i != (length - count - 1))
            {
                str += '.';
                cuttingPoint = 0;
            }
            else
            {
                cuttingPoint++;
            }
        }
        return str;
    }

    /// <summary>
    /// プレゼント種類名から呼び名を取得
    /// </summary>
    /// <param name="itemType">Item type.</param>
    /// <param name="itemId">Item identifier.</param>
    public static string getItemName(int itemType, int itemId)
    {

        // Returns display names for item type codes 1 to 8. Type 6 tells ids 1 to 3 apart, type 7
        // names only id 3, and any other type or id falls through to the generic name at the end.
        if (itemType == 1)
        {
            return "にゃんこ";
        }
        else if (itemType == 2)
        {
            return "鈴";
        }
        else if (itemType == 3)
        {
            return "金の鈴";
        }
        else if (itemType == 4)
        {
            return "おさかな";
        }
        else if (itemType == 5)
        {
            return "猫缶";
        }
        else if (itemType == 6)
        {
            if (itemId == 1)
            {
                return "かつおぶし";
            }
            else if (itemId == 2)
            {
                return "高級かつおぶし";
            }
            else if (itemId == 3)
            {
                return "最高級かつおぶし";
            }
        }
        else if (itemType == 7)
        {
            if (itemId == 3)
            {
                return "部屋＋１";
            }
        }
        else if (itemType == 8)
        {
            return "所持数＋５";
        }

        // Fallback name for any code not matched above.
        return "いいもの";
    }
}
