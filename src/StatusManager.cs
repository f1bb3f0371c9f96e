/*
 * Fills and opens one character's status screen. ShowStatus reads the character's CharacterStatus
 * and its optional Health, writes each value through SetText, which skips any Text left
 * unassigned, and only then activates StatusCanvas. Names and item names go through Localize.
 */
using System.Text;
using Opsive.ThirdPersonController;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Status screen of a character: name, money, arm strength, shield, height, health and items,
/// read from its CharacterStatus (and Health) when the screen opens.
/// </summary>
public class StatusManager : MonoBehaviour
{
    private static StatusManager instance;

    [SerializeField] private GameObject StatusCanvas;
    [SerializeField] private Text NameText;
    [SerializeField] private Text MoneyText;
    [SerializeField] private Text ArmStrengthText;
    [SerializeField] private Text ShieldText;
    [SerializeField] private Text StatureText;
    [SerializeField] private Text HealthText;
    [SerializeField] private Text ItemsText;

    public static StatusManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<StatusManager>();
                if (instance == null)
                {
                    Debug.LogError(typeof(StatusManager) + " is nothing");
                }
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    public void ShowStatus(GameObject chara)
    {
        // Without a character or a CharacterStatus nothing is written, and the canvas stays as it
        // was.
        CharacterStatus cs = chara != null ? chara.GetComponent<CharacterStatus>() : null;
        if (cs == null)
        {
            Debug.LogWarning("StatusManager: no CharacterStatus on " + chara);
            return;
        }
        SetText(NameText, Localize.Instance.FindName(cs.Name));
        SetText(MoneyText, "￥" + cs.Money);
        SetText(ArmStrengthText, cs.ArmStrength.ToString());
        SetText(ShieldText, cs.SieldMax.ToString());
        // Stature shows at most one decimal: 162.5 gives "162.5cm" and 160 gives "160cm".
        SetText(StatureText, cs.Stature.ToString("0.#") + "cm");

        Health health = chara.GetComponent<Health>();
        // Health rounds up, so 0.2 left shows as 1 rather than 0; a character without Health shows
        // "-".
        SetText(HealthText, health != null ? Mathf.CeilToInt(health.CurrentHealth) + " / " + Mathf.CeilToInt(health.MaxHealth) : "-");

        // Items go one per line in list order; null entries are skipped, and an amount of 2 or
        // more adds " x2" and so on.
        StringBuilder sb = new StringBuilder();
        if (cs.items != null)
        {
            for (int i = 0; i < cs.items.Count; i++)
            {
                if (cs.items[i] == null) continue;
                if (sb.Length > 0) sb.Append("\n");
                sb.Append(Localize.Instance.FindKey(cs.items[i].Name));
                if (cs.items[i].Amount > 1) sb.Append(" x" + cs.items[i].Amount);
            }
        }
        SetText(ItemsText, sb.ToString());

        if (StatusCanvas != null)
        {
            StatusCanvas.SetActive(true);
        }
    }

    static void SetText(Text t, string s)
    {
        if (t != null)
        {
            t.text = s;
        }
    }
}
