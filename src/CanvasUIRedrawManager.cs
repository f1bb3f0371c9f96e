/*
 * Singleton whose RedrawUILocalize calls ChangeImage on each LocalizeUI in its array, in array
 * order.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CanvasUIRedrawManager : MonoBehaviour {

    public static CanvasUIRedrawManager Instance;
    public LocalizeUI[] LocalizeUI;

    private void Awake() {
        Instance = this;
    }

    public void RedrawUILocalize() {
        for (int i = 0; i < LocalizeUI.GetLength(0); i++) {
            LocalizeUI[i].ChangeImage();
        }
    }
}
