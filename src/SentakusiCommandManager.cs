using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills a choice panel: the title and one row per choice. Row k (0-based) is the button that
/// reports choice k+1 (ButtonSentakuSi); rows past the list, or with an empty label, are hidden
/// so the others keep their numbers.
/// </summary>
public class SentakusiCommandManager : MonoBehaviour
{
    [SerializeField] private Text TitleText;
    [SerializeField] private GameObject[] Rows = new GameObject[0];
    [SerializeField] private Text[] RowTexts = new Text[0];

    public void SetText(string title, string[] sentakusi)
    {
        if (TitleText != null)
        {
            TitleText.text = title;
            TitleText.gameObject.SetActive(!string.IsNullOrEmpty(title));
        }
        int count = sentakusi == null ? 0 : sentakusi.Length;
        if (count > Rows.Length)
        {
            Debug.LogWarning("SentakusiCommandManager: " + count + " choices, " + Rows.Length + " rows");
        }
        for (int i = 0; i < Rows.Length; i++)
        {
            bool show = i < count && !string.IsNullOrEmpty(sentakusi[i]);
            if (i < RowTexts.Length && RowTexts[i] != null)
            {
                RowTexts[i].text = i < count ? sentakusi[i] : string.Empty;
            }
            if (Rows[i] != null)
            {
                Rows[i].SetActive(show);
            }
        }
    }
}
