/*
 * Runs a timed chapel scene. Between 18:00 and 21:00 of game time, with the tracked position
 * inside a box, CharacterBeginCheck starts CharacterShow. CharacterShow spawns Hanayome, Hanamuko
 * and the seated Man and Woman rows over several frames, then enables the component. Update then
 * watches m_EnemyHealth and clears the Event_Wedding1 mission once every entry is at zero. Outside
 * those hours CharacterHide destroys everything and empties the lists, and the Showed,
 * EventBegined and Clear flags gate each step.
 */
using Opsive.ThirdPersonController;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChapelEventManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one other code reaches.
    /// </summary>
    public static ChapelEventManager Instance;

    [SerializeField]
    private GameObject Hanayome;
    [SerializeField]
    private GameObject Hanamuko;
    /// <summary>
    /// Spawn points for ResetCharacter, read in Awake from the serialized objects before
    /// CharacterShow overwrites those fields with fresh instances.
    /// </summary>
    private Vector3 PosMuko;
    private Vector3 PosYome;
    /// <summary>
    /// One man is spawned per entry, and SitObjMan and SanretuManTxt are indexed by the same count,
    /// so they need at least as many entries; the same holds for PosWoman with SitObjWoman and
    /// SanretuWomanTxt.
    /// </summary>
    [SerializeField]
    private Transform[] PosMan;
    [SerializeField]
    private Transform[] PosWoman;
    [SerializeField]
    private SitObject[] SitObjWoman;
    [SerializeField]
    private SitObject[] SitObjMan;
    [SerializeField]
    private Material[] SanretuWomanMate;
    private List<GameObject> Man = new List<GameObject>();
    private List<GameObject> Woman = new List<GameObject>();
    private string HanayomeFilePath = "Enemy/MobGirl_Weding2";
    private string HanamukoFilePath = "Enemy/taxido_white";
    private string SanretuWomanFilePath = "Character/2_sifuku_yellow_onepi (Chapel)";
    private string SanretuManfilePath = "Character/Yakuza2_FBX_LOD3MNeckTieWhiteBody (Chapel)";
    /// <summary>
    /// Indexed by seat; an empty entry leaves the prefab's own ChatEvent text in place.
    /// </summary>
    private string[] SanretuWomanTxt = new string[]
    {
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        "いつまでやってるのかな。",
        "おなかすいた･･･。",
        "絶対結婚してやる！！",
        "ブーケトスまだかな。",
    };
    private string[] SanretuManTxt = new string[]
    {
        string.Empty,
        string.Empty,
        "すぐ別れるほうに1万円かける。",
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
    };
    /// <summary>
    /// Every entry must reach zero health for the mission to clear; CharacterShow appends Hanayome
    /// and Hanamuko after any serialized entries.
    /// </summary>
    [SerializeField]
    private List<Health> m_EnemyHealth = new List<Health>();
    /// <summary>
    /// True from the first step of CharacterShow until CharacterHide completes.
    /// </summary>
    private bool Showed;
    /// <summary>
    /// Nothing here sets this back to false, so the notice appears at most once per component
    /// lifetime.
    /// </summary>
    private bool EventBegined;
    private bool Clear;

    private void Awake()
    {
        Instance = this;
        PosMuko = Hanamuko.transform.position;
        PosYome = Hanayome.transform.position;
        // Update stays off until CharacterShow finishes, so the health check never runs on a
        // half-filled list.
        this.enabled = false;
    }

    public void CharacterBeginCheck()
    {
        // GameTime is in seconds: 64800 / 3600 = 18 and 75600 / 3600 = 21, matching the notice;
        // both bounds are exclusive.
        if (SystemManager.Instance.GameTime > 64800f && SystemManager.Instance.GameTime < 75600f)
        {
            if (!EventBegined)
            {
                EventBegined = true;
                if (!TrophyManager.Instance.MissionCheck(Trophy.ID.Event_Wedding1))
                {
                    SystemManager.Instance.ShowEventNotice(SingletonMonoBehaviour<Localize>.Instance.FindEvent("ウエディングチャペルで挙式!") + "\n18:00-21:00");
                }
            }

            // The box is 250 < Mx < 321, My > 5.9 and -229 < Mz < -54; Showed is set synchronously
            // at the coroutine's start, so later calls cannot start a second spawn.
            if (SystemManager.Instance.Mx > 250f && SystemManager.Instance.My > 5.9f && SystemManager.Instance.Mz > -229f && SystemManager.Instance.Mx < 321f && SystemManager.Instance.Mz < -54f && !Showed)
            {
                StartCoroutine(CharacterShow());
            }
        }
        else
        {
            // CharacterHide may return early, and it is retried on later calls outside the hours.
            if (Showed)
            {
                CharacterHide();
            }
        }
    }

    public IEnumerator CharacterShow()
    {
        Showed = true;
        // Assigned before the first yield, so Hanayome exists whenever Showed is true, which
        // CharacterHide relies on.
        Hanayome = Instantiate(Resources.Load<GameObject>(HanayomeFilePath));
        Hanayome.GetComponent<RagdollGenerater>().RagdollCopy = RagdollManager.Instance.RagdollGirlMixamo;
        // With friendly fire off both characters get the Enemy tag and layer 30; with it on,
        // Character 1 and layer 31.
        if (!SaveGameManager.Instance.FriendlyFire)
        {
            Hanayome.tag = "Enemy";
            Hanayome.layer = 30;
        }
        else
        {
            Hanayome.tag = "Character 1";
            Hanayome.layer = 31;
        }
        Hanayome.SetActive(true);
        yield return new WaitForSeconds(0.01f);

        Hanamuko = Instantiate(Resources.Load<GameObject>(HanamukoFilePath));
        Hanamuko.GetComponent<RagdollGenerater>().RagdollCopy = RagdollManager.Instance.RagdollBoyMixamo;
        if (!SaveGameManager.Instance.FriendlyFire)
        {
            Hanamuko.tag = "Enemy";
            Hanamuko.layer = 30;
        }
        else
        {
            Hanamuko.tag = "Character 1";
            Hanamuko.layer = 31;
        }
            Hanamuko.SetActive(true);
        yield return new WaitForSeconds(0.01f);

         m_EnemyHealth.Add(Hanayome.GetComponent<Health>());
         m_EnemyHealth.Add(Hanamuko.GetComponent<Health>());

        // Only the first man loads from Resources; the rest clone Man[0] after its ragdoll source
        // is set, so they inherit it.
        Man.Add(Instantiate(Resources.Load<GameObject>(SanretuManfilePath)));
        Man[0].GetComponent<RagdollGenerater>().RagdollCopy = RagdollManager.Instance.RagdollBoyMixamo;
        for (int cnt = 0; cnt < PosMan.GetLength(0); cnt++)
        {
            if(cnt != 0)
            {
                Man.Add(Instantiate(Man[0]));
            }
            Man[cnt].transform.SetPositionAndRotation(PosMan[cnt].position, PosMan[cnt].rotation);
            Man[cnt].SetActive(true);
            if (SanretuManTxt[cnt].Length > 0)
            {
                Man[cnt].GetComponent<ChatEvent>().str_Aisatu = SanretuManTxt[cnt];
            }
            Man[cnt].GetComponent<CharacterStatus>().MySeat = SitObjMan[cnt];
            // The seat goes to CharacterStatus and then to the Sit ability before StartAbility, so
            // each man sits at its matching SitObjMan entry.
            Man[cnt].GetComponent<Opsive.ThirdPersonController.Abilities.Sit>().SetSitObject(Man[cnt].GetComponent<CharacterStatus>().MySeat);

            Man[cnt].GetComponent<Opsive.ThirdPersonController.Abilities.Sit>().StartAbility();
            yield return new WaitForSeconds(0.1f);
        }

        Woman.Add(Instantiate(Resources.Load<GameObject>(SanretuWomanFilePath)));
        Woman[0].GetComponent<RagdollGenerater>().RagdollCopy = RagdollManager.Instance.RagdollGirlMixamo;
        int matecnt = 0;
        for (int cnt = 0; cnt < PosWoman.GetLength(0); cnt++)
        {
            if (cnt != 0)
            {
                Woman.Add(Instantiate(Woman[0]));
            }
            Woman[cnt].transform.SetPositionAndRotation(PosWoman[cnt].position, PosWoman[cnt].rotation);
            // Materials cycle by index: with three materials, women 0 to 4 get 0, 1, 2, 0, 1,
            // because matecnt wraps to 0 after the last index.
            Woman[cnt].transform.Find("Model").Find("Mesh1").GetComponent<Renderer>().material = SanretuWomanMate[matecnt];
            //色変え数指摘
            if(SanretuWomanMate.GetLength(0) - 1 <= matecnt)
            {
                matecnt = 0;
            }
            else
            {
                matecnt++;
            }
            Woman[cnt].SetActive(true);
            if (SanretuWomanTxt[cnt].Length > 0)
            {
                Woman[cnt].GetComponent<ChatEvent>().str_Aisatu = SanretuWomanTxt[cnt];
            }
            Woman[cnt].GetComponent<CharacterStatus>().MySeat = SitObjWoman[cnt];
            Woman[cnt].GetComponent<Opsive.ThirdPersonController.Abilities.Sit>().SetSitObject(Woman[cnt].GetComponent<CharacterStatus>().MySeat);
            Woman[cnt].GetComponent<Opsive.ThirdPersonController.Abilities.Sit>().StartAbility();
            yield return new WaitForSeconds(0.1f);
        }
        EventBegined = true;
        this.enabled = true;
        yield break;
    }

    /// <summary>
    /// Needs a completed show, since it reads components on the spawned pair; each character is put
    /// in Idle, respawned at its Awake position, made visible and has its abilities stopped.
    /// </summary>
    public void ResetCharacter()
    {
        CharacterAI ai = Hanayome.GetComponent<CharacterAI>();
        ai.ChangeMoveMode(CharacterAI.MoveMode.Idle);
        Hanayome.GetComponent<ChatEvent>().str_Aisatu = "邪魔するものには死を！";
        Hanayome.GetComponent<CharacterRespawner>().SpawnLocal(PosYome, Quaternion.identity);
        ai.CharaView(true);
        ai.Mesh.SetActive(true);
        ai.Root.SetActive(true);
        Hanayome.GetComponent<RigidbodyCharacterController>().TryStopAllAbilities();
        Hanayome.transform.position = PosYome;

        ai = Hanamuko.GetComponent<CharacterAI>();
        ai.ChangeMoveMode(CharacterAI.MoveMode.Idle);
        Hanamuko.GetComponent<ChatEvent>().str_Aisatu = "二人の愛は、誰にも邪魔させない！";
        Hanamuko.GetComponent<CharacterRespawner>().SpawnLocal(PosMuko, Quaternion.identity);
        ai.CharaView(true);
        ai.Mesh.SetActive(true);
        ai.Root.SetActive(true);
        Hanamuko.GetComponent<RigidbodyCharacterController>().TryStopAllAbilities();
        Hanamuko.transform.position = PosMuko;
    }

    public void CharacterHide()
    {
        // Hiding waits while either newlywed is on screen, so nobody vanishes in view.
        // CharacterBeginCheck retries on later calls outside the hours. A spawn still running is
        // stopped, and the groom may not be made yet.
        if (Hanayome.GetComponent<CharacterStatus>().m_IsRendered._isRendered || (Hanamuko != null && Hanamuko.GetComponent<CharacterStatus>().m_IsRendered._isRendered))
        {
            return;
        }
        StopAllCoroutines();
        {
            Hanayome.SetActive(false);
            Destroy(Hanayome);
            Hanayome = null;
        }

        if (Hanamuko != null)
        {
            Hanamuko.SetActive(false);
            Destroy(Hanamuko);
            Hanamuko = null;
        }

        // Entries are nulled and the lists cleared, so the next CharacterShow rebuilds them from
        // index 0.
        for(int cnt = 0; cnt < Man.Count; cnt++)
        {
            Man[cnt].SetActive(false);
            Destroy(Man[cnt]);
            Man[cnt] = null;
        }

        for (int cnt = 0; cnt < Woman.Count; cnt++)
        {
            Woman[cnt].SetActive(false);
            Destroy(Woman[cnt]);
            Woman[cnt] = null;
        }

        Man.Clear();
        Woman.Clear();
        m_EnemyHealth.Clear();

        // Lets CharacterBeginCheck spawn again in a later time window.
        Showed = false;
    }

    private void Update()
    {
        // Health is checked only on frames where FrameCnt is 4 or 20.
        if(SystemManager.FrameCnt == 4 || SystemManager.FrameCnt == 20)
        {
            if (!Clear)
            {
                // Breaks at the first living target and clears only on reaching the last index:
                // health 0 and 0 clears at cnt 1, while 0 and 5 breaks at cnt 1. An empty list
                // never clears.
                for (int cnt = 0; cnt < m_EnemyHealth.Count; cnt++)
                {
                    if (m_EnemyHealth[cnt].CurrentHealth > 0f)
                    {
                        break;
                    }
                    if (cnt == m_EnemyHealth.Count - 1)
                    {
                        TrophyManager.Instance.MissionClear(Trophy.ID.Event_Wedding1);
                        Clear = true;
                    }
                }
            }
            if (Clear)
            {
                // Clear is never reset, so any later show disables Update again at its first
                // check.
                this.enabled = false;
            }
        }
    }
}
