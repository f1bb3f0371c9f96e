/*
 * On the first frame, it finds three ad utility objects by exact name and points each utility's
 * callbacks at this component's handlers. Every handler only writes a timestamped line into a log
 * string, newest first. Update also moves a small scene state machine one step per frame from
 * QUIT_WAIT to QUIT to END, quitting the application at the QUIT step. In MAIN, which the
 * constructor sets, Update does nothing beyond the one-time setup.
 */
using UnityEngine;
using System;

[Serializable]
public class AdfurikunSample : MonoBehaviour
{
    /// <summary>
    /// Only Update reads this. MAIN and END are idle, and QUIT_WAIT and QUIT are each passed
    /// through in one frame.
    /// </summary>
    private SCENE_STATE sceneState;
    /// <summary>
    /// False until the first Update, which does the lookup and wiring once and then sets it.
    /// </summary>
    private bool initialized;
    /// <summary>
    /// Newest entry first, because addLog puts each line in front of the existing text.
    /// </summary>
    private string logText;
    private AdfurikunMovieRewardUtility rewardUtility;
    private AdfurikunMovieInterstitialUtility interstitialUtility;
    private AdfurikunMovieNativeAdViewUtility nativeAdViewUtility;

    /// <summary>
    /// Sets the starting state and an empty log before any Unity callback runs.
    /// </summary>
    public AdfurikunSample()
    {
        sceneState = SCENE_STATE.MAIN;
        logText = string.Empty;
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // Setup runs on the first frame only.
        if (initialized == false)
        {
            // This is set before the lookups. If a lookup below throws, later frames skip the
            // setup rather than retry it.
            initialized = true;
            // GameObject.Find returns null when no active object has the name, and the matching
            // GetComponent call below would then throw.
            GameObject pObjRewardUtility = GameObject.Find("AdfurikunMovieRewardUtility");
            GameObject pObjInterstitialUtility = GameObject.Find("AdfurikunMovieInterstitialUtility");
            GameObject pObjNativeAdViewUtility = GameObject.Find("AdfurikunMovieNativeAdViewUtility");

            this.rewardUtility = pObjRewardUtility.GetComponent<AdfurikunMovieRewardUtility>();
            this.interstitialUtility = pObjInterstitialUtility.GetComponent<AdfurikunMovieInterstitialUtility>();
            this.nativeAdViewUtility = pObjNativeAdViewUtility.GetComponent<AdfurikunMovieNativeAdViewUtility>();
            // Reward events go to the onReward handlers, and the interstitial events below go to
            // handlers whose messages name the interstitial ad.
            this.rewardUtility.onNotPrepared = new System.Action<string>(this.onRewardNotPrepared);
            this.rewardUtility.onPrepareSuccess = new System.Action<string>(this.onRewardPrepareSuccess);
            this.rewardUtility.onStartPlaying = new System.Action<string, string>(this.onRewardStartPlaying);
            this.rewardUtility.onFinishPlaying = new System.Action<string, string>(this.onRewardFinishPlaying);
            this.rewardUtility.onFailedPlaying = new System.Action<string, string>(this.onRewardFailedPlaying);
            this.rewardUtility.onCloseAd = new System.Action<string, string>(this.onRewardCloseAd);
            this.interstitialUtility.onNotPrepared = new System.Action<string>(this.onNotPrepared);
            this.interstitialUtility.onPrepareSuccess = new System.Action<string>(this.onPrepareSuccess);
            this.interstitialUtility.onStartPlaying = new System.Action<string, string>(this.onStartPlaying);
            this.interstitialUtility.onFinishPlaying = new System.Action<string, string>(this.onFinishPlaying);
            this.interstitialUtility.onFailedPlaying = new System.Action<string, string>(this.onFailedPlaying);
            this.interstitialUtility.onCloseAd = new System.Action<string, string>(this.onCloseAd);
            // The native ad utility has its own events: load finish and error, and play start,
            // finish and error. Their second argument is an error code or a video flag.
            this.nativeAdViewUtility.onLoadFinish = new System.Action<string>(this.onLoadFinish);
            this.nativeAdViewUtility.onLoadError = new System.Action<string, string>(this.onLoadError);
            this.nativeAdViewUtility.onPlayStart = new System.Action<string>(this.onPlayStart);
            this.nativeAdViewUtility.onPlayFinish = new System.Action<string, bool>(this.onPlayFinish);
            this.nativeAdViewUtility.onPlayError = new System.Action<string, string>(this.onPlayError);

            // The first log entry, written once all handlers are in place.
            addLog("読込開始");
        }

        // At most one step per frame, so Application.Quit runs two frames after the state becomes
        // QUIT_WAIT.
        SCENE_STATE state = this.sceneState;
        if (state != SCENE_STATE.MAIN)
        {
            if (state == SCENE_STATE.QUIT_WAIT)
            {
                this.sceneState = SCENE_STATE.QUIT;
            }
            else if (state == SCENE_STATE.QUIT)
            {
                // END is set before quitting, so later frames fall into the empty END branch if
                // the application keeps running, as it does in the Editor.
                this.sceneState = SCENE_STATE.END;
                Application.Quit();
            }
            else if (state == SCENE_STATE.END)
            {
            }
        }
    }

    /// <summary>
    /// Like every handler here, this only logs, with the app id at the start of the message.
    /// </summary>
    public virtual void onRewardNotPrepared(string appID)
    {
        //準備が整っていない状態でplayした時に呼ばれる
        this.addLog(appID + ":準備が未完了");
    }

    public virtual void onRewardPrepareSuccess(string appID)
    {
        //playに使うitemが準備でき再生可能
        this.addLog(appID + ":準備完了");
    }

    /// <summary>
    /// Only the start-of-play handlers put the ad network key into the log.
    /// </summary>
    public virtual void onRewardStartPlaying(string appID, string adnetworkKey)
    {
        //広告再生開始時に呼ばれる
        this.addLog(appID + ":再生開始(" + adnetworkKey + ")");
    }

    public virtual void onRewardFinishPlaying(string appID, string adnetworkKey)
    {
        //広告が正常終了した場合に呼ばれる
        this.addLog(appID + ":再生完了");
    }

    public virtual void onRewardFailedPlaying(string appID, string adnetworkKey)
    {
        //広告再生中に問題が発生した場合に呼ばれる
        this.addLog(appID + ":再生失敗");
    }

    public virtual void onRewardCloseAd(string appID, string adnetworkKey)
    {
        //動画を閉じた時に呼ばれる
        this.addLog(appID + ":動画を閉じた");
    }

    public virtual void onNotPrepared(string appID)
    {
        //準備が整っていない状態でplayした時に呼ばれる
        this.addLog(appID + ":インタースティシャル準備が未完了");
    }

    public virtual void onPrepareSuccess(string appID)
    {
        //playに使うitemが準備でき再生可能
        this.addLog(appID + ":インタースティシャル準備完了");
    }

    /// <summary>
    /// The interstitial start handler is the only interstitial handler that logs the network key.
    /// </summary>
    public virtual void onStartPlaying(string appID, string adnetworkKey)
    {
        //広告再生開始時に呼ばれる
        this.addLog(appID + ":インタースティシャル再生開始(" + adnetworkKey + ")");
    }

    public virtual void onFinishPlaying(string appID, string adnetworkKey)
    {
        //広告が正常終了した場合に呼ばれる
        this.addLog(appID + ":インタースティシャル再生完了");
    }

    public virtual void onFailedPlaying(string appID, string adnetworkKey)
    {
        //広告再生中に問題が発生した場合に呼ばれる
        this.addLog(appID + ":インタースティシャル再生失敗");
    }

    public virtual void onCloseAd(string appID, string adnetworkKey)
    {
        //動画を閉じた時に呼ばれる
        this.addLog(appID + ":インタースティシャル動画を閉じた");
    }

    public virtual void onLoadFinish(string appID)
    {
        //ネイティブ広告の読み込みが成功した場合に呼ばれる
        this.addLog(appID + ":ネイティブ広告の読み込み成功");
    }

    /// <summary>
    /// The error code is written as received, with no interpretation.
    /// </summary>
    public virtual void onLoadError(string appID, string errorCode)
    {
        //ネイティブ広告の読み込みが失敗した場合に呼ばれる
        this.addLog(appID + ":ネイティブ広告の読み込み失敗, エラーコード:" + errorCode);
    }

    public virtual void onPlayStart(string appID)
    {
        //ネイティブ広告の再生が開始された場合に呼ばれる
        this.addLog(appID + ":ネイティブ広告の再生開始");
    }

    /// <summary>
    /// String concatenation turns the flag into True or False in the log.
    /// </summary>
    public virtual void onPlayFinish(string appID, bool isVideo)
    {
        //ネイティブ広告の再生が完了した場合に呼ばれる
        this.addLog(appID + ":ネイティブ広告の再生完了, isVideo:" + isVideo);
    }

    public virtual void onPlayError(string appID, string errorCode)
    {
        //ネイティブ広告の再生に失敗した場合に呼ばれる
        this.addLog(appID + ":ネイティブ広告の再生失敗, エラーコード:" + errorCode);
    }

    /// <summary>
    /// A null str adds nothing but the timestamp, because C# concatenation treats null as empty.
    /// </summary>
    private void addLog(object str)
    {
        // Local time as HH:mm:ss, wrapped in a rich-text size tag. For example, at 14:05:09 with
        // "x", the log gains "<size=18>14:05:09: x</size>" and a newline on top.
        this.logText = "<size=18>" + DateTime.Now.ToString("HH:mm:ss: ") + str + "</size>\n" + this.logText;
    }

    /// <summary>
    /// Empty and virtual, so a subclass can override it. Nothing in this class calls it.
    /// </summary>
    public virtual void Main()
    {
    }
}//AdfurikunSample
