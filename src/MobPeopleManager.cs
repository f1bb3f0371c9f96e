/*
 * Keeps a fixed set of mob characters matched to the area the player is in by copying each mob's
 * position, AI settings and greeting from a per-area template that shares its index. Check handles
 * one mob per call and then reschedules itself every 0.05 seconds with Invoke, so a full pass is
 * spread over many frames. mArea remembers the area each mob was last set up for, and mobs already
 * set up for the current area are skipped. A pass ends when cursor reaches cmax, which resets
 * cursor to zero and stops, so each new pass needs an outside call to Check after Start has run.
 */
using UnityEngine;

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

    /// <summary>
    /// One entry per mob: the place that mob was last moved to, so repeat passes for the same place
    /// leave it alone.
    /// </summary>
    SystemManager.PlaceID[] mArea;

    /// <summary>
    /// Index of the next mob Check will handle; shared across the self-scheduled calls of one pass.
    /// </summary>
    int cursor;
    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        mArea = new SystemManager.PlaceID[Mobs.GetLength(0)];
        cmax = Mobs.GetLength(0);
    }
    
    /// <summary>
    /// Number of mobs, set in Start; reaching it ends the pass.
    /// </summary>
    int cmax;
    public void Check()
    {
        var place = SystemManager.Instance.m_CharaPlace;
        if (cursor >= cmax)
        {
            cursor = 0;
            return;
        }

        // Already placed for this area, so move on to the next mob without touching it.
        if (mArea[cursor] == place)
        {
            cursor++;
            Invoke("Check", 0.05f);
            return;
        }

        var CharaAI = Mobs[cursor].GetComponent<CharacterAI>();
        // Mobs that are fleeing, chasing, attacking or defending, or that have no health left, are
        // left where they are, and their mArea entry is not updated, so a later pass will try them
        // again.
        if (CharaAI.isMoveMode == CharacterAI.MoveMode.Runaway ||
            CharaAI.isMoveMode == CharacterAI.MoveMode.Chase ||
            CharaAI.isMoveMode == CharacterAI.MoveMode.Attack ||
            CharaAI.isMoveMode == CharacterAI.MoveMode.Defend ||
            CharaAI.GetComponent<Opsive.ThirdPersonController.Health>().CurrentHealth <= 0)
        {
            cursor++;
            Invoke("Check", 0.05f);
            return;
        }

        // The AI is reset before the template's settings are copied onto it.
        CharaAI.ResetAI();

        // Each branch reads the template array at the mob's own index, so that array must be at
        // least as long as Mobs. The transform and the character controller are both given the new
        // position. If the place matches none of the three areas, the mob is only reset, but the
        // place is still recorded.
        if (place == SystemManager.PlaceID.Yuhodo)
        {
            Mobs[cursor].transform.SetPositionAndRotation(AI_Yuhodo[cursor].transform.position, AI_Yuhodo[cursor].transform.rotation);
            Mobs[cursor].GetComponent<Opsive.ThirdPersonController.RigidbodyCharacterController>().SetPosition(AI_Yuhodo[cursor].transform.position);
            CharaAI.DeepCopy(AI_Yuhodo[cursor]);
            CharaAI.GetComponent<ChatEvent>().str_Aisatu = AI_Yuhodo[cursor].GetComponent<ChatEvent>().str_Aisatu;
        }
        if (place == SystemManager.PlaceID.Jutaku)
        {
            Mobs[cursor].transform.SetPositionAndRotation(AI_Jutaku[cursor].transform.position, AI_Jutaku[cursor].transform.rotation);
            Mobs[cursor].GetComponent<Opsive.ThirdPersonController.RigidbodyCharacterController>().SetPosition(AI_Jutaku[cursor].transform.position);
            CharaAI.DeepCopy(AI_Jutaku[cursor]);
            CharaAI.GetComponent<ChatEvent>().str_Aisatu = AI_Jutaku[cursor].GetComponent<ChatEvent>().str_Aisatu;
        }
        if (place == SystemManager.PlaceID.Yuenchi)
        {
            Mobs[cursor].transform.SetPositionAndRotation(AI_Yuenchi[cursor].transform.position, AI_Yuenchi[cursor].transform.rotation);
            Mobs[cursor].GetComponent<Opsive.ThirdPersonController.RigidbodyCharacterController>().SetPosition(AI_Yuenchi[cursor].transform.position);
            CharaAI.DeepCopy(AI_Yuenchi[cursor]);
            CharaAI.GetComponent<ChatEvent>().str_Aisatu = AI_Yuenchi[cursor].GetComponent<ChatEvent>().str_Aisatu;
        }
        Debug.Log("MobArea " + place + " " + Mobs[cursor].name + " pos " + Mobs[cursor].transform.position + " AI sitobj" + CharaAI.SitEventObj);
        mArea[cursor] = place;
        cursor++;
        Invoke("Check", 0.05f);
    }
}
