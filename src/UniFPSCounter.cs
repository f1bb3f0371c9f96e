/*
 * Measures frame rate over windows just over half a second long and publishes it to
 * SystemManager.NowFPS. When ON is true it shows the whole-number rate in m_text, and otherwise it
 * hides that text.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class UniFPSCounter : MonoBehaviour
{


    [SerializeField]
    private Text m_text;

    int screenLongSide;
    //Rect標準メソッドのバックアップ
    Rect boxRect;

    //自作FPS計算用パラメータ
    int frameCount;
    float elapsedTime;
    double frameRate;

    //表示用テキストスタイル
    GUIStyle style = new GUIStyle();

    public bool ON = true;

    private void Awake()
    {
        //FPSCounterをシーンで保持したまま遷移するようにする
        DontDestroyOnLoad(this.gameObject);
    }

    void Update()
    {
        //自作のFPS計算でインクリメント
        frameCount++;
        // Unscaled time keeps the measured rate independent of Time.timeScale.
        elapsedTime += Time.unscaledDeltaTime;

        //自作のFPS計算は0.5秒ごとに結果求める
        if (elapsedTime > 0.5f)
        {
            //小数点第１位で四捨五入
            frameRate = Math.Round(frameCount / elapsedTime, 1, MidpointRounding.AwayFromZero);

            //変数初期化
            frameCount = 0;
            elapsedTime = 0;

            // For example, 31 frames over 0.52 s gives 59.615, stored as 59.6 and shown as 59.
            // NowFPS is updated even when ON is false.
            SystemManager.NowFPS = frameRate;

            if (ON)
            {
                if (!m_text.enabled)
                {
                    m_text.enabled = true;
                }
                m_text.text = " " + (int)frameRate;
            }
            else
            {
                m_text.enabled = false;
            }
        }
    }
}
