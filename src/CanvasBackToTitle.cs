/*
 * On Awake, registers itself as the static Instance and then hides its object.
 */
using UnityEngine;

public class CanvasBackToTitle : MonoBehaviour {

    public static CanvasBackToTitle Instance;

    private void Awake() {
        Instance = this;
        gameObject.SetActive(false);    //最初は非表示
    }

}
