// Stand-in for Adfurikun's movie reward and interstitial utilities (SDK not available here): no video is ever prepared or finished unless a test's own stand-in call does it.
using System;
using System.Collections;
using UnityEngine;

public class AdfurikunMovieUtilityBase : MonoBehaviour
{
    // States sent to MovieRewardCallback, as the game reads them.
    public const int StatePrepareSuccess = 1;
    public const int StateStartPlaying = 2;
    public const int StateFinishPlaying = 3;
    public const int StateFailedPlaying = 4;
    public const int StateAdClose = 5;

    public string appID = "";
    public string adnetworkKey = "";

    public Action<string> onNotPrepared;
    public Action<string> onPrepareSuccess;
    public Action<string, string> onStartPlaying;
    public Action<string, string> onFinishPlaying;
    public Action<string, string> onFailedPlaying;
    public Action<string, string> onCloseAd;

    protected bool prepared;
    protected bool playing;
    protected GameObject srcObject;

    public bool isPlaying
    {
        get { return playing; }
    }

    protected void Notify(int state)
    {
        if (srcObject != null)
        {
            srcObject.SendMessage("MovieRewardCallback", new ArrayList { state, appID, adnetworkKey }, SendMessageOptions.DontRequireReceiver);
        }
    }

    protected void Play()
    {
        if (!prepared)
        {
            onNotPrepared?.Invoke(appID);
            return;
        }
        prepared = false;
        playing = true;
        onStartPlaying?.Invoke(appID, adnetworkKey);
        Notify(StateStartPlaying);
    }

    // Stand-in only: the ad network has a video ready.
    public void StandInPrepare()
    {
        prepared = true;
        onPrepareSuccess?.Invoke(appID);
        Notify(StatePrepareSuccess);
    }

    // Stand-in only: the playing video is watched to the end and closed.
    public void StandInFinishVideo()
    {
        if (!playing)
        {
            return;
        }
        playing = false;
        onFinishPlaying?.Invoke(appID, adnetworkKey);
        Notify(StateFinishPlaying);
        onCloseAd?.Invoke(appID, adnetworkKey);
        Notify(StateAdClose);
    }

    // Stand-in only: the playing video fails.
    public void StandInFailVideo()
    {
        if (!playing)
        {
            return;
        }
        playing = false;
        onFailedPlaying?.Invoke(appID, adnetworkKey);
        Notify(StateFailedPlaying);
    }
}

public class AdfurikunMovieRewardUtility : AdfurikunMovieUtilityBase
{
    public bool initialized;

    public void initializeMovieReward()
    {
        initialized = true;
    }

    public bool isPreparedMovieReward()
    {
        return prepared;
    }

    public void playMovieReward()
    {
        Play();
    }

    public void setMovieRewardSrcObject(GameObject obj)
    {
        srcObject = obj;
    }
}

public class AdfurikunMovieInterstitialUtility : AdfurikunMovieUtilityBase
{
}
