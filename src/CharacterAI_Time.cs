using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a character's day schedule: a list of moves, each with a begin and end time in game
/// seconds (SystemManager.GameTime). When a move's end time passes, the next one whose begin time
/// has come is handed to the CharacterAI on the same object.
/// </summary>
public class CharacterAI_Time : MonoBehaviour
{
    /// <summary>
    /// A time of day. Getfloat gives the seconds since midnight, e.g. 8:30:00 gives 30600.
    /// </summary>
    [System.Serializable]
    public class Times
    {
        public int h;
        public int m;
        public int s;

        public Times()
        {
        }

        public Times(int h, int m, int s)
        {
            this.h = h;
            this.m = m;
            this.s = s;
        }

        public float Getfloat()
        {
            return h * 3600f + m * 60f + s;
        }

        public Times Clone()
        {
            return new Times(h, m, s);
        }
    }

    /// <summary>
    /// One entry of a schedule: what the character does between BeginTimeE and EndTimeE.
    /// An EndTimeE not after BeginTimeE means "until the next entry begins".
    /// </summary>
    [System.Serializable]
    public class NextMove
    {
        public string Title = string.Empty;                         // becomes CharacterAI.AItitle ("Teach", "Lesson"...)
        public Times BeginTimeE = new Times();
        public Times EndTimeE = new Times();
        public CharacterAI.MoveMode Move = CharacterAI.MoveMode.Goto;   // mode once there (Goto = walk and stand)
        public CharacterAI.ActionMode Action = CharacterAI.ActionMode.None;
        public CharacterAI.Room Room = CharacterAI.Room.None;       // sit on this room's chair for the character's ID
        public string TargetName = string.Empty;                    // scene object to walk to (or sit on, if it is a seat)
        public bool SitEventObj;                                    // sit on CharacterAI.SitEventObj

        public NextMove Clone()
        {
            NextMove n = (NextMove)MemberwiseClone();
            n.BeginTimeE = BeginTimeE != null ? BeginTimeE.Clone() : new Times();
            n.EndTimeE = EndTimeE != null ? EndTimeE.Clone() : new Times();
            return n;
        }
    }

    public int NowState = -1;
    [SerializeField] private List<NextMove> m_NextMove = new List<NextMove>();
    private int m_Day = -1;
    private CharacterAI m_CharacterAI;

    private CharacterAI AI
    {
        get
        {
            if (m_CharacterAI == null)
            {
                m_CharacterAI = GetComponent<CharacterAI>();
            }
            return m_CharacterAI;
        }
    }

    public void SetNextMove(NextMove[] moves)
    {
        m_NextMove.Clear();
        SetAddNextMove(moves);
        NowState = -1;
    }

    public void SetAddNextMove(NextMove[] moves)
    {
        if (moves == null)
        {
            return;
        }
        for (int i = 0; i < moves.Length; i++)
        {
            if (moves[i] != null)
            {
                m_NextMove.Add(moves[i].Clone());
            }
        }
    }

    public int GetNextMoveCnt()
    {
        return m_NextMove.Count;
    }

    // Retimes one entry; an index out of range is ignored.
    public void SetTimeNextMove(int index, Times begin, Times end)
    {
        if (index < 0 || index >= m_NextMove.Count)
        {
            return;
        }
        if (begin != null) m_NextMove[index].BeginTimeE = begin.Clone();
        if (end != null) m_NextMove[index].EndTimeE = end.Clone();
    }

    public void ResetState()
    {
        NowState = -1;
    }

    private float Begin(int i)
    {
        return m_NextMove[i].BeginTimeE != null ? m_NextMove[i].BeginTimeE.Getfloat() : 0f;
    }

    private float End(int i)
    {
        float e = m_NextMove[i].EndTimeE != null ? m_NextMove[i].EndTimeE.Getfloat() : 0f;
        if (e > Begin(i))
        {
            return e;
        }
        return i + 1 < m_NextMove.Count ? Mathf.Max(Begin(i + 1), Begin(i)) : 86400f;
    }

    private static float Now()
    {
        return SystemManager.Instance != null ? SystemManager.Instance.GameTime : 0f;
    }

    /// <summary>
    /// forceMode jumps to the entry for the current time and applies it even if it is the current
    /// one (used when a schedule is set or restarted). Otherwise the following entry starts once its
    /// begin time has come; entries that already ended on the way are skipped.
    /// </summary>
    public void Next(bool forceMode)
    {
        float t = Now();
        int idx = -1;
        if (forceMode)
        {
            for (int i = 0; i < m_NextMove.Count; i++)
            {
                if (Begin(i) <= t)
                {
                    idx = i;
                    if (t < End(i))
                    {
                        break;
                    }
                }
            }
        }
        else
        {
            idx = NowState + 1;
            while (idx + 1 < m_NextMove.Count && End(idx) <= t && Begin(idx + 1) <= t)
            {
                idx++;
            }
            if (idx >= m_NextMove.Count || Begin(idx) > t)
            {
                return;
            }
        }
        if (idx < 0)
        {
            NowState = -1;
            return;
        }
        NowState = idx;
        m_Day = SystemManager.Instance != null ? SystemManager.Instance.day : 0;
        if (AI != null)
        {
            AI.SetNextMove(m_NextMove[idx]);
        }
    }

    private void Update()
    {
        if (m_NextMove.Count == 0 || SystemManager.Instance == null)
        {
            return;
        }
        // A new day starts the list again from its first entry.
        if (m_Day >= 0 && SystemManager.Instance.day != m_Day)
        {
            NowState = -1;
            m_Day = SystemManager.Instance.day;
        }
        float t = SystemManager.Instance.GameTime;
        if (NowState < 0)
        {
            if (Begin(0) <= t)
            {
                Next(false);
            }
            return;
        }
        if (NowState < m_NextMove.Count && t >= End(NowState))
        {
            Next(false);
        }
    }
}
