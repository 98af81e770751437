/*
 * Downloads Unity asset bundles over WWW, keeps each opened bundle in a static dictionary, and
 * returns requested assets through callbacks. loadAsset fetches one versioned, cached bundle per
 * AssetBundleType, while loadAssetNoCache fetches a separate per-asset bundle without caching.
 * Both run the DownloadBundle coroutine, which a static lock limits to one at a time across all
 * instances. Bundles stay open until unload or OnDestroy releases them, and Update mirrors
 * download progress into loadCnt.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LoadAssetBundle : MonoBehaviour {

	/// <summary>
	/// Values count up from 0 in declaration order, so the voice entries are 4 to 6 and the cat
	/// entries 7 to 9. THREE_D_CAT_DB equals VER1_CAT (7), so it resolves to the same assetDataList
	/// entry and cache key.
	/// </summary>
	public enum AssetBundleType {
		/// <summary>
		///  assetBundleResources/split.unity3d
		/// </summary>
		ASSETBUNDLE_SPLIT = 0,
		/// <summary>
		/// assetBundleResources/_sprite.unity3d
		/// </summary>
		ASSETBUNDLE_SPRITE,
		/// <summary>
		/// assetBundleResources/_skill.unity3d
		/// </summary>
		ASSETBUNDLE_SKILL,
		/// <summary>
		/// assetBundleResources/_event.unity3d
		/// </summary>
		ASSETBUNDLE_EVENT,
		/// <summary>
		/// 猫、ボイスファイル
		/// </summary>
		ASSETBUNDLE_VER1_VOICE,
		ASSETBUNDLE_VER2_VOICE,
		ASSETBUNDLE_VER3_VOICE,

		/// <summary>
		/// 猫、動画ファイル
		/// </summary>
		ASSETBUNDLE_VER1_CAT,
		ASSETBUNDLE_VER2_CAT,
		ASSETBUNDLE_VER3_CAT,

		/// <summary>
		/// Equals 10, the number of types declared before it. The types after it continue from 11,
		/// and it has no entry in assetDataList.
		/// </summary>
		ASSETBUNDLE_MAX_NUM,
		/// <summary>
		/// ベース猫
		/// </summary>
		ASSETBUNDLE_BASE_CAT,
		/// <summary>
		/// 大きい猫
		/// </summary>
		ASSETBUNDLE_BIG_CAT,
		/// <summary>
		/// カットイン
		/// </summary>
		ASSETBUNDLE_CUT_IN_CAT,
		/// <summary>
		/// ユニット猫
		/// </summary>
		ASSETBUNDLE_UNIT_CAT,
		/// <summary>
		/// アクセサリー
		/// </summary>
		ASSETBUNDLE_ACCESSORY,
		/// <summary>
		/// アクセサリーアイコン
		/// </summary>
		ASSETBUNDLE_ACCESSORY_ICON,
		// cat icons, photos and faces: VER1_CAT, plus the bundle version - 1
		ASSETBUNDLE_THREE_D_CAT_DB = ASSETBUNDLE_VER1_CAT,
	};

	/// <summary>
	/// キャッシュのディスク容量
	/// </summary>
	public const int CACHE_DISC_SPACE = 400;

	/// <summary>
	/// アセットを保存してるヘッダリスト
	/// </summary>
	public static Dictionary<AssetBundleType, AssetBundleData> assetDataList = new Dictionary<AssetBundleType, AssetBundleData>() { 
		{AssetBundleType.ASSETBUNDLE_SPLIT, new AssetBundleData(AssetBundleType.ASSETBUNDLE_SPLIT, "split")},
		{AssetBundleType.ASSETBUNDLE_SPRITE, new AssetBundleData(AssetBundleType.ASSETBUNDLE_SPRITE, "sprite")},
		{AssetBundleType.ASSETBUNDLE_SKILL, new AssetBundleData(AssetBundleType.ASSETBUNDLE_SKILL, "skill")},
		{AssetBundleType.ASSETBUNDLE_EVENT, new AssetBundleData(AssetBundleType.ASSETBUNDLE_EVENT, "event")},
		{AssetBundleType.ASSETBUNDLE_BASE_CAT, new AssetBundleData(AssetBundleType.ASSETBUNDLE_BASE_CAT, "basecat")},
		{AssetBundleType.ASSETBUNDLE_BIG_CAT, new AssetBundleData(AssetBundleType.ASSETBUNDLE_BIG_CAT, "bigcat")},
		{AssetBundleType.ASSETBUNDLE_CUT_IN_CAT, new AssetBundleData(AssetBundleType.ASSETBUNDLE_CUT_IN_CAT, "cutin")},
		{AssetBundleType.ASSETBUNDLE_UNIT_CAT, new AssetBundleData(AssetBundleType.ASSETBUNDLE_UNIT_CAT, "unit")},
		{AssetBundleType.ASSETBUNDLE_ACCESSORY, new AssetBundleData(AssetBundleType.ASSETBUNDLE_ACCESSORY, "accessory")},
		{AssetBundleType.ASSETBUNDLE_ACCESSORY_ICON, new AssetBundleData(AssetBundleType.ASSETBUNDLE_ACCESSORY_ICON, "accessory_icon")},
		{AssetBundleType.ASSETBUNDLE_VER1_VOICE, new AssetBundleData(AssetBundleType.ASSETBUNDLE_VER1_VOICE, "ver_001/voice")},
		{AssetBundleType.ASSETBUNDLE_VER1_CAT, new AssetBundleData(AssetBundleType.ASSETBUNDLE_VER1_CAT, "ver_001/cat")},
		{AssetBundleType.ASSETBUNDLE_VER2_VOICE, new AssetBundleData(AssetBundleType.ASSETBUNDLE_VER2_VOICE, "ver_002/voice_ver2")},
		{AssetBundleType.ASSETBUNDLE_VER2_CAT, new AssetBundleData(AssetBundleType.ASSETBUNDLE_VER2_CAT, "ver_002/cat_ver2")},
		{AssetBundleType.ASSETBUNDLE_VER3_VOICE, new AssetBundleData(AssetBundleType.ASSETBUNDLE_VER3_VOICE, "ver_003/voice_ver3")},
		{AssetBundleType.ASSETBUNDLE_VER3_CAT, new AssetBundleData(AssetBundleType.ASSETBUNDLE_VER3_CAT, "ver_003/cat_ver3")}
	};

	/// <summary>
	/// Static, so a prefab set through any instance is the one every failed-load dialog uses.
	/// </summary>
	static GameObject dialogPrefab;

	public void setDialogPrefab(GameObject prefab){
		dialogPrefab = prefab;
	}

	/// <summary>
	/// Comparisons are inclusive: a catID equal to VER1_BUNDLE_CAT_ID still returns 1, and anything
	/// above VER2_BUNDLE_CAT_ID returns 3.
	/// </summary>
	public static int getVerByCatID(int catID) {
		if(catID <= Environment.VER1_BUNDLE_CAT_ID) {
			return 1;
		} else if(catID <= Environment.VER2_BUNDLE_CAT_ID) {
			return 2;
		} else {
			return 3;
		}
	}

	public static int getVerByCharaID(int charaID) {
		if(charaID <= Environment.VER1_BUNDLE_CHARA_ID) {
			return 1;
		} else if(charaID <= Environment.VER2_BUNDLE_CHARA_ID) {
			return 2;
		} else {
			return 3;
		}
	}

	/// <summary>
	/// Key for a cached per-type bundle, built from the enum's integer value, so aliases sharing a
	/// value share a key.
	/// </summary>
	public string getBaseBundleStrinig(AssetBundleType assetType) {
		return BASE_BUNDLE_STRING + Util.fillZero((int)assetType, 3);
	}

	public string getNocacheBundleStrinig(string fileName) {
		return NO_CACHE_BUNDLE_STRING +  fileName;
	}

	private float _loadCnt;
	public float loadCnt {
		get { return _loadCnt; }
	}

	/// <summary>
	/// VER2_CAT with fileName "x" gives ASSETBUNDLE_URL +
	/// "ver_002/cat_ver2/x.unity3d.android.unity3d". With no fileName, the slash and name are
	/// omitted.
	/// </summary>
	public static string getAssetBundleURL(AssetBundleType assetType, string fileName = "") {
		string url = String.Empty;
		string path = Environment.ASSETBUNDLE_URL + assetDataList[assetType].assetName;
		if(fileName != string.Empty) {
			path += "/" + fileName;
		}
		url = path + ".unity3d.android.unity3d";
		return url;
	}

	public const string BASE_BUNDLE_STRING = "base_bundle_";
	public const string NO_CACHE_BUNDLE_STRING = "no_cache_bundle_";
	/// <summary>
	/// Open bundles by key, shared by all instances. A key already present makes DownloadBundle
	/// skip the download.
	/// </summary>
	public static Dictionary<string, UnityEngine.AssetBundle> bundleList = new Dictionary<string, UnityEngine.AssetBundle>();

	WWW www;

	/// <summary>
	/// アセットバンドルからオブジェクトを取得する（キャッシュしない）
	/// </summary>
	/// <param name="assetType">アセットタイプ</param>
	/// <param name="assetName">アセット名</param>
	/// <param name="callback">コールバック</param>
	/// <param name="isAsync">非同期読み込みかどうか</param>
	public void loadAssetNoCache(AssetBundleType assetType, string assetName, Action<UnityEngine.Object> callback, bool isAsync = true) {
		// The asset name doubles as the bundle's file name and key, so each asset is its own
		// uncached bundle.
		string url = getAssetBundleURL(assetType, assetName);
		UnityEngine.Debug.Log("loadAssetNoCache:url:" + url);
		StartCoroutine(DownloadBundle(getNocacheBundleStrinig(assetName), assetName, url, callback, false, 0, isAsync));
	}

	/// <summary>
	/// アセットバンドルからオブジェクトを取得する（キャッシュする）
	/// </summary>
	/// <param name="assetType">アセットタイプ</param>
	/// <param name="assetName">アセット名</param>
	/// <param name="callback">コールバック</param>
	/// <param name="isAsync">非同期読み込みかどうか</param>
	public void loadAsset(AssetBundleType assetType, string assetName, Action<UnityEngine.Object> callback, bool isAsync = true) {
		// The whole type's bundle is fetched without a file name and cached under that type's
		// version.
		string url = getAssetBundleURL(assetType);
		UnityEngine.Debug.Log("url:" + url);
		StartCoroutine(DownloadBundle(getBaseBundleStrinig(assetType), assetName, url, callback, true, assetDataList[assetType].version, isAsync));
	}

	public static bool lockFlg = false;

	public IEnumerator DownloadBundle(string baseBundleString, string assetName, string url, Action<UnityEngine.Object> callback, bool cache, int version = 0, bool isAsync = true) {
		// Waits for Unity's cache system, then for any other download to release the static lock,
		// before taking it.
		while (!Caching.ready) {
			yield return null;
		}
		while (lockFlg) {
			yield return null;
		}

		lockFlg = true;
		if (!bundleList.ContainsKey(baseBundleString)) {
			if(cache) {
				using (www = WWW.LoadFromCacheOrDownload(url, version)) {
					yield return www;
					// Error paths release the lock before throwing, so later downloads can
					// proceed. The callback is not called.
					if (www.error != null) {
						UnityEngine.Debug.Log("bundleType:" + baseBundleString);
						lockFlg = false;
						throw new System.Exception("WWW download error:" + www.error);
					}
					if(www.assetBundle == null) {
						// Clears the whole Unity cache first, so the next cached request for this
						// URL fetches from the network.
						UnityEngine.Caching.CleanCache();
						UnityEngine.Debug.Log("bundleType:" + baseBundleString);
						lockFlg = false;
						throw new System.Exception("WWW assetBundle is null:" + url);
					}

					bundleList[baseBundleString] = www.assetBundle;
				}
			} else {//キャッシュしない
				using (www = new WWW(url)) {
					yield return www;
					if(www.error != null) {
						UnityEngine.Debug.Log("no cache bundleType:" + baseBundleString);
						lockFlg = false;
						throw new System.Exception("WWW download error:" + www.error);
					}
					bundleList[baseBundleString] = www.assetBundle;
				}
			}
		}

		UnityEngine.Object obj = null;
		// With an empty asset name, the bundle is only opened and the callback receives null.
		if (assetName != string.Empty) {
			if(isAsync) {
				AssetBundleRequest abr = bundleList[baseBundleString].LoadAsync(assetName, typeof(UnityEngine.Object));
				yield return abr;
				obj = abr.asset;
			} else {
				obj = bundleList[baseBundleString].Load(assetName);
			}
			// A null asset shows a dialog asking for CACHE_DISC_SPACE MB free, whose OK quits the
			// application, and clears the cache. The callback still runs with null.
			if(obj == null) {
				DialogPopup.popup(dialogPrefab, "容量不足の可能性があるにゃ\n" + CACHE_DISC_SPACE + "MB以上の空き容量が必要にゃ！", "素材のDLエラー", () => {
					Application.Quit();
				}, null, DialogPopup.Type.OK);
				UnityEngine.Caching.CleanCache();
			}
		}

		UnityEngine.Debug.Log("obj:" + obj);

		// The lock is freed before the callback, so the callback can start another load.
		lockFlg = false;
		callback(obj);
	}

	/// <summary>
	/// With -1, every bundle is unloaded with Unload(false), which keeps already loaded assets, and
	/// bundleList is emptied. Any other value is treated as an AssetBundleType and frees only that
	/// type's cached bundle, so uncached bundles are freed only by -1.
	/// </summary>
	public void unload(int index = -1) {
		if(index == -1) {
			foreach (var key in bundleList.Keys) {
				if(bundleList.ContainsKey(key)) {
					if(bundleList[key] != null) {
						bundleList[key].Unload(false);
						UnityEngine.Debug.Log("unload:" + key + ":" + bundleList[key]);
					}
				}
			}
			bundleList.Clear();
		} else {
			string key = getBaseBundleStrinig((AssetBundleType)index);
			if(bundleList.ContainsKey(key)) {
				if(bundleList[key] != null) {
					bundleList[key].Unload(false);
					bundleList[key] = null;
				}
				bundleList.Remove(key);
			}
		}
		UnityEngine.Debug.Log("AssetBundle unload");
	}

	public void Update() {
		if(www != null) {
			try {
				// A progress of 0.25 is stored as 25. Any exception while reading it is ignored,
				// and the previous value is kept.
				_loadCnt = www.progress * 100;
			} catch {
			}
		}
	}

	/// <summary>
	/// bundleList is static, so destroying any one instance releases the bundles for all of them.
	/// </summary>
	public void OnDestroy() {
		unload(-1);
	}
}
