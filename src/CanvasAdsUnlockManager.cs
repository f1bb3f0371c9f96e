/*
 * Singleton that holds which kind of item (Type) and which index an ad reward should unlock.
 * SetUnlockItem stores both, and Awake hides the object when UnActiveOnStart is set.
 */
using UnityEngine;

public class CanvasAdsUnlockManager : MonoBehaviour {

    public static CanvasAdsUnlockManager Instance;
    public Type Unlocktype;
    public int UnlockNum; //実際に解放するのに使うインデックス
    [SerializeField] private bool UnActiveOnStart;

    [SerializeField]
    public enum Type {
        Cloth = 0,
        Face,
        Hair,
        Acce,
        Glasses,
        CharaChange,
    }
 
    private void Awake() {
        Instance = this;
        if (UnActiveOnStart) {
            gameObject.SetActive(false);
        }
    }

    public void SetUnlockItem(Type type, int num) {
        Unlocktype = type;
        UnlockNum = num;
    }

}
