// Stand-in for Adfurikun's native ad view utility (SDK not available here): holds the callbacks; no native ad ever loads or plays.
using System;
using UnityEngine;

public class AdfurikunMovieNativeAdViewUtility : MonoBehaviour
{
    public Action<string> onLoadFinish;
    public Action<string, string> onLoadError;
    public Action<string> onPlayStart;
    public Action<string, bool> onPlayFinish;
    public Action<string, string> onPlayError;
}
