/*
 * Shows banner and interstitial ads through an AdMob controller singleton unless the stored
 * RemovedAds flag is set. Awake registers the static instance and raises the stored PlayTime
 * count. Start runs after Awake, so it sees the new count. Start creates the banner, which hides
 * itself once loaded until ShowBottomCenterBanner is called.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class AdsManager : MonoBehaviour
{
    private const string MY_BANNERS_AD_UNIT_ID = "YOUR_BANNER_AD_UNIT_ID";
    private const string MY_INTERSTISIALS_AD_UNIT_ID = "YOUR_INTERSTITIAL_AD_UNIT_ID";

    private GoogleMobileAdBanner banner = null;

    public static AdsManager adsManager;

    private readonly int showAdsBack = 2;
    private void Awake()
    {
        adsManager = this;
        if (!ObscuredPrefs.HasKey("RemovedAds"))
        {
            ObscuredPrefs.SetBool("RemovedAds", false);
        }
        if (!ObscuredPrefs.HasKey("PlayTime"))
        {
            ObscuredPrefs.SetInt("PlayTime", 0);
        }

        // This runs on every Awake, after the defaults above are stored, so the first run stores
        // 1.
        ObscuredPrefs.SetInt("PlayTime", ObscuredPrefs.GetInt("PlayTime") + 1);
    }

    void Start()
    {
        if (ObscuredPrefs.GetBool("RemovedAds"))
            return;
        InitAds();
    }

    void InitAds()
    {
        SA_Singleton<AndroidAdMobController>.Instance.Init(MY_BANNERS_AD_UNIT_ID);
        CreateBannerBottomCenter();

        // With showAdsBack at 2, counts 2, 4 and 6 load an interstitial and odd counts skip it;
        // ShowInterstitialAd tests the same even counts.
        if (ObscuredPrefs.GetInt("PlayTime") % showAdsBack == 0)
        {
            SA_Singleton<AndroidAdMobController>.Instance.SetInterstisialsUnitID(MY_INTERSTISIALS_AD_UNIT_ID);
            SA_Singleton<AndroidAdMobController>.Instance.LoadInterstitialAd();
        }
    }

    public void ShowBottomCenterBanner()
    {
        // The banner stays null when ads were removed, so showing and hiding do nothing then.
        if (banner != null)
        {
            banner.Show();
        }
    }

    public void HideBanner()
    {
        if (banner != null)
        {
            banner.Hide();
        }
    }

    void CreateBannerBottomCenter()
    {
        banner = SA_Singleton<AndroidAdMobController>.Instance.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
        banner.OnLoadedAction += OnLoadedBanner;
    }

    public void OnLoadedBanner(GoogleMobileAdBanner bannerView)
    {
        banner.Hide();
    }

    public void ShowInterstitialAd()
    {
        if (ObscuredPrefs.GetInt("PlayTime") % showAdsBack == 0)
        {
            SA_Singleton<AndroidAdMobController>.Instance.ShowInterstitialAd();
        }
    }

    void OnDestroy()
    {
        if (banner != null)
        {
            banner.Hide();
        }
    }
}
