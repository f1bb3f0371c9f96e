/*
 * Plays reward videos through a reward utility found by name, and reacts to playback callbacks by
 * pausing time and muting sound, then restoring both. Awake finds the utility, Start initializes
 * it, and the first Update registers this object as the callback source. MovieRewardCallback then
 * receives the state code, app id and network key.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites this, so the copy that woke most recently is the instance.
    /// </summary>
    public static AdsManager Instance;
    [SerializeField]
    private bool Test;
    AdfurikunMovieRewardUtility adutil;
    private bool initialized;
    enum SCENE_STATE
    {
        MAIN = 0,
        QUIT_WAIT,
        QUIT,
        END,
    }
    private SCENE_STATE sceneState;
    [SerializeField]
    private string resultText;
    /// <summary>
    /// -1 means Time.timeScale is left alone. Any other value is the scale restored when playback
    /// fails or the video closes.
    /// </summary>
    private float tScale = -1f;

    public void Awake()
    {
        Instance = this;
        // The second name is the one Unity gives an instantiated prefab. If neither name is found,
        // adutil stays null and Start throws.
        GameObject go = GameObject.Find("AdfurikunMovieRewardUtility");
        if (go == null)
            go = GameObject.Find("AdfurikunMovieRewardUtility(Clone)");
        if (go != null && adutil == null)
        {
            adutil = go.GetComponent<AdfurikunMovieRewardUtility>();
        }
    }

    void Start()
    {
        adutil.initializeMovieReward();
    }

    /// <summary>
    /// Does nothing when no video is prepared, yet the scale is stored anyway. For example, with
    /// PlayMovieReward(1f), state 2 sets time to 0 and state 4 or 5 restores 1.
    /// </summary>
    public void PlayMovieReward(float Tscale = -1)
    {
        tScale = Tscale;
        if (adutil.isPreparedMovieReward())
        {
            adutil.playMovieReward();
        }
    }

    /// <summary>
    /// Polls every 0.2 seconds of scaled time, so it stalls while Time.timeScale is 0.
    /// </summary>
    IEnumerator StartMovie()
    {
        while (!adutil.isPreparedMovieReward())
        {
            yield return new WaitForSeconds(0.2f);
        }
        adutil.playMovieReward();
    }

    void Update()
    {
        if (initialized == false)
        {
            initialized = true;
            adutil.setMovieRewardSrcObject(gameObject);
        }

        // sceneState defaults to MAIN, the enum's zero value, where nothing happens.
        switch (sceneState)
        {
            case SCENE_STATE.QUIT_WAIT:
                sceneState = SCENE_STATE.QUIT;
                break;
            case SCENE_STATE.QUIT:
                sceneState = SCENE_STATE.END;
                break;
        }
    }

    //コールバック通知
    private void MovieRewardCallback(System.Collections.ArrayList vars)
    {
        // Order matters: state, app id, then network key. A cast throws if an element has another
        // type.
        int state = (int)vars[0];      //再生状態
        string appId = (string)vars[1];    //再生した動画のapp_id
        string adnetworkKey = (string)vars[2];    //再生した動画のadnetwork_key 

        // Only state 2 pauses and mutes, and only 4 and 5 undo that. After state 3, the game stays
        // paused until the video closes.
        switch (state)
        {
            case 1:
                resultText = "Adfuri リワード動画：準備完了\n";
                Debug.Log(resultText);
                break;
            case 2:
                if (tScale != -1)
                {
                    Time.timeScale = 0;
                }
                SoundManager.Instance.volume.mute = true;       
                resultText = "Adfuri リワード動画：再生開始\n";
                Debug.Log(resultText);
                break;
            case 3:
                resultText = "Adfuri リワード動画：再生完了\n";
                Debug.Log(resultText);
                break;
            case 4:
                if (tScale != -1)
                {
                    Time.timeScale = tScale;
                }
                SoundManager.Instance.volume.mute = false;              
                resultText = "Adfuri リワード動画：再生失敗\n";
                Debug.Log(resultText);
                break;
            case 5:
                if (tScale != -1)
                {
                    Time.timeScale = tScale;
                }
                SoundManager.Instance.volume.mute = false;            
                resultText = "Adfuri リワード動画：動画を閉じた\n";
                Debug.Log(resultText);
                // Invoke runs on scaled time, which has just been restored here.
                Invoke("OrientationLandscapeInvoke", 1f);
                break;
            default:
                resultText = "Adfuri リワード動画：その他\n";
                Debug.Log(resultText);
                break;
        }
    }

    void OrientationLandscapeInvoke()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
    }
}
