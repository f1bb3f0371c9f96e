// Stand-in for the publisher's CytarenSdk (SDK not available here): records the privacy page and banner state; quitting asks Application to quit.
using UnityEngine;

public class CytarenSdk
{
    private static CytarenSdk instance;

    public static CytarenSdk Instance
    {
        get { return instance ?? (instance = new CytarenSdk()); }
    }

    public bool PrivacyContentsShown { get; private set; }
    public bool BannerVisible { get; private set; } = true;
    public bool QuitRequested { get; private set; }

    // Stand-in only: forget all state, as a fresh start of the app.
    public static void StandInReset()
    {
        instance = null;
    }

    public void ShowYinSiContents()
    {
        PrivacyContentsShown = true;
    }

    public void CloseBanner()
    {
        BannerVisible = false;
    }

    public void OnQuitGame()
    {
        QuitRequested = true;
        Application.Quit();
    }
}
