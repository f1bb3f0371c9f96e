using System.Collections.Generic;
using Opsive.ThirdPersonController;
using UnityEngine;

/// <summary>
/// The town's police officers ("Keikan"). Stealing a police car or killing an officer sets every
/// living officer on the offender; KeikanChase(false, ..) calls them off and back to their duty.
/// </summary>
public class PoliceManager : MonoBehaviour
{
    private static PoliceManager instance;

    [SerializeField] private List<GameObject> Keikans = new List<GameObject>();
    // Notice shown when a chase starts (a key of Localize's event table; empty = none).
    [SerializeField] private string ChaseNotice = string.Empty;

    private GameObject chaseTarget;

    public static PoliceManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<PoliceManager>();
                if (instance == null)
                {
                    Debug.LogError(typeof(PoliceManager) + " is nothing");
                }
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    public void KeikanChase(bool chase, GameObject target)
    {
        if (chase && target == null)
        {
            return;
        }
        bool started = chase && chaseTarget != target;
        chaseTarget = chase ? target : null;
        for (int i = 0; i < Keikans.Count; i++)
        {
            GameObject keikan = Keikans[i];
            if (keikan == null || keikan == target || !keikan.activeInHierarchy)
            {
                continue;
            }
            Health health = keikan.GetComponent<Health>();
            if (health != null && health.CurrentHealth <= 0)
            {
                continue;
            }
            CharacterAI ai = keikan.GetComponent<CharacterAI>();
            if (ai == null)
            {
                continue;
            }
            if (chase)
            {
                ai.enabled = true;
                ai.Agent_Target = target.transform;
                ai.AttackerAdd(target);
                ai.ChangeMoveMode(CharacterAI.MoveMode.Chase);
            }
            else
            {
                ai.AttackerReset();
                ai.ResetAI();
            }
        }
        if (started && ChaseNotice.Length > 0 && SystemManager.Instance != null)
        {
            SystemManager.Instance.ShowEventNotice(Localize.Instance.FindEvent(ChaseNotice));
        }
    }

    // An officer was killed: the others go after the killer.
    public void PoliceDie(GameObject attacker)
    {
        if (attacker == null)
        {
            return;
        }
        KeikanChase(true, attacker);
    }
}
