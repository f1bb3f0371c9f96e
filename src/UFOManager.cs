/*
 * Runs a night-time UFO event. CharacterBeginCheck compares SystemManager's game time with a fixed
 * window and either starts the CharacterShow coroutine or calls CharacterHide. Showing places the
 * UFO at a random spawn point and adds its Health to m_Health. Update then watches that list to
 * award the Event_UFO trophy. Showed and the component's enabled flag together decide when that
 * watching runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Opsive.ThirdPersonController;


public class UFOManager : MonoBehaviour
{
    /// <summary>
    /// Awake sets this with no duplicate check, so the last UFOManager to wake becomes the shared
    /// instance.
    /// </summary>
    public static UFOManager Instance;
    [SerializeField]
    private GameObject UFOObj;
    [SerializeField]
    private GameObject RobotObj;
    public Transform ParentTrm;
    [SerializeField]
    public Transform[] UFO_RandomPoint;

    [SerializeField]
    public bool GameClear;
    public bool Showed;
    public List<GameObject> RobotS = new List<GameObject>();
    [SerializeField]
    private List<Health> m_Health = new List<Health>();
    [SerializeField]
    private int Max = 10;

    private void Awake()
    {
        Instance = this;
    }

    public void CharacterBeginCheck()
    {
        // The event window is game time above 72000 or below 10800, and any time from 10800 to
        // 72000 inclusive hides an active event.
        if (SystemManager.Instance.GameTime > 72000 || SystemManager.Instance.GameTime < 10800)
        {
            if (!Showed)
            {
                // Update stays off until CharacterShow has registered the UFO's health and found
                // it alive.
                enabled = false;
                UFOObj.transform.position = UFO_RandomPoint[Random.Range(0, UFO_RandomPoint.GetLength(0))].position;
                StartCoroutine(CharacterShow());
            }
        }
        else
        {
            if(Showed)
            CharacterHide();
        }
    }
    public IEnumerator CharacterShow()
    {
        // Showed stays false here, so a later CharacterBeginCheck inside the window tries again.
        if (!SystemManager.Instance.CharacterEnemy.activeSelf)
        {
            yield break;
        }

        Showed = true;
        UFOObj.SetActive(true);
        m_Health.Add(UFOObj.GetComponent<Health>());
        yield return new WaitForSeconds(0.1f);

        // CharacterHide during the wait empties the list and ends the show.
        if (m_Health == null || m_Health.Count == 0 || m_Health[0] == null)
        {
            yield break;
        }

        // A UFO already at zero health leaves Update disabled, so no trophy comes from it.
        if (m_Health[0].CurrentHealth > 0)
        {
            enabled = true;
        }
        if (!TrophyManager.Instance.MissionCheck(Trophy.ID.Event_UFO))
        {
            SystemManager.Instance.ShowEventNotice(SingletonMonoBehaviour<Localize>.Instance.FindEvent("謎の飛行物体出現！") + "\n20:00-3:00");
        }
    }

    public void CharacterHide()
    {
        SystemManager.Instance.Play_BGM_Main();
        for (int a = 0; a < RobotS.Count; a++)
        {
            ObjectPool.Destroy(RobotS[a]);
        }
        RobotS.Clear();
        m_Health.Clear();
        UFOObj.SetActive(false);
        Showed = false;
    }

    void Update()
    {
        if (Showed)
        {
            // The check runs only on two frame-counter values. Entries are scanned in order, and
            // the scan stops at the first one with health left. With only the UFO registered, its
            // death awards the trophy, sets GameClear, turns Update off and restores the main BGM.
            // Nothing here resets GameClear.
            if (SystemManager.FrameCnt == 3 || SystemManager.FrameCnt == 18)
            {
                if (!GameClear)
                {
                    for (int a = 0; a < m_Health.Count; a++)
                    {
                        if (m_Health[a].CurrentHealth > 0)
                        {
                            break;
                        }
                        Debug.Log("Trophy m_Health.Count " + m_Health.Count + " i" + a);
                        Debug.Log("TrophyClear " + a);
                        TrophyManager.Instance.MissionClear(Trophy.ID.Event_UFO);
                        GameClear = true;
                        enabled = false;
                        SystemManager.Instance.Play_BGM_Main();
                    }
                }
            }
        }
    }
}
