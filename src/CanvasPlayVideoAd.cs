/*
 * Video ad canvas singleton, hidden on Awake, that stores an integer written by SetInt and read
 * back by GetInt.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasPlayVideoAd : MonoBehaviour
{
    public static CanvasPlayVideoAd Instance;
    int num;

    private void Awake() {
        Instance = this;
        gameObject.SetActive(false);    //最初は非表示
    }

    public void SetInt(int i) {
        num = i;    //何の報酬かを識別
    }

    public int GetInt() { return num; }
}
