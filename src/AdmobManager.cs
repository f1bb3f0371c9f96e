using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Events;

/// <summary>
/// This is a persistent singleton. The first one is kept across scenes; a copy in a scene loaded
/// later removes itself, so only one banner exists.
/// </summary>
public class AdmobManager : MonoBehaviour
{
    private string appId;
    private string adUnitId;
    private InterstitialAd interstitial;
    [SerializeField]
    private bool Test;

    private BannerView bannerView;

    public static AdmobManager Instance;
    private int ClickCount ;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    private void Start()
    {
        // A copy that removed itself in Awake makes no banner of its own.
        if (Instance != this)
        {
            return;
        }
        appId = "ca-app-pub-XXXXXXXXXXXXXXXX~XXXXXXXXXX";
        // With Test set, the public sample app and banner IDs are used instead of the live ones.
        if (Test)
        {
            appId = "ca-app-pub-3940256099942544~3347511713";
        }
        MobileAds.Initialize(appId);
        RequestBanner();
    }

    private void RequestBanner()
    {
        adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
        if (Test)
        {
            adUnitId = "ca-app-pub-3940256099942544/6300978111";
        }
        // The old banner is destroyed before the new one is made, so only one native banner view
        // exists at a time.
        if (bannerView != null)
        {
            bannerView.Destroy();
        }

        // Create a 320x50 banner at the bottom of the screen.
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
        // The close handler is attached to each new banner. Destroyed banners no longer raise the
        // event.
        this.bannerView.OnAdClosed += OnClosedAd;
        // The banner loads hidden and appears only when AdmobBannerShow is called.
        bannerView.Hide();
    }


    public void AdmobBannerHide()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    public void AdmobBannerShow()
    {
        if (bannerView != null)
        {
            bannerView.Show();
            Debug.Log("Admob表示");
        }
    }

    public void OnClosedAd(object sender, System.EventArgs args)
    {
        // The count is never reset, so from the second close onward each close hides the banner.
        ClickCount++;
        if (ClickCount >= 2)
        {
            AdmobBannerHide();
        }
    }
}
