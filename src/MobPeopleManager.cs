using UnityEngine;

/// <summary>
/// Moves background characters to the player's current area one at a time, spreading the work over
/// frames with a 0.05 second delay between characters.
/// </summary>
public class MobPeopleManager : MonoBehaviour
{
    public static MobPeopleManager Instance;
    [Sirenix.OdinInspector.ListDrawerSettings(ShowIndexLabels = true)]
    public GameObject[] Mobs;
    [Sirenix.OdinInspector.ListDrawerSettings(ShowIndexLabels = true)]
    public CharacterAI[] AI_Yuhodo;
    [Sirenix.OdinInspector.ListDrawerSettings(ShowIndexLabels = true)]
    public CharacterAI[] AI_Jutaku;
    [Sirenix.OdinInspector.ListDrawerSettings(ShowIndexLabels = true)]
    public CharacterAI[] AI_Yuenchi;

    SystemManager.PlaceID[] mArea;

    int i;
    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // One remembered area per mob; Mobs, AI_Yuhodo, AI_Jutaku and AI_Yuenchi are indexed
        // together, so each template array needs at least as many entries as Mobs.
        mArea = new SystemManager.PlaceID[Mobs.GetLength(0)];
        cmax = Mobs.GetLength(0);
    }
    
    int cmax;
    public void Check()
    {
        var place = SystemManager.Instance.m_CharaPlace;
        // Reaching the end resets the cursor and stops the chain, so the next Check call starts a
        // fresh pass from the first mob.
        if (i >= cmax)
        {
            i = 0;
            return;
        }

        // Mobs already placed in this area are skipped, so repeated passes only touch mobs that
        // still need moving.
        if (mArea[i] == place)
        {
            i++;
            Invoke("Check", 0.05f);
            return;
        }

        var CharaAI = Mobs[i].GetComponent<CharacterAI>();
        // Mobs that are fleeing, chasing, fighting or dead are left in place and keep their old
        // area, so a later pass can move them once they calm down.
        if (CharaAI.isMoveMode == CharacterAI.MoveMode.Runaway ||
            CharaAI.isMoveMode == CharacterAI.MoveMode.Chase ||
            CharaAI.isMoveMode == CharacterAI.MoveMode.Attack ||
            CharaAI.isMoveMode == CharacterAI.MoveMode.Defend ||
            CharaAI.GetComponent<Opsive.ThirdPersonController.Health>().CurrentHealth <= 0)
        {
            i++;
            Invoke("Check", 0.05f);
            return;
        }

        CharaAI.ResetAI();

        if (place == SystemManager.PlaceID.Yuhodo)
        {
            Mobs[i].transform.SetPositionAndRotation(AI_Yuhodo[i].transform.position, AI_Yuhodo[i].transform.rotation);
            // The controller gets the position as well, so the rigidbody does not pull the
            // character back to where it was.
            Mobs[i].GetComponent<Opsive.ThirdPersonController.RigidbodyCharacterController>().SetPosition(AI_Yuhodo[i].transform.position);
            CharaAI.DeepCopy(AI_Yuhodo[i]);
            CharaAI.GetComponent<ChatEvent>().str_Aisatu = AI_Yuhodo[i].GetComponent<ChatEvent>().str_Aisatu;
        }
        if (place == SystemManager.PlaceID.Jutaku)
        {
            Mobs[i].transform.SetPositionAndRotation(AI_Jutaku[i].transform.position, AI_Jutaku[i].transform.rotation);
            Mobs[i].GetComponent<Opsive.ThirdPersonController.RigidbodyCharacterController>().SetPosition(AI_Jutaku[i].transform.position);
            CharaAI.DeepCopy(AI_Jutaku[i]);
            CharaAI.GetComponent<ChatEvent>().str_Aisatu = AI_Jutaku[i].GetComponent<ChatEvent>().str_Aisatu;
        }
        if (place == SystemManager.PlaceID.Yuenchi)
        {
            Mobs[i].transform.SetPositionAndRotation(AI_Yuenchi[i].transform.position, AI_Yuenchi[i].transform.rotation);
            Mobs[i].GetComponent<Opsive.ThirdPersonController.RigidbodyCharacterController>().SetPosition(AI_Yuenchi[i].transform.position);
            CharaAI.DeepCopy(AI_Yuenchi[i]);
            CharaAI.GetComponent<ChatEvent>().str_Aisatu = AI_Yuenchi[i].GetComponent<ChatEvent>().str_Aisatu;
        }
        Debug.Log("MobArea " + place + " " + Mobs[i].name + " pos " + Mobs[i].transform.position + " AI sitobj" + CharaAI.SitEventObj);
        // The area is recorded only after a move, which is what lets the skip check above work.
        mArea[i] = place;
        i++;
        Invoke("Check", 0.05f);
    }
}
