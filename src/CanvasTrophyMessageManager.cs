using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Trophy-earned banner that hides after time seconds, three by default.
/// </summary>
public class CanvasTrophyMessageManager : MonoBehaviour {

    [HideInInspector] public Text textMes;
    public static CanvasTrophyMessageManager Instance;

    private void Awake() {
        Instance = this;
        textMes = GetComponentInChildren<Text>();    //トロフィー文言
        gameObject.SetActive(false);
    }
    public void Show(string mes, float time = 3f) {
        textMes.text = mes;
        gameObject.SetActive(true);
        // An earlier pending Hide is cancelled, so a quick second Show keeps its full time.
        CancelInvoke("Hide");
        Invoke("Hide", time);
    }
    public void Hide() {
        gameObject.SetActive(false);
    }
}
