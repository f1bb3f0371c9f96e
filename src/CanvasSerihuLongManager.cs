/*
 * Dialogue box singleton that is hidden on Awake. Show writes the speaker name and text into Sname
 * and Schat, then makes the box visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasSerihuLongManager : MonoBehaviour {

    public static CanvasSerihuLongManager Instance;
    public Text Sname;
    public Text Schat;

    private void Awake() {
        Instance = this;
        gameObject.SetActive(false);    //最初は非表示
    }
    public void Show(string Name, string txt) {
        Sname.text = Name;
        Schat.text = txt;
        gameObject.SetActive(true);
    }
}
