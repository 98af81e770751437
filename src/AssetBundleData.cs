/*
 * Pairs a content package kind with a name, and derives the version to request from that kind. The
 * version property reads the matching Environment value on each access instead of storing it, so a
 * change to those values takes effect on the next read.
 */
using UnityEngine;

public class AssetBundleData {
    public LoadAssetBundle.AssetBundleType assetType;   //アセットの種類
    public string assetName;    //アセット名

    private int _version;

    /// <summary>
    /// Only the kind and name are set here, because the version always follows from the kind.
    /// </summary>
    public AssetBundleData(LoadAssetBundle.AssetBundleType assetType_, string assetName_){
        assetType = assetType_;
        assetName = assetName_;
    }

    public int version{
        get{
            switch (assetType){
                // Split and sprite bundles share one version value, so changing it affects both
                // kinds at once.
                case LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPLIT:
                case LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPRITE:
                    return Environment.OTHER_BUNDLE_VERSION;
                case LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SKILL:
                    return Environment.SKILL_BUNDLE_VERSION;
                case LoadAssetBundle.AssetBundleType.ASSETBUNDLE_EVENT:
                    return Environment.EVENT_BUNDLE_VERSION;
                // Each voice and character generation reads its own value; for example, VER2_VOICE
                // reads VOICE2_BUNDLE_VERSION.
                case LoadAssetBundle.AssetBundleType.ASSETBUNDLE_VER1_VOICE:
                    return Environment.VOICE_BUNDLE_VERSION;
                case LoadAssetBundle.AssetBundleType.ASSETBUNDLE_VER2_VOICE:
                    return Environment.VOICE2_BUNDLE_VERSION;
                case LoadAssetBundle.AssetBundleType.ASSETBUNDLE_VER3_VOICE:
                    return Environment.VOICE3_BUNDLE_VERSION;
                case LoadAssetBundle.AssetBundleType.ASSETBUNDLE_VER1_CAT:
                    return Environment.CHARA_BUNDLE_VERSION;
                case LoadAssetBundle.AssetBundleType.ASSETBUNDLE_VER2_CAT:
                    return Environment.CHARA2_BUNDLE_VERSION;
                case LoadAssetBundle.AssetBundleType.ASSETBUNDLE_VER3_CAT:
                    return Environment.CHARA3_BUNDLE_VERSION;
                case LoadAssetBundle.AssetBundleType.ASSETBUNDLE_BASE_CAT:
                case LoadAssetBundle.AssetBundleType.ASSETBUNDLE_BIG_CAT:
                case LoadAssetBundle.AssetBundleType.ASSETBUNDLE_CUT_IN_CAT:
                case LoadAssetBundle.AssetBundleType.ASSETBUNDLE_UNIT_CAT:
				case LoadAssetBundle.AssetBundleType.ASSETBUNDLE_ACCESSORY:
				case LoadAssetBundle.AssetBundleType.ASSETBUNDLE_ACCESSORY_ICON:
                    //ベースは0に統一した
                    return 0;
                // Any kind without its own case here also gets version zero, so a kind needs a
                // case above to get a nonzero version.
                default:
                    return 0;
            }
        }
    }
}
