/*
 * Sets up the title screen. Start loads saved volumes, plays the title music, resets the time
 * scale, clears leftover spawned weapons, and hides the Load and Review buttons unless a save
 * exists. ShowSystemSetting fills the volume sliders when the settings canvas opens, and saves
 * language and volumes when it closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleManager : MonoBehaviour
{
    public static TitleManager Instance;

    public GameObject LoadButton;
    public GameObject CanvasSystem;
    public Slider[] Sliders;

    [SerializeField]
    private Text VerText;
    //Reviewボタン
    [SerializeField]
    private GameObject ReviewButton;

    //1GB以下の容量のAndroidでは使用禁止のUI一式
    [SerializeField]
    private GameObject Canvas1GB;

    void Awake()
    {
        Instance = this;
        Canvas1GB.SetActive(false);
    }

    void Start()
    {
        SoundManager.Instance.LoadVolumeAll();
        SoundManager.Instance.PlayBgm("audiostock_95964s");

        //ゲーム再開固定
        Time.timeScale = 1;
        //生成武器破壊用（オープニングからの対応）
        if (DestroyManager.Instance != null) { DestroyManager.Instance.DestoryAll(); }

        //ロードボタンの有無
        bool[] saved = new bool[2];
        // Without the key both entries stay false, so the two buttons are hidden; either entry
        // being true keeps them.
        if (ES3.KeyExists("Saved")) { saved = ES3.Load<bool[]>("Saved"); }
        if ( saved[0] == false && saved[1] == false) {
            LoadButton.SetActive(false);//ロードがないのでボタン削除
            ReviewButton.SetActive(false);
        }
        VerText.text = "Ver " + Application.version;
        //LoadがONになっていたら元に戻す
        if(LoadGameManager.Instance != null) 
        {
            LoadGameManager.Instance.LoadFlag = false;
            // The load flag is cleared and the memory-saving setting reapplied from SettingManager
            // only when a LoadGameManager exists.
            SystemSettingManager.Instance.SetMemorySave(SettingManager.Instance.MemorySave);
        }
    }

    public void ShowSystemSetting(bool bl)
    {
        //開いた瞬間の値を代入
        if (bl) {
            // Slider order is fixed: index 0 is bgm, 1 is se and 2 is voice.
            Sliders[0].value = SoundManager.Instance.volume.bgm;
            Sliders[1].value = SoundManager.Instance.volume.se;
            Sliders[2].value = SoundManager.Instance.volume.voice;
        }
        //閉じる瞬間に保存
        if (!bl)
        {
            Localize.Instance.SaveCurrentLanguage();
            SoundManager.Instance.SaveVolumeAll();//量はシステム設定が閉じたらセーブ

            //Reviewボタン再確認(JP<->EN言語変更時に親オブジェクトのアクティブ移動がないため値必要
            bool reviewOn = ReviewButton.activeSelf;
            ReviewButton.SetActive(false);
            // Turning the button off and back to its state forces it to refresh after a language
            // change; a button hidden for lack of a save stays hidden.
            ReviewButton.SetActive(reviewOn);
        }
        CanvasSystem.SetActive(bl);
    }
}
