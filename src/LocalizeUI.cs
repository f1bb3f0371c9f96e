using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A UI image with one picture per language: the Chinese sprite while Localize's language is
/// "Chinese", the English one otherwise (the same rule as Localize.FindKey).
/// </summary>
public class LocalizeUI : MonoBehaviour
{
    [SerializeField] private Image image;
    [SerializeField] private Sprite EnglishSprite;
    [SerializeField] private Sprite ChineseSprite;

    void Start()
    {
        ChangeImage();
    }

    public void ChangeImage()
    {
        if (image == null)
        {
            image = GetComponent<Image>();
            if (image == null)
            {
                return;
            }
        }
        bool chinese = SingletonMonoBehaviour<Localize>.Instance.CurrentLanguage == SystemLanguage.Chinese.ToString();
        Sprite sp = chinese ? ChineseSprite : EnglishSprite;
        // A language without its own picture keeps the current one.
        if (sp != null)
        {
            image.sprite = sp;
        }
    }
}
