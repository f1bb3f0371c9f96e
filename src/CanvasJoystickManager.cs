/*
 * Joystick canvas singleton that registers Instance and starts hidden on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasJoystickManager : MonoBehaviour {

    public static CanvasJoystickManager Instance;

    private void Awake() {
        Instance = this;
        gameObject.SetActive(false);    //最初は非表示
    }
}
