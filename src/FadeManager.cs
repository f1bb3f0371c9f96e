using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Scene changes with a fade: the screen fades out over the interval, the scene loads, then it
/// fades back in. Kept across scenes; made on first use when no scene holds one.
/// </summary>
public class FadeManager : MonoBehaviour
{
    private static FadeManager instance;

    // Full-screen cover (a black image) whose alpha is faded; optional.
    [SerializeField] private Image fadeImage;

    private bool isFading = false;

    public static FadeManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<FadeManager>();
                if (instance == null)
                {
                    instance = new GameObject("FadeManager").AddComponent<FadeManager>();
                }
            }
            return instance;
        }
    }

    void Awake()
    {
        if (this != Instance)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        SetAlpha(0f);
    }

    // A second request before the scene has loaded is ignored, so a double tap loads once; the
    // new scene may ask for the next one while it fades in.
    public void LoadScene(string scene, float interval)
    {
        if (isFading)
        {
            return;
        }
        StopAllCoroutines();
        StartCoroutine(TransScene(scene, interval));
    }

    IEnumerator TransScene(string scene, float interval)
    {
        isFading = true;
        // Real time, so a paused game (timeScale 0) still changes scene.
        float time = 0f;
        while (time < interval)
        {
            SetAlpha(time / interval);
            yield return null;
            time += Time.unscaledDeltaTime;
        }
        SetAlpha(1f);

        SceneManager.LoadScene(scene);
        isFading = false;

        time = 0f;
        while (time < interval)
        {
            SetAlpha(1f - time / interval);
            yield return null;
            time += Time.unscaledDeltaTime;
        }
        SetAlpha(0f);
    }

    void SetAlpha(float a)
    {
        if (fadeImage == null)
        {
            return;
        }
        Color c = fadeImage.color;
        fadeImage.color = new Color(c.r, c.g, c.b, Mathf.Clamp01(a));
        // The cover is drawn (and blocks taps) only while it is visible.
        fadeImage.enabled = a > 0f;
    }
}
