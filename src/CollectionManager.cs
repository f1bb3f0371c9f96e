/*
 * Singleton counter panel. Show writes a title and a num/max pair into three Text fields and
 * reveals the panel; Hide deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionManager : MonoBehaviour{
    //Singleton
    public static CollectionManager Instance;
    public GameObject CollectionObj;
    public Text titletxt;
    public Text Numtxt;
    public Text Maxtxt;
    private void Awake() {
        // シングルトン
        Instance = this;
    }
    public void Show(string title , int num , int max){
        titletxt.text = title;
        Numtxt.text = num.ToString();
        // The slash goes with max, so Show("x", 3, 10) displays "3" and "/10".
        Maxtxt.text = "/"+max.ToString();
        if(!CollectionObj.activeSelf){
            CollectionObj.SetActive(true);
        }
    }

    //非表示
    public void Hide(){
        CollectionObj.SetActive(false);
    }
}
