/*
 * Runs a ball game inside a fixed box on the x/z plane. While the player is inside and the game is
 * idle, the start trigger is shown, and GameStart begins a round. During the round, bombs spawn
 * every 3 seconds and goals update the score text. When the player leaves the box during a round,
 * the state is reset. GameStart and RestartAfterGoal both use CharacterSet to place the player at
 * StartPoint[0] and the students at the remaining points.
 */
using UnityEngine;

public class OodamaManager : MonoBehaviour
{
    [SerializeField] GameObject StartTrigger;
    [SerializeField] GameObject OodamaObj;
    [SerializeField] int scoreA;
    [SerializeField] int scoreB;
    [SerializeField] float TimeLimit = 3 * 60f; // 3 minute
    /// <summary>
    /// Any negative value means the game is idle; Refresh is called again every frame while the
    /// player is in the area and this stays negative. GameStart sets it to 1 for the round.
    /// </summary>
    [SerializeField] int Checked = -1;
    [SerializeField] GameObject[] StartPoint;
    [SerializeField] Transform[] BombPoint;
    [SerializeField] GameObject Bomb;
    /// <summary>
    /// Seconds until the next bomb wave. It starts at zero, so the first frame of a round spawns
    /// one.
    /// </summary>
    float bombTimer;
    [SerializeField] GameObject[] Jirai;
    public static OodamaManager Instance;
    /// <summary>
    /// Latches after a goal so further goals are ignored until ResetObj clears it.
    /// </summary>
    bool Goaled;
    void Awake()
    {
        Instance = this;
        ResetObj();
    }
    private void ResetObj()
    {
        scoreA = 0;
        scoreB = 0;
        Goaled = false;
        Checked = -1;
    }
    public void Refresh()
    {
        StartTrigger.SetActive(true);
    }

    public void Hide()
    {
        ResetObj();
    }

    public void RestartAfterGoal()
    {
        CharacterSet(2, 2);
    }
    public void CharacterSet(int c,int r)
    {
        var students = StudentManager.Instance.GetStudentsObj(c, r);
        // Index 0 is left for the player, so students from index 1 up are placed. The students
        // array must be at least as long as StartPoint. Inactive students are turned back on.
        for (int i = 1; i < StartPoint.GetLength(0); i++)
        {
            students[i].GetComponent<Opsive.ThirdPersonController.RigidbodyCharacterController>().TryStopAllAbilities();
            students[i].transform.SetPositionAndRotation(StartPoint[i].transform.position, StartPoint[i].transform.rotation);
            if (!students[i].activeSelf)
            {
                students[i].SetActive(true);
            }
        }
        SystemManager.Instance.m_Character.transform.SetPositionAndRotation(StartPoint[0].transform.position, StartPoint[0].transform.rotation);
    }

    public void GameStart()
    {
        StartTrigger.SetActive(false);
        Checked = 1;
        CharacterSet(2, 2);
        SystemManager.Instance.m_CanvasScore.SetActive(true);
    }
    public void End()
    {
        Hide();
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        TimeLimit -= Time.deltaTime;

        Vector3 pos = SystemManager.Instance.m_Character.transform.position;
        // The box runs from x 15 to 232 and from z 207 to 335. Hide runs only if a round has set
        // Checked to 0 or more.
        if (pos.x < 15 || pos.x > 232 || pos.z < 207 || pos.z > 335)
        {
            if (Checked >= 0)
            {
                Debug.Log("Hide "+ pos);
                Hide();
            }
        }else
        {
            if (Checked < 0)
            {
                Refresh();
            }
        }
        // Bombs only fire during a round (Checked > 0). The timer is refilled to 3 seconds after
        // each wave.
        if (Checked > 0 && bombTimer <= 0f)
        {
            BombON();
            bombTimer = 3f;
        }
        else
        {
            bombTimer -= Time.deltaTime;
        }

    }
    public void BombON()
    {
        for (int i=0;i< BombPoint.GetLength(0); i++)
        {
            // Points below (Checked - 1) * 2 are skipped, and the loop stops past Checked * 6.
            // With Checked = 1, points 0 to 6 fire. With Checked = 2, points 2 to 12 would fire.
            if((Checked-1) * 2 > i)
            {
                continue;
            }
            if (i > Checked * 6)
            {
                break;
            }
            var BombNew = Opsive.ThirdPersonController.ObjectPool.Spawn(Bomb, BombPoint[i].transform.position, Bomb.transform.localRotation);            
            BombNew.GetComponent<Opsive.ThirdPersonController.Grenade>().ApplyThrowForce(BombPoint[i].gameObject, Vector3.up, Vector3.zero);
        }
    }

    public void Goal(int side)
    {
        // Only the first goal counts until ResetObj runs. A side other than 0 or 1 still latches
        // Goaled and resets positions without scoring.
        if (Goaled)
        {
            return;
        }

        if (side == 0)
        {
            scoreA++;
        }
        if (side == 1)
        {
            scoreB++;
        }
        SystemManager.Instance.m_CanvasScoreText.text = scoreA + " - " + scoreB;
        Goaled = true;
        RestartAfterGoal();


    }
}
