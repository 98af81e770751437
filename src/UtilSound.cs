/*
 * Plays background music, sound effects and character voices at a volume equal to a per-ID base
 * level times a player setting stored in PlayerPrefs as a percentage, default 100. The static
 * tables map each ID to a resource file name and a base volume. BGM and SE paths come straight
 * from these tables, while a voice path is put together in playVolumeVoice from the character ID
 * and a file number chosen per voice kind, partly at random and depending on evolution. The static
 * bgmID and bgmStopped fields remember the current track, so a repeated playVolumeBGM call for the
 * track already playing is skipped. Voice clips are loaded through an asset bundle and played in
 * the load callback.
 */
using UnityEngine;
using System.Collections.Generic;
using ZalroTec.BELTEVEX.Sound;
using System;

/// <summary>
/// BGM・SE・ボイスの再生ユーティリティ
/// </summary>
public class UtilSound
{
	/// <summary>早夜のキャラID </summary>
	public const int CHARA_SAYO_ID = 28;
	/// <summary>博士のキャラID </summary>
	public const int CHARA_HAKASE_ID = 7;

	/// <summary> フェード時間 </summary>
	private const float FADE_TIME = 0.3f;
	/// <summary>戦闘開始のSEタイミング用定数 </summary>
	public const float BATTLE_START_SE_TIME = 4.8f;
	/// <summary>ボイスIDのゼロ埋め桁数 </summary>
	private const int VOICE_ID_ZERO_NUM = 3;

	/// <summary>  キー：BGM ID    値：音源名と音量の情報 </summary>
	public static Dictionary<BGMConst, BGMData> BGMDataTable = new Dictionary<BGMConst, BGMData>
	{
		{ BGMConst.BGM_TITLE,       new BGMData("01_bgm_title",     0.55f) },
		{ BGMConst.BGM_HOME,        new BGMData("02_bgm_home",      0.7f) },
		{ BGMConst.BGM_BATTLE,      new BGMData("03_bgm_battle",    0.7f) },
		{ BGMConst.BGM_BOSS_POP,    new BGMData("04_bgm_boss_A",    0.5f) },
		{ BGMConst.BGM_BOSS_COOL,   new BGMData("05_bgm_boss_B",    0.65f) },
		{ BGMConst.BGM_SUPER_NADE_TIME,       new BGMData("06_bgm_nade",      0.75f) },
		{ BGMConst.BGM_BATTLE_WIN_LOOP,  new BGMData("07_bgm_win_loop", 0.7f) },
		{ BGMConst.BGM_STORY,       new BGMData("08_bgm_story_A",   0.6f) },
		{ BGMConst.BGM_STORY_BOSS,  new BGMData("09_bgm_story_B",   0.6f) },
		{ BGMConst.BGM_WIN_START,   new BGMData("10_win_start",     0.8f) }
	};

	/// <summary> 今再生中のBGMのID </summary>
	public static BGMConst bgmID = default(BGMConst);

	/// <summary> BGMが停止中かどうか </summary>
	private static bool bgmStopped = false;

	/// <summary> キー：SE ID    値：音源名と音量の情報 </summary>
	public static Dictionary<SEConst, SEData> SEDataTable = new Dictionary<SEConst, SEData>
	{
		{ SEConst.SE_BUTTON_LONG,   new SEData("01_button_long",    0.7f) },
		{ SEConst.SE_BUTTON_SHORT,  new SEData("02_button_short",   0.5f) },
		{ SEConst.SE_OPEN_WINDOW,   new SEData("03_window",         0.45f) },
		{ SEConst.SE_BUTTON_CANCEL, new SEData("04_button_cancel",  0.55f) },
		{ SEConst.SE_CAT_BIRTH,     new SEData("05_cat_birth",      0.5f) },
		{ SEConst.SE_CAT_GROW,      new SEData("06_cat_grow",       0.4f) },
		{ SEConst.SE_CAM_SHUTTER,   new SEData("07_shutter",        0.8f) },
		{ SEConst.SE_CASH,          new SEData("08_cash",           0.7f) },
		{ SEConst.SE_ROOM_MOVE,     new SEData("09_room_move",      0.8f) },
		{ SEConst.SE_ITEM_USE,      new SEData("10_item_use",       0.5f) },
		{ SEConst.SE_NADENADE,      new SEData("11_nadenade",       0.2f) },
		{ SEConst.SE_DOG,           new SEData("12_dog",            0.6f) },
		{ SEConst.SE_CAT_DROP,      new SEData("13_cat_drop",       0.7f) },
		{ SEConst.SE_HIT_SLASH,     new SEData("14_hit_slash",      0.7f) },
		{ SEConst.SE_HIT_STRIKE,    new SEData("15_hit_strike",     0.6f) },
		{ SEConst.SE_HIT_SHOOT,     new SEData("16_hit_shoot",      0.8f) },
		{ SEConst.SE_HIT_MAGIC,     new SEData("17_hit_magic",      0.6f) },
		{ SEConst.SE_START_SKILL,   new SEData("18_start_skill",    0.7f) },
		{ SEConst.SE_STATUS_UP,     new SEData("19_status_up",      0.45f) },
		{ SEConst.SE_STATUS_DOWN,   new SEData("20_status_down",    0.55f) },
		{ SEConst.SE_BOMB,          new SEData("21_bomb",           0.6f) },
		{ SEConst.SE_RESULT_TEXT,   new SEData("22_result_text",    0.5f) },
		{ SEConst.SE_RESULT_RANK,   new SEData("23_result_runk",    0.7f) },
		{ SEConst.SE_RESULT_EXP,    new SEData("24_result_exp",     0.15f) },
		{ SEConst.SE_SMOKE,         new SEData("25_smoke",          0.6f) },
		{ SEConst.SE_MOVE,          new SEData("26_move",           0.6f) },
		{ SEConst.SE_ATK_GAUGE,     new SEData("27_atk_gauge",      0.4f) },
		{ SEConst.SE_MINI_FANFARE,  new SEData("28_mini_fanfare",   0.8f) },
		{ SEConst.SE_WHISTLE,       new SEData("29_whistle",        0.5f) },
        { SEConst.SE_HEAL,          new SEData("30_heal",           0.6f) },
        { SEConst.SE_LOSE,          new SEData("31_lose",           0.8f) },
        { SEConst.SE_HEART_POP,     new SEData("32_heart_pop",      0.4f) },
        { SEConst.SE_STAR_POP,      new SEData("33_star_pop",       0.45f) },
        { SEConst.SE_STAR_BOMB,     new SEData("34_star_bomb",      0.65f) },
        { SEConst.SE_START_VOICE_1, new SEData("35_start_voice1",   0.6f) },
        { SEConst.SE_START_VOICE_2, new SEData("36_start_voice2",   0.6f) },
        { SEConst.SE_START_VOICE_3, new SEData("37_start_voice3",   0.6f) },
        { SEConst.SE_START_VOICE_4, new SEData("38_start_voice4",   0.6f) },
        { SEConst.SE_START_VOICE_5, new SEData("39_start_voice5",   0.6f) },
        { SEConst.SE_START_VOICE_6, new SEData("40_start_voice6",   0.6f) },
        { SEConst.SE_START_VOICE_7, new SEData("41_start_voice7",   0.6f) },
        { SEConst.SE_ADD_ATTACK_1,  new SEData("101_add_attack",    0.8f) },
        { SEConst.SE_ADD_ATTACK_2,  new SEData("102_add_attack",    0.8f) },
        { SEConst.SE_ADD_ATTACK_3,  new SEData("103_add_attack",    0.8f) },
        { SEConst.SE_ADD_ATTACK_4,  new SEData("104_add_attack",    0.8f) },
        { SEConst.SE_ADD_ATTACK_5,  new SEData("105_add_attack",    0.8f) },
        { SEConst.SE_ADD_ATTACK_6,  new SEData("106_add_attack",    0.8f) },
        { SEConst.SE_ADD_ATTACK_7,  new SEData("107_add_attack",    0.8f) },
        { SEConst.SE_ADD_ATTACK_8,  new SEData("108_add_attack",    0.8f) },
        { SEConst.SE_ADD_ATTACK_9,  new SEData("109_add_attack",    0.8f) },
        { SEConst.SE_ADD_ATTACK_10, new SEData("110_add_attack",    0.8f) },
    };

	/// <summary> キー：ボイスID    値：音量の情報 </summary>
	public static Dictionary<VoiceConst, VoiceData> VoiceDataTable = new Dictionary<VoiceConst, VoiceData>
	{
		{ VoiceConst.VOICE_TITLE,           new VoiceData("今は未使用",      0.6f) },
		{ VoiceConst.VOICE_COMPANY,         new VoiceData("今は未使用",      0.6f) },
		{ VoiceConst.VOICE_HOME,            new VoiceData("今は未使用",  0.5f) },
		{ VoiceConst.VOICE_ATTACK,          new VoiceData("今は未使用",    0.5f) },
		{ VoiceConst.VOICE_DAMAGE,          new VoiceData("今は未使用",    0.5f) },
		{ VoiceConst.VOICE_NADENADE_TIME,   new VoiceData("今は未使用",       0.5f) },
		{ VoiceConst.VOICE_WIN,             new VoiceData("今は未使用",    0.5f) },
		{ VoiceConst.VOICE_LOSE,            new VoiceData("今は未使用",       0.5f) },
		{ VoiceConst.VOICE_SKILL,           new VoiceData("今は未使用",    0.5f) },
		{ VoiceConst.VOICE_BIRTH,           new VoiceData("今は未使用",    0.5f) },
		{ VoiceConst.VOICE_EVOLUTION,       new VoiceData("今は未使用",    0.5f) },
		{ VoiceConst.VOICE_LVUP,            new VoiceData("今は未使用",      0.5f) },
		{ VoiceConst.VOICE_NADE_1,          new VoiceData("今は未使用",   0.5f) },
		{ VoiceConst.VOICE_NADE_2,          new VoiceData("今は未使用",   0.5f) },
		{ VoiceConst.VOICE_NADE_3,          new VoiceData("今は未使用",   0.5f) },
		{ VoiceConst.VOICE_NADE_4,          new VoiceData("今は未使用",   0.5f) },
		{ VoiceConst.VOICE_SLEEP,           new VoiceData("今は未使用",      0.6f) },
		{ VoiceConst.VOICE_SHOP,            new VoiceData("今は未使用",       0.5f) },
		{ VoiceConst.VOICE_ALBUM,           new VoiceData("今は未使用",         0.5f) },
		{ VoiceConst.VOICE_GRAD,            new VoiceData("今は未使用",      0.5f) },
        { VoiceConst.VOICE_SAD,             new VoiceData("今は未使用",      0.5f) },
        { VoiceConst.VOICE_TRADE,           new VoiceData("今は未使用",      0.5f) }
    };

    /// <summary>
    /// Once these characters have evolved (evolutionStep above zero), they draw only from the
    /// evolution-only file numbers of a voice kind instead of the full range; see the evoOnlyFlug
    /// branches in playVolumeVoice.
    /// </summary>
    private static int[] evoOnlyCharaIDList = new int[]{
        14,
        36,
        58
    };

	/// <summary>
	/// IDを指定して音量調整されたBGMを流す
	/// </summary>
	public static void playVolumeBGM(BGMConst id, bool fade = true)
	{
		// Restarts playback only when the requested track differs from the current one or stopBGM
		// has been called since; a repeat request for the playing track leaves it running without
		// interruption.
		if (bgmID != id || bgmStopped)
		{
			bgmID = id;
			bgmStopped = false;
			// The setting is an integer percent divided by 100f so the result stays floating
			// point; e.g. BGM_HOME with base 0.7 and bgmVolume 50 gives 0.35.
			float vol = BGMDataTable[id].volume * (PlayerPrefs.GetInt("bgmVolume", 100) / 100f);
			if (fade)
			{
				// Fades between tracks with FADE_TIME for both fade arguments; the resource path
				// is "sound/bgm/" plus the table file name, e.g. "sound/bgm/02_bgm_home".
				SoundManager.GetInstance().FadePlayBGM("sound/bgm/" + BGMDataTable[id].fileName, FADE_TIME, FADE_TIME, vol);
			}
			else
			{
				// Without fade the new track starts at once at the computed volume.
				SoundManager.GetInstance().PlayBGM("sound/bgm/" + BGMDataTable[id].fileName, vol);
			}
		}
	}

	/// <summary>
	/// 現在のBGMの音量を変更する
	/// </summary>
	public static void updateVolumeBGM()
	{
		// Recomputes from the stored bgmID, so a changed bgmVolume setting applies to the current
		// track without restarting it.
		float vol = BGMDataTable[bgmID].volume * (PlayerPrefs.GetInt("bgmVolume", 100) / 100f);
		SoundManager.GetInstance().SetVolumeBGM(vol);
	}

	/// <summary>
	/// 現在再生中のBGMを止める
	/// </summary>
	public static void stopBGM()
	{
		SoundManager.GetInstance().StopBGM(0);
		// Marking the track as stopped lets the next playVolumeBGM with the same ID start it
		// again, even though bgmID has not changed.
		bgmStopped = true;
	}

	/// <summary>
	/// BGMデータの更新処理メイン
	/// </summary>
	public static void updateBGM()
	{
		// Forwards the update tick to the SoundManager singleton; how often it runs depends on the
		// caller.
		SoundManager.GetInstance().Update();
	}

	/// <summary>
	/// IDを指定して音量調整されたSEを流す
	/// </summary>
	public static void playVolumeSE(SEConst id)
	{
		// Same scaling as BGM but with the seVolume setting; e.g. SE_NADENADE with base 0.2 at 50
		// percent plays at 0.1. Every call plays, with no check for a sound already playing.
		float vol = SEDataTable[id].volume * (PlayerPrefs.GetInt("seVolume", 100) / 100f);
		// SE files are looked up under "sound/se/".
		SoundManager.GetInstance().PlaySE("sound/se/" + SEDataTable[id].fileName, vol);
	}

	/// <summary>
	/// IDを指定して音量調整されたVoiceを流す
	/// </summary>
	public static void playVolumeVoice(VoiceConst id, int catCharaID, int evolutionStep = 0, bool duplicateFlg = false, int featureID_1 = 0)
	{
        // The character ID names both the folder and the file prefix, padded to three digits like
        // the file number.
        string folderID = Util.fillZero(catCharaID, 3);
        string fileID = string.Empty;	//ボイスのファイルID
		int rndForVoiceID = 0;			//ランダムで選ぶボイスのID
        bool evoOnlyFlug = false;       //進化後のみ存在するボイスか、その他はfalse

        // Sets the flag when catCharaID is one of the listed characters and it has evolved at
        // least once; unlisted or unevolved characters keep the normal ranges.
        foreach(int charaID in evoOnlyCharaIDList){
            if (charaID == catCharaID && evolutionStep > 0){
                evoOnlyFlug = true;
            }
        }

        // Each case picks a file number. UnityEngine.Random.Range with int arguments excludes its
        // upper bound, so Range(3, 4) always yields 3, and an evolved character usually gets a
        // wider range that adds the evolution-only lines.
        switch (id)
        {
            case VoiceConst.VOICE_TITLE:						//タイトル
                fileID = Util.fillZero(1, VOICE_ID_ZERO_NUM);
                break;
            case VoiceConst.VOICE_COMPANY:						//アフター
                fileID = Util.fillZero(2, VOICE_ID_ZERO_NUM);
                break;
            case VoiceConst.VOICE_HOME:							//HOMEで挨拶時
                if (evolutionStep == 0){
                    // Unevolved: always file 3.
                    rndForVoiceID = UnityEngine.Random.Range(3, 4);
                }
                else{
                    // Evolved: file 3 or 4.
                    rndForVoiceID = UnityEngine.Random.Range(3, 5);
                }

                fileID = Util.fillZero(rndForVoiceID, VOICE_ID_ZERO_NUM);
                if (evoOnlyFlug){
                    // Evolution-only characters always get file 4.
                    fileID = Util.fillZero(4, VOICE_ID_ZERO_NUM);
                }
                break;
            case VoiceConst.VOICE_ATTACK:						//攻撃時
                if (evolutionStep == 0){
                    // Unevolved gets 7 or 8; the else branch gives 7 to 10 once evolved.
                    rndForVoiceID = UnityEngine.Random.Range(7, 9);
                }
                else{
                    rndForVoiceID = UnityEngine.Random.Range(7, 11);
                }

                fileID = Util.fillZero(rndForVoiceID, VOICE_ID_ZERO_NUM);
                if (evoOnlyFlug){
                    // Evolution-only characters draw only 9 or 10, the numbers that evolution
                    // adds.
                    fileID = Util.fillZero(UnityEngine.Random.Range(9, 11), VOICE_ID_ZERO_NUM);
                }
                break;
            case VoiceConst.VOICE_DAMAGE:						//ダメージ時
				if (evolutionStep == 0){
                    // 11 or 12 before evolution, 11 to 13 after.
                    rndForVoiceID = UnityEngine.Random.Range(11, 13);
				}
				else{
                    rndForVoiceID = UnityEngine.Random.Range(11, 14);
				}

				fileID = Util.fillZero(rndForVoiceID, VOICE_ID_ZERO_NUM);
                if (evoOnlyFlug){
                    // Evolution-only characters always get 13.
                    fileID = Util.fillZero(13, VOICE_ID_ZERO_NUM);
                }
                break;
            case VoiceConst.VOICE_NADENADE_TIME:				//なでなで時間突入時
                // Fixed file 14 whatever the evolution step.
                fileID = Util.fillZero(14, VOICE_ID_ZERO_NUM);
                break;
			case VoiceConst.VOICE_WIN:							//戦闘勝利時
                if (evolutionStep == 0){
                    // 15 before evolution, 15 or 16 after; evolution-only characters always get
                    // 16.
                    rndForVoiceID = UnityEngine.Random.Range(15, 16);
                }
                else{
                    rndForVoiceID = UnityEngine.Random.Range(15, 17);
                }

                fileID = Util.fillZero(rndForVoiceID, VOICE_ID_ZERO_NUM);
                if (evoOnlyFlug){
                    fileID = Util.fillZero(16, VOICE_ID_ZERO_NUM);
                }
				break;
			case VoiceConst.VOICE_LOSE:							//戦闘敗北時
                if (evolutionStep == 0){
                    // Same pattern: 17 before evolution, 17 or 18 after, 18 for evolution-only
                    // characters.
                    rndForVoiceID = UnityEngine.Random.Range(17, 18);
                }
                else{
                    rndForVoiceID = UnityEngine.Random.Range(17, 19);
                }

                fileID = Util.fillZero(rndForVoiceID, VOICE_ID_ZERO_NUM);
                if (evoOnlyFlug){
                    fileID = Util.fillZero(18, VOICE_ID_ZERO_NUM);
                }
				break;
			case VoiceConst.VOICE_SKILL:						//スキル時
                if (evolutionStep == 0){
                    // 19 before evolution, 19 or 20 after, 20 for evolution-only characters.
                    rndForVoiceID = UnityEngine.Random.Range(19, 20);
                }
                else{
                    rndForVoiceID = UnityEngine.Random.Range(19, 21);
                }

                fileID = Util.fillZero(rndForVoiceID, VOICE_ID_ZERO_NUM);
                if (evoOnlyFlug){
                    fileID = Util.fillZero(20, VOICE_ID_ZERO_NUM);
                }
				break;
            case VoiceConst.VOICE_BIRTH:						//孵化時
                // A featureID_1 of zero falls back to file 21; any other value is used directly as
                // the file number, e.g. 45 gives file 045.
                if (featureID_1 == 0){
					fileID = Util.fillZero(21, VOICE_ID_ZERO_NUM);
                }
                else{
                    fileID = Util.fillZero(featureID_1, VOICE_ID_ZERO_NUM);
                }
                break;
		    case VoiceConst.VOICE_EVOLUTION:					//進化時
				fileID = Util.fillZero(22, VOICE_ID_ZERO_NUM);
				break;
			case VoiceConst.VOICE_LVUP:							//レベルアップ時
				fileID = Util.fillZero(23, VOICE_ID_ZERO_NUM);
				break;
			case VoiceConst.VOICE_NADE_1:						//なで１
                if (evolutionStep == 0){
                    // 24 before evolution, 24 to 26 after; evolution-only characters get 25 or 26.
                    rndForVoiceID = UnityEngine.Random.Range(24, 25);
                }
                else{
                    rndForVoiceID = UnityEngine.Random.Range(24, 27);
                }

                fileID = Util.fillZero(rndForVoiceID, VOICE_ID_ZERO_NUM);
                if (evoOnlyFlug){
                    fileID = Util.fillZero(UnityEngine.Random.Range(25, 27), VOICE_ID_ZERO_NUM);
                }
                break;
			case VoiceConst.VOICE_NADE_2:						//なでる
            case VoiceConst.VOICE_TRADE:                        //交換
                // Unevolved characters pick 27 or 29 from this array by index, skipping 28;
                // evolved characters draw 27 to 29.
                int[] ids = { 27, 29 };
				if (evolutionStep == 0){
					rndForVoiceID = UnityEngine.Random.Range(0, ids.Length);
                    rndForVoiceID = ids[rndForVoiceID];
				}
				else{
					rndForVoiceID = UnityEngine.Random.Range(27, 30);
				}

				fileID = Util.fillZero(rndForVoiceID, VOICE_ID_ZERO_NUM);
                if (evoOnlyFlug){
                    // Evolution-only characters get file 28, written through CHARA_SAYO_ID, whose
                    // value is 28.
                    fileID = Util.fillZero(CHARA_SAYO_ID, VOICE_ID_ZERO_NUM);
                }
				break;
			case VoiceConst.VOICE_NADE_3:						//かまう
                if (evolutionStep == 0){
                    // 30 or 31 before evolution, 30 to 32 after, 32 for evolution-only characters.
                    rndForVoiceID = UnityEngine.Random.Range(30, 32);
                }
                else{
                    rndForVoiceID = UnityEngine.Random.Range(30, 33);
                }

                fileID = Util.fillZero(rndForVoiceID, VOICE_ID_ZERO_NUM);
                if (evoOnlyFlug){
                    fileID = Util.fillZero(32, VOICE_ID_ZERO_NUM);
                }
				break;
			case VoiceConst.VOICE_NADE_4:						//つつく
				// Range(33, 34) always yields 33.
				rndForVoiceID = UnityEngine.Random.Range(33, 34);

				fileID = Util.fillZero(rndForVoiceID, VOICE_ID_ZERO_NUM);
				break;
			case VoiceConst.VOICE_SLEEP:						//睡眠時
				if (evolutionStep == 0){
					// 38 or 39 before evolution, 38 to 41 after; evolution-only characters pick 40
					// or 41.
					rndForVoiceID = UnityEngine.Random.Range(38, 40);
				}
				else{
					rndForVoiceID = UnityEngine.Random.Range(38, 42);
				}

				fileID = Util.fillZero(rndForVoiceID, VOICE_ID_ZERO_NUM);
                if (evoOnlyFlug){
                    fileID = Util.fillZero(UnityEngine.Random.Range(40, 42), VOICE_ID_ZERO_NUM);
                }
				break;
			case VoiceConst.VOICE_SHOP:							//ショップ購入時
				// Always file 3, whatever the evolution step.
				rndForVoiceID = UnityEngine.Random.Range(3, 4);

				fileID = Util.fillZero(rndForVoiceID, VOICE_ID_ZERO_NUM);
				break;
			case VoiceConst.VOICE_ALBUM:						//アルバム猫ボタン
                // 14 entries; the last five (25, 26, 28, 32, 42) are the files that depend on
                // evolution.
                int[] idList = { 2, 5, 6, 24, 27, 29, 30, 31, 33, 25, 26, CHARA_SAYO_ID, 32, 42 };

                //進化前は末尾の5つを除外して抽選
                if (evolutionStep == 0){
                    // Range(0, 9) picks an index from 0 to 8, i.e. file 2, 5, 6, 24, 27, 29, 30,
                    // 31 or 33.
                    rndForVoiceID = UnityEngine.Random.Range(0, idList.Length - 5);
                }
                else{
                    rndForVoiceID = UnityEngine.Random.Range(0, idList.Length);
                }

                fileID = Util.fillZero(idList[rndForVoiceID], VOICE_ID_ZERO_NUM);

                // 特定のキャラのみ抽選タイプ
                if (evoOnlyFlug){
                    // Range(9, 14) limits evolution-only characters to the last five entries.
                    fileID = Util.fillZero(idList[UnityEngine.Random.Range(idList.Length - 5, idList.Length)], VOICE_ID_ZERO_NUM);
                }
                break;
            case VoiceConst.VOICE_GRAD:
                // File 34 or 35.
                rndForVoiceID = UnityEngine.Random.Range(34, 36);

                fileID = Util.fillZero(rndForVoiceID, VOICE_ID_ZERO_NUM);
				break;
			case VoiceConst.VOICE_SAD:							//悲しみ時
                // File 36 or 37.
                rndForVoiceID = UnityEngine.Random.Range(36, 38);

                fileID = Util.fillZero(rndForVoiceID, VOICE_ID_ZERO_NUM);
                break;
            default:
                // Voice IDs without a case fall back to file 1.
                fileID = Util.fillZero(1, VOICE_ID_ZERO_NUM);
                break;
        }

		// E.g. character 7 with file 23 gives "007/007_023".
		string path = folderID + "/" + folderID + "_" + fileID;
        int CatResVer = LoadAssetBundle.getVerByCharaID(catCharaID);
        // The asset bundle type comes from the character's resource version: version 1 maps to
        // enum value 4, version 2 to 5, and so on.
        LoadAssetBundle.AssetBundleType abType = (LoadAssetBundle.AssetBundleType)(4 + CatResVer - 1);
        
        // Registering, volume and playback all happen in the callback after the clip has loaded,
        // so playVolumeVoice can return before any sound starts.
        SceneBase.loadAssetbundle.loadAsset(abType, path, (obj) =>{
			SoundManager.GetInstance().RegisterAssetBundleVoice(path, obj);
			// Only the volume is read from VoiceDataTable, since the path above is built without
			// its name field; e.g. VOICE_HOME with base 0.5 at voiceVolume 80 gives 0.4.
			float vol = VoiceDataTable[id].volume * (PlayerPrefs.GetInt("voiceVolume", 100) / 100f);
			if (!duplicateFlg)
			{
				// The character ID string is the playback key, so all non-duplicate voices of one
				// character share a single key.
				SoundManager.GetInstance().PlayVoice(catCharaID.ToString(), path, vol);
			}
			else
			{
                // Appending a random 1 to 9999 makes a key that usually differs from the
                // character's plain ID, so this voice is keyed apart from its other voices.
                SoundManager.GetInstance().PlayVoice(catCharaID.ToString() + UnityEngine.Random.Range(1, 10000), path, vol);
			}
		}, true);
	}

	/// <summary>
	/// Passes the player's SE and voice settings to Utage's sound manager, using the base volumes
	/// of SE_BUTTON_LONG (0.7) and VOICE_ALBUM (0.5) as reference levels.
	/// </summary>
	public static void setUtageVolume()
	{
		// SEボリュームの設定
		float volSE = SEDataTable[SEConst.SE_BUTTON_LONG].volume * (PlayerPrefs.GetInt("seVolume", 100) / 100f);
		// The SE level drives Utage's Ambience stream; e.g. seVolume 80 gives 0.56.
		Utage.SoundManager.GetInstance().SetMasterVolume(Utage.SoundManager.StreamType.Ambience, volSE);

		// Voiceボリュームの設定
		float volVoice = VoiceDataTable[VoiceConst.VOICE_ALBUM].volume * (PlayerPrefs.GetInt("voiceVolume", 100) / 100f);
		// At voiceVolume 100, Utage's voice stream is set to 0.5.
		Utage.SoundManager.GetInstance().SetMasterVolume(Utage.SoundManager.StreamType.Voice, volVoice);
	}
}
