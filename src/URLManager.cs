using UnityEngine;

/// <summary>
/// Opens web pages (store review, bug report, links) in the device browser. Made on first use when
/// no scene holds one.
/// </summary>
public class URLManager : MonoBehaviour
{
    private static URLManager instance;

    public static URLManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<URLManager>();
                if (instance == null)
                {
                    instance = new GameObject("URLManager").AddComponent<URLManager>();
                }
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    public void OpenURL(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            Debug.LogWarning("URLManager: empty url");
            return;
        }
        Debug.Log("OpenURL " + url);
        Application.OpenURL(url);
    }
}
