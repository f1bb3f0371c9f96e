using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.Abilities;

/// <summary>
/// The NPC brain. isMoveMode says what the character is doing and Update thinks a few times a
/// second: Idle and Action hold still, Goto walks to Agent_Target (or along the patrol), Chase
/// and Attack go for the target and hit it, Runaway flees from the attacker, Defend follows and
/// protects DefendCharacter (or guards the spot). Schedule moves come from CharacterAI_Time and
/// wait while the character is busy fighting or fleeing. Damage and death come in through the
/// kit's health events.
/// </summary>
public class CharacterAI : MonoBehaviour
{
    public enum MoveMode
    {
        Idle,
        Action,
        Runaway,
        Chase,
        Attack,
        Defend,
        Goto
    }

    public enum ActionMode
    {
        None,
        PC01,
        BronzePose1
    }

    public enum Room
    {
        None,
        Classroom,
        Ongaku,
        Rika,
        Kateika,
        Tosyo,
        Bijutsu,
        PC
    }

    public MoveMode isMoveMode = MoveMode.Idle;
    public ActionMode isActionMode = ActionMode.None;
    public string AItitle = string.Empty;           // title of the current schedule move

    public bool isPlayerChara;                      // a playable character (companion when not controlled)
    public bool Patrol;                             // Goto walks PatrolPoints (or around home) when it has no target
    public Transform[] PatrolPoints = new Transform[0];
    public float PatrolRadius = 10f;

    public bool DefendHuman;                        // protects DefendCharacter
    public GameObject DefendCharacter;
    public bool isDefendCharaDrive;                 // the protected one is driving: wait
    public bool isDefendCharaOrder;                 // the protected one sat down to eat: sit nearby

    public Transform Agent_Target;
    public SitObject SitEventObj;                   // this character's own seat (bench, shop chair...)
    public GameObject Mesh;
    public GameObject Root;

    public bool WakeupON;                           // gets up again some time after being knocked out
    public float WakeupTime = 21600f;
    public int WakeupDay;
    public Vector3 WakeupPos;
    public bool isSleepDiss;                        // knocked out and waiting to wake up

    public float loopWait;                          // seconds during which the AI does nothing

    public bool CounterAttack;                      // hits back instead of running away
    public float WalkSpeed = 1.5f;
    public float RunSpeed = 4f;
    public float ArriveDistance = 0.8f;
    public float AttackRange = 1.5f;
    public float AttackPower = 10f;
    public float AttackInterval = 1.5f;
    public float DefendDistance = 3f;
    public float GuardDistance = 8f;
    public float RunawayDistance = 20f;
    public float GiveUpDistance = 40f;
    public float ViewDistance = 30f;

    public List<GameObject> Attacker = new List<GameObject>();

    private const float ThinkInterval = 0.2f;
    private static readonly List<CharacterAI> s_All = new List<CharacterAI>();

    private NavMeshAgent m_Agent;
    private NavMeshAgentBridge m_Bridge;
    private RigidbodyCharacterController m_Controller;
    private Health m_Health;
    private CharacterStatus m_Status;
    private ChatEvent m_Chat;
    private Sit m_Sit;

    private MoveMode m_InitMoveMode;
    private ActionMode m_InitAction;
    private Transform m_InitTarget;
    private bool m_InitPatrol;
    private Vector3 m_HomePos;

    private Vector3 m_Dest;
    private bool m_HasDest;
    private bool m_NavLocked;
    private int m_PatrolIndex;
    private SitObject m_SeatOnArrive;
    private MoveMode m_ArriveMode = MoveMode.Idle;
    private ActionMode m_ArriveAction;
    private CharacterAI_Time.NextMove m_ScheduleMove;
    private bool m_InBattle;
    private bool m_Hidden;
    private float m_ThinkWait;
    private float m_ThinkDt;
    private float m_NextAttackTime;
    private float m_RunawayTime;
    private float m_TalkWait = 20f;
    private SitObject m_OrderSeat;
    private GameObject m_DanceTrigger;

    private bool m_HasBackup;
    private MoveMode m_BackMove;
    private ActionMode m_BackAction;
    private Transform m_BackTarget;
    private bool m_BackPatrol;
    private string m_BackTitle;

    private void Awake()
    {
        m_Agent = GetComponent<NavMeshAgent>();
        m_Bridge = GetComponent<NavMeshAgentBridge>();
        m_Controller = GetComponent<RigidbodyCharacterController>();
        m_Health = GetComponent<Health>();
        m_Status = GetComponent<CharacterStatus>();
        m_Chat = GetComponent<ChatEvent>();
        m_Sit = GetComponent<Sit>();
        m_HomePos = transform.position;
        if (WakeupPos == Vector3.zero) WakeupPos = transform.position;
        KeepInitial();
        s_All.Add(this);
        EventHandler.RegisterEvent<float, Vector3, Vector3, GameObject>(gameObject, "OnHealthDamageDetails", OnDamaged);
        EventHandler.RegisterEvent<Vector3, Vector3, GameObject>(gameObject, "OnDeathDetails", OnDied);
    }

    private void OnDestroy()
    {
        s_All.Remove(this);
        EventHandler.UnregisterEvent<float, Vector3, Vector3, GameObject>(gameObject, "OnHealthDamageDetails", OnDamaged);
        EventHandler.UnregisterEvent<Vector3, Vector3, GameObject>(gameObject, "OnDeathDetails", OnDied);
    }

    private void OnEnable()
    {
        m_HasDest = false;
        if (m_ScheduleMove != null && !Busy && Alive)
        {
            ApplyMove(m_ScheduleMove);
        }
    }

    private void OnDisable()
    {
        StopAgent();
    }

    private void KeepInitial()
    {
        m_InitMoveMode = isMoveMode;
        m_InitAction = isActionMode;
        m_InitTarget = Agent_Target;
        m_InitPatrol = Patrol;
    }

    private static bool IsBattle(MoveMode mode)
    {
        return mode == MoveMode.Runaway || mode == MoveMode.Chase || mode == MoveMode.Attack;
    }

    private bool Alive
    {
        get { return m_Health == null || m_Health.IsAlive(); }
    }
    private bool InBattleMode
    {
        get { return IsBattle(isMoveMode); }
    }
    // The calm mode the character started in.
    private MoveMode InitCalmMode
    {
        get { return IsBattle(m_InitMoveMode) ? MoveMode.Idle : m_InitMoveMode; }
    }
    // Busy characters keep schedule moves for later.
    private bool Busy
    {
        get { return InBattleMode || isMoveMode == MoveMode.Defend || m_DanceTrigger != null; }
    }

    // --- Frame loop ---

    private void Update()
    {
        float dt = Time.deltaTime;
        if (loopWait > 0f)
        {
            loopWait -= dt;
            return;
        }
        m_ThinkDt += dt;
        m_ThinkWait -= dt;
        if (m_ThinkWait > 0f)
        {
            return;
        }
        float tdt = m_ThinkDt;
        m_ThinkDt = 0f;
        m_ThinkWait = ThinkInterval;
        if (!Alive)
        {
            StopAgent();
            return;
        }
        if (m_Hidden)
        {
            // Skipped characters come back when the player gets near; until then a walk is a warp.
            if (SystemManager.Instance != null && SystemManager.Instance.GetDistancePlayer(transform.position) < ViewDistance)
            {
                CharaView(true);
            }
            else
            {
                if (isMoveMode == MoveMode.Goto) ThinkGoto();
                return;
            }
        }
        switch (isMoveMode)
        {
            case MoveMode.Idle:
            case MoveMode.Action:
                Talk(tdt);
                break;
            case MoveMode.Goto:
                ThinkGoto();
                break;
            case MoveMode.Runaway:
                ThinkRunaway(tdt);
                break;
            case MoveMode.Chase:
            case MoveMode.Attack:
                ThinkAttack();
                break;
            case MoveMode.Defend:
                ThinkDefend();
                break;
        }
    }

    public void ChangeMoveMode(MoveMode mode)
    {
        isMoveMode = mode;
        m_HasDest = false;
        m_ThinkWait = 0f;
        m_SeatOnArrive = null;
        m_ArriveMode = MoveMode.Idle;
        switch (mode)
        {
            case MoveMode.Idle:
            case MoveMode.Action:
                StopAgent();
                LeaveBattle();
                break;
            case MoveMode.Runaway:
                m_RunawayTime = 0f;
                break;
            case MoveMode.Chase:
            case MoveMode.Attack:
                EnterBattle();
                break;
            default:
                LeaveBattle();
                break;
        }
    }

    // --- Moving ---

    private float Dist(Vector3 p)
    {
        return Vector3.Distance(transform.position, p);
    }

    private void MoveTo(Vector3 pos, bool run)
    {
        StandUp();
        m_Dest = pos;
        m_HasDest = true;
        if (m_Agent == null) return;
        if (!m_Agent.enabled)
        {
            if (m_NavLocked) return;
            m_Agent.enabled = true;
        }
        if (!m_Agent.isOnNavMesh) return;
        m_Agent.speed = run ? RunSpeed : WalkSpeed;
        m_Agent.isStopped = false;
        m_Agent.SetDestination(pos);
    }

    private void StopAgent()
    {
        m_HasDest = false;
        if (m_Agent != null && m_Agent.enabled && m_Agent.isOnNavMesh)
        {
            m_Agent.isStopped = true;
            m_Agent.ResetPath();
        }
    }

    private void Warp(Vector3 pos)
    {
        StandUp();
        if (m_Agent != null && m_Agent.enabled && m_Agent.isOnNavMesh) m_Agent.Warp(pos);
        transform.position = pos;
    }

    private void Face(Vector3 pos)
    {
        Vector3 d = pos - transform.position;
        d.y = 0f;
        if (d.sqrMagnitude > 0.0001f) transform.rotation = Quaternion.LookRotation(d);
    }

    public void StopMove(bool toIdle = false)
    {
        StopAgent();
        if (m_Controller != null) m_Controller.StopMovement();
        if (toIdle)
        {
            isMoveMode = MoveMode.Idle;
            Agent_Target = null;
            m_SeatOnArrive = null;
            LeaveBattle();
        }
    }

    public void NavMeshOFF()
    {
        NavMeshSwitch(false, false);
    }

    // agentOn switches the NavMeshAgent, bridgeOn the kit's bridge that feeds it to the controller.
    public void NavMeshSwitch(bool agentOn, bool bridgeOn)
    {
        if (!agentOn) StopAgent();
        m_NavLocked = !agentOn;
        if (m_Agent != null) m_Agent.enabled = agentOn;
        if (m_Bridge != null) m_Bridge.enabled = bridgeOn;
        m_HasDest = false;
    }

    private void SitOn(SitObject seat)
    {
        if (m_Sit == null || seat == null) return;
        if (seat.isSitting() && seat.Sitter != m_Sit) return;
        if (m_Sit.IsActive && m_Sit.m_SitObject == seat) return;
        StandUp();
        StopAgent();
        // The seat holds the character; an active agent would pull it off.
        if (m_Agent != null) m_Agent.enabled = false;
        m_Sit.SetSitObject(seat);
        m_Sit.StartAbility();
        if (m_Status != null) m_Status.MySeat = seat;
    }

    private void StandUp()
    {
        if (m_Sit != null && m_Sit.IsActive) m_Sit.StopAbility();
    }

    // --- Goto and patrol ---

    private void ThinkGoto()
    {
        if (Agent_Target == null)
        {
            if (!Patrol)
            {
                ChangeMoveMode(MoveMode.Idle);
                return;
            }
            if (!m_Hidden && (!m_HasDest || Dist(m_Dest) <= ArriveDistance))
            {
                MoveTo(NextPatrolPoint(), false);
            }
            return;
        }
        Vector3 dest = Agent_Target.position;
        if (m_Hidden) Warp(dest);
        if (Dist(dest) <= ArriveDistance)
        {
            OnArrive();
            return;
        }
        if (!m_HasDest || (m_Dest - dest).sqrMagnitude > 0.25f)
        {
            MoveTo(dest, false);
        }
    }

    private Vector3 NextPatrolPoint()
    {
        for (int i = 0; i < PatrolPoints.Length; i++)
        {
            Transform t = PatrolPoints[m_PatrolIndex++ % PatrolPoints.Length];
            if (t != null) return t.position;
        }
        Vector2 r = Random.insideUnitCircle * PatrolRadius;
        return m_HomePos + new Vector3(r.x, 0f, r.y);
    }

    private void OnArrive()
    {
        StopAgent();
        if (m_SeatOnArrive == null && Patrol)
        {
            Agent_Target = null;
            return;
        }
        SitObject seat = m_SeatOnArrive;
        MoveMode mode = m_ArriveMode;
        ActionMode action = m_ArriveAction;
        if (seat != null) SitOn(seat);
        isActionMode = action;
        ChangeMoveMode(mode);
    }

    // --- Schedule ---

    /// <summary>
    /// Called by CharacterAI_Time with the move that starts now. A busy character keeps it and
    /// takes it up when it calms down.
    /// </summary>
    public void SetNextMove(CharacterAI_Time.NextMove move)
    {
        m_ScheduleMove = move;
        if (move == null || !enabled || !Alive || Busy || isPlayerChara) return;
        ApplyMove(move);
    }

    private void ApplyMove(CharacterAI_Time.NextMove m)
    {
        AItitle = m.Title ?? string.Empty;
        SitObject seat = null;
        Transform target = null;
        if (m.Room != Room.None && ChairManager.Instance != null && m_Status != null && m_Status.ID >= 1 && m_Status.ID < 97)
        {
            seat = ChairManager.Instance.IDCheck(m_Status.ID, m.Room);
        }
        else if (m.SitEventObj)
        {
            seat = SitEventObj;
        }
        if (seat == null && !string.IsNullOrEmpty(m.TargetName))
        {
            GameObject go = GameObject.Find(m.TargetName);
            if (go != null)
            {
                target = go.transform;
                seat = go.GetComponent<SitObject>();
            }
        }
        if (seat != null) target = seat.Seat;
        MoveMode after = m.Move == MoveMode.Goto ? MoveMode.Idle : m.Move;
        if (target == null)
        {
            isActionMode = m.Action;
            ChangeMoveMode(after);
            return;
        }
        ChangeMoveMode(MoveMode.Goto);
        Agent_Target = target;
        m_SeatOnArrive = seat;
        m_ArriveMode = after;
        m_ArriveAction = m.Action;
        if (m_Hidden || (seat != null && m_Sit != null && m_Sit.IsActive && m_Sit.m_SitObject == seat))
        {
            ThinkGoto();
        }
    }

    private void ResumeSchedule()
    {
        if (m_ScheduleMove != null)
        {
            ApplyMove(m_ScheduleMove);
        }
        else
        {
            Patrol = m_InitPatrol;
            Agent_Target = m_InitTarget;
            isActionMode = m_InitAction;
            ChangeMoveMode(InitCalmMode);
        }
    }

    // --- Fighting and fleeing ---

    private static bool IsAliveObj(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        Health h = go.GetComponent<Health>();
        return h == null || h.IsAlive();
    }

    public GameObject GetAttacker0()
    {
        Attacker.RemoveAll(a => !IsAliveObj(a));
        return Attacker.Count > 0 ? Attacker[0] : null;
    }

    public void AttackerAdd(GameObject obj)
    {
        if (obj == null || obj == gameObject) return;
        Attacker.RemoveAll(a => a == null);
        if (!Attacker.Contains(obj)) Attacker.Add(obj);
    }

    public void AttackerReset()
    {
        Attacker.Clear();
        if (InBattleMode) Agent_Target = null;
    }

    // Puts obj first, and makes it the target if the character is fighting or fleeing.
    public void SetAttacker0(GameObject obj)
    {
        if (obj == null || obj == gameObject) return;
        Attacker.Remove(obj);
        Attacker.Insert(0, obj);
        if (InBattleMode) Agent_Target = obj.transform;
    }

    private Transform CurrentTarget()
    {
        if (Agent_Target != null && IsAliveObj(Agent_Target.gameObject)) return Agent_Target;
        GameObject a = GetAttacker0();
        if (a != null)
        {
            Agent_Target = a.transform;
        }
        else if (!isPlayerChara && SystemManager.Instance != null && IsAliveObj(SystemManager.Instance.m_Character))
        {
            // Told to attack with nobody in mind: go for the player.
            Agent_Target = SystemManager.Instance.m_Character.transform;
        }
        else
        {
            Agent_Target = null;
        }
        return Agent_Target;
    }

    private void ThinkAttack()
    {
        Transform target = CurrentTarget();
        if (target == null || Dist(target.position) > GiveUpDistance)
        {
            EndBattle();
            return;
        }
        float d = Dist(target.position);
        if (d > AttackRange)
        {
            MoveTo(target.position, true);
            return;
        }
        if (isMoveMode == MoveMode.Chase) isMoveMode = MoveMode.Attack;
        StopAgent();
        Face(target.position);
        if (Time.time >= m_NextAttackTime)
        {
            m_NextAttackTime = Time.time + AttackInterval;
            Hit(target);
        }
    }

    private void Hit(Transform target)
    {
        Health h = target.GetComponentInParent<Health>();
        if (h == null || !h.IsAlive()) return;
        Vector3 force = (target.position - transform.position).normalized * 5f;
        h.Damage(AttackPower, target.position + Vector3.up, force, 0f, gameObject, target.gameObject);
    }

    public void RunawayStart()
    {
        if (!Alive) return;
        ChangeMoveMode(MoveMode.Runaway);
    }

    // Flees from the attacker (or, with none known, straight ahead) until it is far enough away
    // or some time has passed.
    private void ThinkRunaway(float dt)
    {
        m_RunawayTime += dt;
        GameObject a = GetAttacker0();
        Transform threat = a != null ? a.transform : Agent_Target;
        if (m_RunawayTime > 15f || (threat == null && m_RunawayTime > 8f) || (threat != null && Dist(threat.position) > RunawayDistance))
        {
            EndBattle();
            return;
        }
        if (!m_HasDest || Dist(m_Dest) <= ArriveDistance * 2f)
        {
            Vector3 away = threat != null ? transform.position - threat.position : transform.forward;
            away.y = 0f;
            if (away.sqrMagnitude < 0.01f) away = -transform.forward;
            MoveTo(transform.position + away.normalized * (RunawayDistance * 0.5f), true);
        }
    }

    private void EnterBattle()
    {
        if (m_InBattle || isPlayerChara || SystemManager.Instance == null) return;
        m_InBattle = true;
        SystemManager.Instance.BattleCntAdd(gameObject, true);
    }

    private void LeaveBattle()
    {
        if (!m_InBattle) return;
        m_InBattle = false;
        if (SystemManager.Instance != null) SystemManager.Instance.BattleCntAdd(gameObject, false);
    }

    private void EndBattle()
    {
        LeaveBattle();
        Agent_Target = null;
        StopAgent();
        if (DefendCharacter != null && (DefendHuman || isPlayerChara))
        {
            ChangeMoveMode(MoveMode.Defend);
            return;
        }
        ResumeSchedule();
    }

    // Fighters and protectors go for the attacker, everyone else runs.
    private void React(GameObject foe)
    {
        if (!enabled || !Alive || foe == null) return;
        if (CounterAttack || CompareTag("Enemy") || DefendHuman || isPlayerChara)
        {
            Agent_Target = foe.transform;
            ChangeMoveMode(MoveMode.Attack);
        }
        else
        {
            RunawayStart();
        }
    }

    private bool SameSide(GameObject foe)
    {
        if (!isPlayerChara) return false;
        if (foe.CompareTag("Player")) return true;
        CharacterAI ai = foe.GetComponent<CharacterAI>();
        return ai != null && ai.isPlayerChara;
    }

    /// <summary>
    /// Tells the characters within radius who this character's attacker is; they flee or join in.
    /// </summary>
    public void AlertCol(float radius)
    {
        GameObject foe = GetAttacker0();
        if (foe == null) return;
        for (int i = 0; i < s_All.Count; i++)
        {
            CharacterAI ai = s_All[i];
            if (ai == null || ai == this || !ai.isActiveAndEnabled || !ai.Alive || ai.m_Hidden) continue;
            if (ai.gameObject == foe || ai.SameSide(foe) || ai.InBattleMode) continue;
            if (ai.Dist(transform.position) > radius) continue;
            ai.AttackerAdd(foe);
            ai.React(foe);
        }
    }

    private void OnDamaged(float amount, Vector3 position, Vector3 force, GameObject attacker)
    {
        if (m_Chat != null && m_Chat.enabled) m_Chat.OnDamage(attacker, amount);
        if (attacker == null || attacker == gameObject || SameSide(attacker)) return;
        AttackerAdd(attacker);
        if (!enabled || !Alive) return;
        AlertCol(10f);
        if (!InBattleMode) React(attacker);
    }

    private void OnDied(Vector3 position, Vector3 force, GameObject attacker)
    {
        StopAgent();
        LeaveBattle();
        if (WakeupON && !isPlayerChara) isSleepDiss = true;
        if (m_Chat != null && m_Chat.enabled)
        {
            // The chat says the last words, queues the wake-up and alerts the others.
            m_Chat.OnDie(attacker);
        }
        else
        {
            AttackerAdd(attacker);
            AlertCol(15f);
        }
    }

    // --- Protecting ---

    private void ThinkDefend()
    {
        if (DefendCharacter == null || !DefendCharacter.activeInHierarchy)
        {
            // Guarding the spot: attackers, and for enemies a player who comes close.
            GameObject foe = GetAttacker0();
            if (foe == null && CompareTag("Enemy") && SystemManager.Instance != null && IsAliveObj(SystemManager.Instance.m_Character)
                && Dist(SystemManager.Instance.m_Character.transform.position) <= GuardDistance)
            {
                foe = SystemManager.Instance.m_Character;
            }
            if (foe != null)
            {
                Agent_Target = foe.transform;
                ChangeMoveMode(MoveMode.Attack);
            }
            return;
        }
        // The protected one keeps a list of its protectors (read by the shop, the car and the changing room).
        CharacterStatus dcs = DefendCharacter.GetComponent<CharacterStatus>();
        if (dcs != null && !dcs.DefenderChara.Contains(gameObject)) dcs.DefenderChara.Add(gameObject);
        if (isDefendCharaDrive)
        {
            StopAgent();
            return;
        }
        CharacterAI dAI = DefendCharacter.GetComponent<CharacterAI>();
        GameObject enemy = dAI != null ? dAI.GetAttacker0() : null;
        if (enemy == null) enemy = GetAttacker0();
        if (enemy != null && !SameSide(enemy))
        {
            isDefendCharaOrder = false;
            m_OrderSeat = null;
            Agent_Target = enemy.transform;
            ChangeMoveMode(MoveMode.Attack);
            return;
        }
        if (isDefendCharaOrder)
        {
            ThinkOrder();
            return;
        }
        float d = Dist(DefendCharacter.transform.position);
        if (d > DefendDistance)
        {
            MoveTo(DefendCharacter.transform.position, d > DefendDistance * 3f);
        }
        else if (m_HasDest)
        {
            StopAgent();
        }
    }

    // The protected one ordered at a table: take a free seat nearby until they stand up.
    private void ThinkOrder()
    {
        Sit dSit = DefendCharacter.GetComponent<Sit>();
        bool sitting = dSit != null && dSit.IsActive;
        if (!sitting)
        {
            if (m_OrderSeat != null) StandUp();
            m_OrderSeat = null;
            isDefendCharaOrder = false;
            return;
        }
        if (m_OrderSeat == null)
        {
            m_OrderSeat = SitObject.FindFreeSeat(DefendCharacter.transform.position, 5f);
            if (m_OrderSeat == null)
            {
                isDefendCharaOrder = false;
                return;
            }
        }
        if (m_Sit != null && m_Sit.IsActive && m_Sit.m_SitObject == m_OrderSeat) return;
        if (Dist(m_OrderSeat.Seat.position) <= ArriveDistance) SitOn(m_OrderSeat);
        else MoveTo(m_OrderSeat.Seat.position, false);
    }

    // --- Idle chatter ---

    private void Talk(float dt)
    {
        if (m_Chat == null || !m_Chat.enabled || isPlayerChara || SystemManager.Instance == null) return;
        m_TalkWait -= dt;
        if (m_TalkWait > 0f) return;
        m_TalkWait = Random.Range(20f, 40f);
        if (SystemManager.Instance.GetDistancePlayer(transform.position) > 8f) return;
        // With another idle character beside it, the two talk one topic: this one says the line and
        // the other replies. Alone, it mutters a monologue line.
        for (int i = 0; i < s_All.Count; i++)
        {
            CharacterAI ai = s_All[i];
            if (ai == null || ai == this || !ai.isActiveAndEnabled || !ai.Alive || ai.m_Hidden || ai.isPlayerChara) continue;
            if (ai.m_Chat == null || !ai.m_Chat.enabled || (ai.isMoveMode != MoveMode.Idle && ai.isMoveMode != MoveMode.Action)) continue;
            if (ai.Dist(transform.position) > 3f) continue;
            int topic = Random.Range(0, ChatEvent.GetChatZatudanMax());
            m_Chat.Chat(ChatEvent.GetChatZatudan(topic, 0), 4f);
            ai.m_Chat.Chat(ChatEvent.GetChatZatudan(topic, 1), 4f);
            ai.m_TalkWait = m_TalkWait;
            return;
        }
        m_Chat.Chat(ChatEvent.GetChatHitorigoto(Random.Range(0, ChatEvent.GetChatHitorigotoMax())), 4f);
    }

    // --- View, reset, copy ---

    /// <summary>
    /// Hides or shows the body. A hidden character thinks no more than needed: it comes back when
    /// the player gets within ViewDistance, and its walks are warps until then.
    /// </summary>
    public void CharaView(bool view)
    {
        if (Mesh != null) Mesh.SetActive(view);
        m_Hidden = !view;
        if (!view) StopAgent();
        m_HasDest = false;
    }

    public void BackUpAI()
    {
        m_HasBackup = true;
        m_BackMove = isMoveMode;
        m_BackAction = isActionMode;
        m_BackTarget = Agent_Target;
        m_BackPatrol = Patrol;
        m_BackTitle = AItitle;
    }

    private void RestoreAI()
    {
        if (!m_HasBackup)
        {
            ResumeSchedule();
            return;
        }
        m_HasBackup = false;
        Patrol = m_BackPatrol;
        AItitle = m_BackTitle;
        isActionMode = m_BackAction;
        ChangeMoveMode(m_BackMove);
        Agent_Target = m_BackTarget;
        // A schedule move that came in meanwhile wins over the old state.
        if (m_ScheduleMove != null && !Busy) ApplyMove(m_ScheduleMove);
    }

    /// <summary>
    /// Back to the calm start state: no attackers, no battle, initial mode, target and patrol.
    /// </summary>
    public void ResetAI()
    {
        Attacker.Clear();
        LeaveBattle();
        StopAgent();
        loopWait = 0f;
        isSleepDiss = false;
        isDefendCharaOrder = false;
        m_OrderSeat = null;
        m_NavLocked = false;
        m_HasBackup = false;
        Patrol = m_InitPatrol;
        isActionMode = m_InitAction;
        ChangeMoveMode(DefendCharacter != null && DefendHuman ? MoveMode.Defend : InitCalmMode);
        Agent_Target = m_InitTarget;
    }

    /// <summary>
    /// Takes over another character's plan (a template mob of the area, or the body this one
    /// replaces): modes, target, patrol, seat, protection and wake-up settings. With a seat of
    /// its own the character walks there and sits down.
    /// </summary>
    public void DeepCopy(CharacterAI ai)
    {
        if (ai == null) return;
        isActionMode = ai.isActionMode;
        AItitle = ai.AItitle;
        isPlayerChara = ai.isPlayerChara;
        Patrol = ai.Patrol;
        PatrolPoints = ai.PatrolPoints;
        PatrolRadius = ai.PatrolRadius;
        DefendHuman = ai.DefendHuman;
        DefendCharacter = ai.DefendCharacter;
        SitEventObj = ai.SitEventObj;
        WakeupON = ai.WakeupON;
        WakeupTime = ai.WakeupTime;
        WakeupPos = ai.WakeupPos;
        CounterAttack = ai.CounterAttack;
        WalkSpeed = ai.WalkSpeed;
        RunSpeed = ai.RunSpeed;
        m_HomePos = ai.transform.position;
        ChangeMoveMode(ai.isMoveMode);
        Agent_Target = ai.Agent_Target;
        KeepInitial();
        if (SitEventObj != null && (isMoveMode == MoveMode.Idle || isMoveMode == MoveMode.Action))
        {
            MoveMode mode = isMoveMode;
            ChangeMoveMode(MoveMode.Goto);
            Agent_Target = SitEventObj.Seat;
            m_SeatOnArrive = SitEventObj;
            m_ArriveMode = mode;
            m_ArriveAction = isActionMode;
        }
    }

    // --- Dance ---

    /// <summary>
    /// DanceTrigger stops this AI and makes the character dance; the AI waits (as a coroutine,
    /// which keeps running while the component is off) until that trigger is gone, then gets the
    /// character up and restores what BackUpAI kept.
    /// </summary>
    public void SetDanceTriggerID(int id)
    {
        m_DanceTrigger = null;
        DanceTrigger[] triggers = FindObjectsOfType<DanceTrigger>();
        for (int i = 0; i < triggers.Length; i++)
        {
            if (triggers[i].gameObject.GetInstanceID() == id) m_DanceTrigger = triggers[i].gameObject;
        }
        if (m_DanceTrigger != null) StartCoroutine(WaitDanceEnd());
    }

    private IEnumerator WaitDanceEnd()
    {
        WaitForSeconds wait = new WaitForSeconds(0.5f);
        while (m_DanceTrigger != null && m_DanceTrigger.activeInHierarchy)
        {
            yield return wait;
        }
        m_DanceTrigger = null;
        if (m_Controller != null) m_Controller.TryStopGenericAnime();
        if (m_Status != null && m_Status.m_IsRendered != null) m_Status.m_IsRendered.enabled = true;
        CharacterIK ik = GetComponent<CharacterIK>();
        if (ik != null) ik.enabled = true;
        enabled = true;
        RestoreAI();
    }
}
