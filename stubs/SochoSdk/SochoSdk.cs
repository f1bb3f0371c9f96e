// Stand-in for the publisher's SochoSdk (SDK not available here): keeps which ads are shown; a rewarded video never finishes unless a test's own call completes it.
using System;

public class SochoSdk
{
    private static SochoSdk instance;
    private static Action pendingVideo;

    public static SochoSdk Instance
    {
        get { return instance ?? (instance = new SochoSdk()); }
    }

    public bool BigNativeLoaded { get; private set; }
    public bool BigNativeVisible { get; private set; }
    public int InterstitialShownCount { get; private set; }

    // The callback runs only when the video is watched to the end.
    public static void PlayVideo(Action onFinished)
    {
        pendingVideo = onFinished ?? (() => { });
    }

    // Stand-in only: the pending video is watched to the end; its callback runs.
    public static void StandInCompleteVideo()
    {
        Action done = pendingVideo;
        pendingVideo = null;
        done?.Invoke();
    }

    // Stand-in only: the pending video is closed early; its callback never runs.
    public static void StandInCancelVideo()
    {
        pendingVideo = null;
    }

    // Stand-in only: forget all state, as a fresh start of the app.
    public static void StandInReset()
    {
        instance = null;
        pendingVideo = null;
    }

    public void LoadBigNativeNormal()
    {
        BigNativeLoaded = true;
    }

    public void ShowBigNativeBottom()
    {
        BigNativeVisible = true;
    }

    public void CloseBigNative()
    {
        BigNativeVisible = false;
        BigNativeLoaded = false;
    }

    public void ShowInterstitial()
    {
        InterstitialShownCount++;
    }
}
