using UnityEngine;

/// <summary>
/// Render resolution choice of the display settings: entry n of the table scales the screen size
/// found at start (1 = full, 0.5 = half), which saves power on phones.
/// </summary>
public class ResolutionManager : MonoBehaviour
{
    private static ResolutionManager instance;

    [SerializeField] private float[] Scales = new float[] { 1f, 0.75f, 0.5f };

    private int baseWidth;
    private int baseHeight;

    public static ResolutionManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ResolutionManager>();
                if (instance == null)
                {
                    Debug.LogError(typeof(ResolutionManager) + " is nothing");
                }
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
        baseWidth = Screen.width;
        baseHeight = Screen.height;
    }

    public void SetResolution(int reso)
    {
        if (reso < 0 || reso >= Scales.Length)
        {
            Debug.LogWarning("ResolutionManager: no resolution " + reso);
            return;
        }
        if (baseWidth <= 0 || baseHeight <= 0)
        {
            baseWidth = Screen.width;
            baseHeight = Screen.height;
        }
        int w = Mathf.Max(1, Mathf.RoundToInt(baseWidth * Scales[reso]));
        int h = Mathf.Max(1, Mathf.RoundToInt(baseHeight * Scales[reso]));
        Screen.SetResolution(w, h, true);
    }
}
