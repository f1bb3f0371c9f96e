using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Timed system message that hides itself after time seconds, two by default.
/// </summary>
public class CanvasSystemMassageManager : MonoBehaviour {

    [HideInInspector] public Text textMes;
    public static CanvasSystemMassageManager Instance;

    private void Awake() {
        Instance = this;
        textMes = GetComponentInChildren<Text>();
        gameObject.SetActive(false);
    }
    public void Show(string mes, float time = 2f) {
        textMes.text = mes;
        gameObject.SetActive(true);
        // Earlier delayed hides are not cancelled, so an older one can close a newer message
        // early.
        Invoker.InvokeDelayed(Hide, time);
    }
    public void Hide() {
        gameObject.SetActive(false);
    }
}
