using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Timed system message that hides itself after time seconds, two by default.
/// </summary>
public class CanvasSystemMassageManager : MonoBehaviour {

    [HideInInspector] public Text textMes;
    public static CanvasSystemMassageManager Instance;
    int showCount;

    private void Awake() {
        Instance = this;
        textMes = GetComponentInChildren<Text>();
        gameObject.SetActive(false);
    }
    public void Show(string mes, float time = 2f) {
        textMes.text = mes;
        gameObject.SetActive(true);
        // Only the latest Show's delayed hide closes the message, so an older one cannot close a
        // newer message early.
        int count = ++showCount;
        Invoker.InvokeDelayed(() => { if (this != null && count == showCount) { Hide(); } }, time);
    }
    public void Hide() {
        gameObject.SetActive(false);
    }
}
