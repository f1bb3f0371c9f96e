/*
 * Spawns two skeleton enemies in an area and clears a mission once both are defeated.
 * CharacterBeginCheck starts CharacterShow when the player's position lies inside a box.
 * CharacterShow loads and arms each enemy, then re-enables the component. CharacterHide sends the
 * enemies back to their points and empties the lists. Update runs on two values of the
 * SystemManager frame count, destroys defeated enemies once they are off screen, and disables
 * itself when none stay visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Opsive.ThirdPersonController;

public class SuiroGaikotuManager : MonoBehaviour
{
    public static SuiroGaikotuManager Instance;
    [SerializeField] Transform[] HoneoPoints;
    string[] HoneoName = new string[] { "Enemy/Gaikotu_FBX 1 (Silver)", "Enemy/Gaikotu_FBX 1 (Gold)" };
    [SerializeField] List<GameObject> HoneoObj = new List<GameObject>();
    [SerializeField] List<Health> m_EnemyHealth = new List<Health>();
    [SerializeField] GameObject Ragdoll;
    [SerializeField] int Max = 10;
    int BeginTime = (19 * 3600);//開始値
    int EndTime = (3 * 3600);//終了値
    [SerializeField] public bool HoneoGoldClear;
    public bool Showed;
    private bool EventNoticeShowed;
    private List<IsRendered> m_EnemyRendered = new List<IsRendered>();
    public Transform ParentTrm;
    private void Awake()
    {
        Instance = this;
    }
    public void CharacterBeginCheck()
    {
        // The box is 274.6 < Mx < 307.2 and 42 < Mz < 93.6, with My below 1.4; Showed stops a
        // second spawn while the enemies are out.
        if (SystemManager.Instance.Mx > 274.6f && SystemManager.Instance.Mz > 42f && SystemManager.Instance.Mx < 307.2f && SystemManager.Instance.My < 1.4f && SystemManager.Instance.Mz < 93.6f)
        {
            if (!Showed)
            {
                StartCoroutine(CharacterShow());
            }
        }
    }
    public IEnumerator CharacterShow()
    {
        // Nothing spawns, and Showed stays false, while the enemy root object is inactive.
        if (!SystemManager.Instance.CharacterEnemy.activeSelf) yield break;
        Showed = true;
        var wait = new WaitForSeconds(0.1f);
        m_EnemyRendered.Clear();
        for (int i = 0; i < HoneoName.GetLength(0); i++)
        {
            HoneoObj.Add(Instantiate(Resources.Load(HoneoName[i])) as GameObject);
            HoneoObj[i].SetActive(true);
            CharacterAI hAI = HoneoObj[i].GetComponent<CharacterAI>();
            HoneoObj[i].GetComponent<ChatEvent>().enabled = true;
            HoneoObj[i].GetComponent<CapsuleCollider>().enabled = true;
            m_EnemyHealth.Add(HoneoObj[i].GetComponent<Health>());
            HoneoObj[i].transform.SetParent(ParentTrm);
            HoneoObj[i].SetActive(true);
            hAI.enabled = true;
            m_EnemyRendered.Add(HoneoObj[i].GetComponentInChildren<IsRendered>());
            HoneoObj[i].GetComponent<RagdollGenerater>().RagdollSet(Ragdoll);

            yield return wait;
        }
        // Re-enables Update, which may have turned itself off after an earlier clear.
        enabled = true;
        yield break;
    }
    public void CharacterHide()
    {
        for (int a = 0; a < HoneoObj.Count; a++)
        {
            // Defeated enemies that Update already destroyed are skipped.
            if (HoneoObj[a] == null)
            {
                continue;
            }
            HoneoObj[a].GetComponent<CharacterAI>().enabled = false;
            SystemManager.Instance.BattleCntAdd(HoneoObj[a], false);
            if (a < m_EnemyHealth.Count)
            {
                // Health entries share their index with HoneoObj, so each enemy respawns at its
                // matching HoneoPoints entry.
                m_EnemyHealth[a].GetComponent<CharacterRespawner>().SpawnLocal(HoneoPoints[a].position, HoneoPoints[a].rotation);
            }
            HoneoObj[a].SetActive(false);
        }
        HoneoObj.Clear();
        m_EnemyHealth.Clear();
        Showed = false;
    }
    void Update()
    {
        if (SystemManager.FrameCnt == 1 || SystemManager.FrameCnt == 16)
        {
            if (!HoneoGoldClear)
            {
                // The loop stops at the first enemy still alive, and reaching the last index means
                // every health is at zero. Example: healths 0 and 5 break at a = 1, while 0 and 0
                // clear the mission. An empty list never clears it.
                for (int a = 0; a < m_EnemyHealth.Count; a++)
                {
                    if (m_EnemyHealth[a].CurrentHealth > 0)
                    {
                        break;
                    }
                    if (a == (m_EnemyHealth.Count - 1))
                    {
                        TrophyManager.Instance.MissionClear(Trophy.ID.SuiroGaikotu);
                        HoneoGoldClear = true;
                    }
                }
            }
            if (HoneoGoldClear)
            {
                bool shown = false;
                for (int b = 0; b < m_EnemyRendered.Count; b++)
                {
                    if (m_EnemyRendered[b] != null && !m_EnemyRendered[b]._isRendered)
                    {
                        Destroy(m_EnemyRendered[b].GetComponentInParent<CharacterStatus>().gameObject);
                    }
                    else if (m_EnemyRendered[b] != null)
                    {
                        shown = true;
                    }
                }
                // Update keeps checking until the last enemy on screen has gone off it.
                if (!shown)
                {
                    enabled = false;
                }
            }
        }
    }
}
