using UnityEngine;

/// <summary>
/// Aftermath of a smashed house (HouseBreak): StartEvent sends enemies out of the ruins at a spawn
/// point against whoever broke it; MomogumiVisible starts the Momogumi fire show (burning
/// headquarters, siren) while the gang boss KumityoObj still lives.
/// </summary>
public class BuildingBreakManager : MonoBehaviour
{
    private static BuildingBreakManager instance;

    // The Momogumi boss (has Health); a dead boss means no more show.
    public GameObject KumityoObj;

    // Enemy templates (inactive in the scene) for close combat and for snipers.
    [SerializeField] private GameObject MeleeEnemy;
    [SerializeField] private GameObject SniperEnemy;
    [SerializeField] private Transform EnemyParent;
    // Spacing (m) of enemies that share a spawn point.
    [SerializeField] private float Spacing = 1.5f;

    // Fire, smoke and police cars of the show; the siren SE and an event notice key.
    [SerializeField] private GameObject[] MomogumiObjs = new GameObject[0];
    [SerializeField] private string SirenSe = string.Empty;
    [SerializeField] private string MomogumiNotice = string.Empty;

    public static BuildingBreakManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<BuildingBreakManager>();
                if (instance == null)
                {
                    Debug.LogError(typeof(BuildingBreakManager) + " is nothing");
                }
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Makes num enemies (snipers or melee) at the point, lined up across it, attacking the
    /// attacker, or the player when the attacker is no character (a car, a rock). Nothing spawns
    /// while enemies are turned off.
    /// </summary>
    public void StartEvent(GameObject attacker, Transform point, bool isSniper, int num)
    {
        GameObject template = isSniper ? SniperEnemy : MeleeEnemy;
        if (template == null || point == null || num <= 0)
        {
            return;
        }
        if (SystemManager.Instance.CharacterEnemy != null && !SystemManager.Instance.CharacterEnemy.activeSelf)
        {
            return;
        }
        GameObject target = attacker != null && attacker.GetComponent<CharacterStatus>() != null ? attacker : SystemManager.Instance.m_Character;
        for (int i = 0; i < num; i++)
        {
            Vector3 pos = point.position + point.right * Spacing * (i - (num - 1) * 0.5f);
            GameObject obj = Instantiate(template, pos, point.rotation);
            if (EnemyParent != null)
            {
                obj.transform.SetParent(EnemyParent, true);
            }
            obj.SetActive(true);
            CharacterAI ai = obj.GetComponent<CharacterAI>();
            if (ai != null && target != null)
            {
                ai.Agent_Target = target.transform;
                ai.AttackerAdd(target);
                ai.ChangeMoveMode(CharacterAI.MoveMode.Attack);
                ai.enabled = true;
            }
            SystemManager.Instance.BattleCntAdd(obj, true);
        }
    }

    public void MomogumiVisible()
    {
        if (KumityoObj != null)
        {
            Opsive.ThirdPersonController.Health health = KumityoObj.GetComponent<Opsive.ThirdPersonController.Health>();
            if (health != null && health.CurrentHealth <= 0)
            {
                return;
            }
            KumityoObj.SetActive(true);
        }
        for (int i = 0; i < MomogumiObjs.Length; i++)
        {
            if (MomogumiObjs[i] != null)
            {
                MomogumiObjs[i].SetActive(true);
            }
        }
        if (SirenSe.Length > 0)
        {
            SoundManager.Instance.PlaySe(SirenSe);
        }
        if (MomogumiNotice.Length > 0)
        {
            SystemManager.Instance.ShowEventNotice(Localize.Instance.FindEvent(MomogumiNotice));
        }
    }
}
