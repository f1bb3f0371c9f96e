// Stand-in for Google Mobile Ads' GoogleMobileAds.Api (SDK not available here): banners keep their load/show state and show nothing.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static string AppId { get; private set; }
        public static bool Initialized { get; private set; }

        public static void Initialize(string appId)
        {
            AppId = appId;
            Initialized = true;
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        public int Width { get; }
        public int Height { get; }

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        public string AdUnitId { get; }
        public AdSize Size { get; }
        public AdPosition Position { get; }
        public bool isLoaded { get; private set; }
        public bool isShowing { get; private set; }
        public bool isDestroyed { get; private set; }

        public event EventHandler<EventArgs> OnAdClosed;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            AdUnitId = adUnitId;
            Size = adSize;
            Position = position;
            // A new banner shows as soon as it is loaded, until Hide is called.
            isShowing = true;
        }

        /// <summary>
        /// Loading succeeds at once whenever the request is not null, with no network call and no
        /// load or failure event, unlike the SDK, which loads asynchronously and can fail.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            if (!isDestroyed && request != null)
            {
                isLoaded = true;
            }
        }

        public void Show()
        {
            if (!isDestroyed)
            {
                isShowing = true;
            }
        }

        public void Hide()
        {
            isShowing = false;
        }

        public void Destroy()
        {
            isDestroyed = true;
            isShowing = false;
            isLoaded = false;
        }

        // Stand-in only: the user closes the ad's overlay, as the SDK would report.
        public void StandInCloseAd()
        {
            if (!isDestroyed && OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }
    }

    public class InterstitialAd
    {
    }
}
