/*
 * Builds the lottery screen: Awake creates the gacha and label objects, and Start builds the
 * rotating banners. Banners are created only when the gacha data has a banner list. Each banner
 * becomes a child of one banner manager placed under Panel.
 */
using UnityEngine;

public class AccessoryGachaMain : SceneBase {

    public GameObject accessoryGachaPrefab;

    public GameObject accessoryGachaLabelPrefab;


    public GameObject bannerPrefab;

    public GameObject bannerManagerPrefab;

    private UrlBannerManager bannerManager;

    protected override void Awake() {
        base.Awake();
        Instantiate(accessoryGachaPrefab);


        Instantiate(accessoryGachaLabelPrefab);
    }

    private void Start() {
        setupBanner();
    }

    private void Update() {
    }

    private void setupBanner()
    {
        if (LoadDataBase<AccessoryGachaData>.Instance.bannerDataList != null)
        {
            var bannerManagerObj = Instantiate(bannerManagerPrefab) as GameObject;
            bannerManagerObj.transform.parent = GameObject.Find("Panel").transform;
            // The manager sits at (-240, 580, 0) in Panel's local space.
            bannerManagerObj.transform.localPosition = new Vector3(-240, 580, 0);
            bannerManagerObj.transform.localScale = bannerManagerPrefab.transform.localScale;
            bannerManager = bannerManagerObj.GetComponent<UrlBannerManager>();

            foreach (BannerData bd in LoadDataBase<AccessoryGachaData>.Instance.bannerDataList)
            {
                var bannerObj = Instantiate(bannerPrefab) as GameObject;
                bannerObj.transform.parent = bannerManagerObj.transform;
                bannerObj.transform.localPosition = bannerPrefab.transform.localPosition;
                bannerObj.transform.localScale = bannerPrefab.transform.localScale;
                var banner = bannerObj.GetComponent<UrlBanner>();
                // Each banner is configured from its data before the manager registers it.
                banner.SetParam(bd);
                bannerManager.AddBanner(banner);
            }
        }
    }



}
