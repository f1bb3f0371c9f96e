/*
 * Singleton that holds the info texts and images. Awake clears the death text and hides its image.
 * MessageProcessingShow reports to SystemManager on every call, but toggles the processing
 * indicator only when its state differs.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasInfoManager : MonoBehaviour {

    public static CanvasInfoManager Instance;
    public Text Text_Enemy;
    public Text Text_Friend;
    public Text Text_Pop;
    public Text Text_Lover;
    public Text Text_Dead;
    public GameObject ImageDead;
    public GameObject FPS;

    [SerializeField]  private GameObject MessageProcessing;

    private void Awake() {
        Instance = this;
        Text_Dead.text = string.Empty;
        ImageDead.SetActive(false);
    }
    public void MessageProcessingShow(bool bl) {
        SystemManager.Instance.MessageProcessTimePlus();

        if (MessageProcessing.activeSelf != bl) {
            MessageProcessing.SetActive(bl);
        }
    }
}
