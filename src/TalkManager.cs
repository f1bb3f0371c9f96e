using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.Abilities;
using UnityEngine;

/// <summary>
/// Talking with NPCs. Talk (the Talk button) speaks to the character of the talk area
/// (CharacterStatus.GiveChara): its long chat (ChatLongSetting) if it has one to give, else its
/// greeting. GiveAnime turns the two to each other and plays the give / receive motions.
/// </summary>
public class TalkManager : MonoBehaviour
{
    private static TalkManager instance;

    // Generic-animation states of the giver and the receiver.
    [SerializeField] private string GiveState = "Give";
    [SerializeField] private string ReceiveState = "Receive";

    public static TalkManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<TalkManager>();
                if (instance == null)
                {
                    Debug.LogError(typeof(TalkManager) + " is nothing");
                }
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    public void Talk()
    {
        CharacterStatus player = SystemManager.Instance.m_CharacterStatus;
        GameObject chara = player != null ? player.GiveChara : null;
        if (chara == null)
        {
            return;
        }
        ChatLongSetting longChat = chara.GetComponent<ChatLongSetting>();
        if (longChat != null && longChat.Chat())
        {
            return;
        }
        ChatEvent chat = chara.GetComponent<ChatEvent>();
        if (chat != null && !chat.isDied && chat.str_Aisatu.Length > 0)
        {
            chat.Chat(Localize.Instance.FindChat(chat.str_Aisatu), 4f);
        }
    }

    public void GiveAnime(CharacterStatus giver, CharacterStatus receiver)
    {
        if (giver == null || receiver == null)
        {
            return;
        }
        Face(receiver.transform, giver.transform.position);
        // A seated giver hands it over from the seat.
        Sit sit = giver.GetComponent<Sit>();
        if (sit == null || !sit.IsActive)
        {
            Face(giver.transform, receiver.transform.position);
        }
        PlayState(giver.gameObject, GiveState);
        PlayState(receiver.gameObject, ReceiveState);
    }

    static void Face(Transform trm, Vector3 target)
    {
        Vector3 dir = target - trm.position;
        dir.y = 0f;
        if (dir.sqrMagnitude > 0.0001f)
        {
            trm.rotation = Quaternion.LookRotation(dir);
        }
    }

    static void PlayState(GameObject chara, string state)
    {
        if (string.IsNullOrEmpty(state))
        {
            return;
        }
        RigidbodyCharacterController controller = chara.GetComponent<RigidbodyCharacterController>();
        if (controller != null)
        {
            controller.TryStartGenericAnime(state, state);
        }
    }
}
