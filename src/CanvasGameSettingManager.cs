/*
 * Settings canvas singleton that is hidden on Awake. UnlockRedraw hides the ad marks for the child
 * and cat characters once the save reports them unlocked, and copies the saved CarInsult flag to
 * the toggle.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CanvasGameSettingManager : MonoBehaviour {

    public static CanvasGameSettingManager Instance;
    public ButtonAdsPlay AdsMark_Child;
    public ButtonAdsPlay AdsMark_Cat;
    public ButtonAdsPlay AdsMark_Car1;
    public ButtonAdsPlay AdsMark_Car2;
    public GameObject[] MarkDown;
    public Toggle CarInsultToggle;

    private void Awake() {
        Instance = this;
        gameObject.SetActive(false);
    }
    public void UnlockRedraw() {
        // Only indices 2 and 4 of Unlock_Chara are checked here, and this method only ever clears
        // marks.
        if (SaveGameManager.Instance.Unlock_Chara[2]) Instance.AdsMark_Child.SetPlayMark(false);
        if (SaveGameManager.Instance.Unlock_Chara[4]) Instance.AdsMark_Cat.SetPlayMark(false);
        SetCarInsult(SaveGameManager.Instance.CarInsult);
    }
    public void SetCarInsult(bool bl) {
        //bl 有効=true
        CarInsultToggle.isOn = bl;
    }
}
