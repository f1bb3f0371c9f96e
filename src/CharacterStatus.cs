using System.Collections.Generic;
using UnityEngine;
using Opsive.ThirdPersonController;

/// <summary>
/// A character's profile and state: identity, likability toward every other character (indexed
/// by ID), mood, money, abilities, items, timed charms, and the facial expressions set through
/// the body's blend shapes. SaveGameManager saves and loads it with ES3, keyed by ID.
/// </summary>
public class CharacterStatus : MonoBehaviour
{
    public enum Personality
    {
    }

    public enum CharmType
    {
        RecoverUp,
        DamageDown,
        LikabilityUp
    }

    public enum Club
    {
        BaseBall,
        Basket,
        Rikujo,
        Swim,
        Ride,
        Book,
        StudentCouncil
    }

    public const int MaxID = 150;
    public const int MaxItemKinds = 20;
    public const int MaxItemAmount = 99;

    // --- Saved with the game ---
    public int ID = -1;
    public string Name = string.Empty;
    public bool NameChange;
    public int Sex;                     // 0 male, 1 female
    public int ClassRoom;               // grade*10+room, e.g. 21 for 2-1
    public Personality isPersonality;
    public int isMood;
    public short[] Likability = new short[MaxID];
    public int Money;
    public float SieldMax = 100f;
    public float ArmStrength;
    public float LegStrength;
    public float Intelligence;
    public float[] CharmTime = new float[3];    // game seconds left per CharmType
    public List<ItemSub> items = new List<ItemSub>();

    // --- The body (set in the scene or prefab) ---
    public Transform Headtrm;           // head bone; has the child "face"
    public Transform HandRtrm;
    public Transform DefaultParent;
    public Vector3 HeadPos;
    public float Stature = 160f;        // cm
    public bool LookAt;
    public List<GameObject> DefenderChara = new List<GameObject>();
    public GameObject GiveChara;
    public SitObject MySeat;
    public IsRendered m_IsRendered;
    public Component m_MeleeWeapon;
    public SkinnedMeshRenderer m_SkinnedMeshBody;
    public SkinnedMeshRenderer m_SkinnedMeshSkirt;

    // Blend-shape names of the face on m_SkinnedMeshBody.
    public string ShapeNameEyeSmall = "eye_small";
    public string ShapeNameEyeWhite = "eye_white";
    public string ShapeNameEyeClose = "eye_close";
    public string ShapeNameSmile = "mouth_smile";
    public string ShapeNameMouthOpen = "mouth_open";

    private static readonly List<CharacterStatus> s_All = new List<CharacterStatus>();

    private int m_EyeSmall = -1, m_EyeWhite = -1, m_EyeClose = -1, m_Smile = -1, m_MouthOpen = -1;
    private float m_FaceResetTime;      // Time.time at which the face resets; 0 = keep
    private float m_LastGameTime = -1f;
    private float m_RecoverStock;
    private Health m_Health;

    private void Awake()
    {
        m_Health = GetComponent<Health>();
        GetShape();
        EventHandler.RegisterEvent<float, Vector3, Vector3, GameObject>(gameObject, "OnHealthDamageDetails", OnDamaged);
    }

    private void OnDestroy()
    {
        EventHandler.UnregisterEvent<float, Vector3, Vector3, GameObject>(gameObject, "OnHealthDamageDetails", OnDamaged);
    }

    private void OnEnable()
    {
        if (!s_All.Contains(this)) s_All.Add(this);
    }

    private void OnDisable()
    {
        s_All.Remove(this);
    }

    public static CharacterStatus FindByID(int id)
    {
        for (int i = 0; i < s_All.Count; i++)
        {
            if (s_All[i] != null && s_All[i].ID == id) return s_All[i];
        }
        return null;
    }

    /// <summary>
    /// Copies the saved values of another status into this one (a loaded save, or the character
    /// a new body replaces). withName also takes Name/NameChange; withBody also takes the values
    /// that belong to a body (stature, head position, look-at).
    /// </summary>
    public void DeepCopy(CharacterStatus cs)
    {
        DeepCopy(cs, true, false);
    }

    public void DeepCopy(CharacterStatus cs, bool withName, bool withBody)
    {
        if (cs == null) return;
        ID = cs.ID;
        Sex = cs.Sex;
        ClassRoom = cs.ClassRoom;
        isPersonality = cs.isPersonality;
        isMood = cs.isMood;
        Likability = cs.Likability != null ? (short[])cs.Likability.Clone() : new short[MaxID];
        Money = cs.Money;
        SieldMax = cs.SieldMax;
        ArmStrength = cs.ArmStrength;
        LegStrength = cs.LegStrength;
        Intelligence = cs.Intelligence;
        CharmTime = cs.CharmTime != null ? (float[])cs.CharmTime.Clone() : new float[3];
        items = new List<ItemSub>();
        if (cs.items != null)
        {
            // Own copies, so stacking on one character never changes the other.
            for (int i = 0; i < cs.items.Count; i++)
            {
                if (cs.items[i] != null) items.Add(Instantiate(cs.items[i]));
            }
        }
        // The protectors follow the character into a new body; a loaded save has none and changes nothing.
        foreach (GameObject d in cs.DefenderChara) if (d != null && !DefenderChara.Contains(d)) DefenderChara.Add(d);
        if (withName)
        {
            Name = cs.Name;
            NameChange = cs.NameChange;
        }
        if (withBody)
        {
            Stature = cs.Stature;
            HeadPos = cs.HeadPos;
            LookAt = cs.LookAt;
        }
    }

    // --- Likability, mood, abilities ---

    public void AddLike(int id, int amount)
    {
        if (id < 0) return;
        if (Likability == null) Likability = new short[MaxID];
        if (id >= Likability.Length) System.Array.Resize(ref Likability, id + 1);
        // The LikabilityUp charm of the one being liked doubles what it gains.
        if (amount > 0)
        {
            CharacterStatus target = FindByID(id);
            if (target != null && target.IsCharm(CharmType.LikabilityUp)) amount *= 2;
        }
        Likability[id] = (short)Mathf.Clamp(Likability[id] + amount, short.MinValue, short.MaxValue);
    }

    public void AddMood(int amount)
    {
        isMood = Mathf.Clamp(isMood + amount, -100, 100);
    }

    public void AddIntelligence(float amount, bool showMessage)
    {
        Intelligence = Mathf.Max(0f, Intelligence + amount);
        StatusMessage("知力", amount, showMessage);
    }

    public void AddLegStrength(float amount, bool showMessage)
    {
        LegStrength = Mathf.Max(0f, LegStrength + amount);
        StatusMessage("脚力", amount, showMessage);
    }

    public void AddArmStrength(float amount, bool showMessage)
    {
        ArmStrength = Mathf.Max(0f, ArmStrength + amount);
        StatusMessage("腕力", amount, showMessage);
    }

    private void StatusMessage(string key, float amount, bool show)
    {
        if (!show || SystemManager.Instance == null) return;
        string label = SingletonMonoBehaviour<Localize>.Instance != null ? SingletonMonoBehaviour<Localize>.Instance.FindKey(key) : key;
        SystemManager.Instance.MessageAdd(label + (amount >= 0 ? " +" : " ") + amount);
    }

    // --- Items ---

    /// <summary>
    /// Stacks the item onto one of the same Name, or adds a copy of it. False when the stack
    /// would pass MaxItemAmount or there is no room for another kind; nothing changes then.
    /// </summary>
    public bool AddItem(ItemSub item)
    {
        if (item == null) return false;
        if (items == null) items = new List<ItemSub>();
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i] != null && items[i].Name == item.Name)
            {
                if (items[i].Amount + item.Amount > MaxItemAmount) return false;
                items[i].Amount += item.Amount;
                return true;
            }
        }
        items.RemoveAll(x => x == null);
        if (items.Count >= MaxItemKinds || item.Amount > MaxItemAmount) return false;
        items.Add(Instantiate(item));
        return true;
    }

    // --- Charms ---

    /// <summary>
    /// Starts (or restarts) a charm for the given number of game seconds (18000 = five hours).
    /// RecoverUp heals 1 a game minute, DamageDown gives back half of each hit, LikabilityUp
    /// doubles the likability others gain toward this character.
    /// </summary>
    public void TimeCharmStart(CharmType type, int duration)
    {
        if (CharmTime == null || CharmTime.Length < 3) CharmTime = new float[3];
        CharmTime[(int)type] = Mathf.Max(0, duration);
        if (ParticleManager.Instance != null)
        {
            ParticleManager.Instance.MakeParticle(gameObject, ParticleManager.Ptype.Charm);
        }
    }

    public bool IsCharm(CharmType type)
    {
        return CharmTime != null && (int)type < CharmTime.Length && CharmTime[(int)type] > 0f;
    }

    private void OnDamaged(float amount, Vector3 position, Vector3 force, GameObject attacker)
    {
        if (IsCharm(CharmType.DamageDown) && m_Health != null && m_Health.IsAlive())
        {
            m_Health.Heal(amount * 0.5f);
        }
    }

    private float GameDelta()
    {
        if (SystemManager.Instance == null) return Time.deltaTime;
        float now = SystemManager.Instance.GameTime;
        float last = m_LastGameTime;
        m_LastGameTime = now;
        if (last < 0f) return 0f;
        float d = now - last;
        return d < 0f ? d + 86400f : d;   // past midnight
    }

    private void Update()
    {
        float dt = GameDelta();
        if (CharmTime != null)
        {
            for (int i = 0; i < CharmTime.Length; i++)
            {
                if (CharmTime[i] <= 0f) continue;
                if (i == (int)CharmType.RecoverUp && m_Health != null && m_Health.IsAlive())
                {
                    m_RecoverStock += Mathf.Min(dt, CharmTime[i]);
                    while (m_RecoverStock >= 60f)
                    {
                        m_RecoverStock -= 60f;
                        m_Health.Heal(1f);
                    }
                }
                CharmTime[i] = Mathf.Max(0f, CharmTime[i] - dt);
            }
        }
        if (m_FaceResetTime > 0f && Time.time >= m_FaceResetTime)
        {
            SetShapeReset();
        }
    }

    // --- Defenders ---

    public int GetDefenderCharaNum()
    {
        int n = 0;
        for (int i = 0; i < DefenderChara.Count; i++)
        {
            if (DefenderChara[i] != null) n++;
        }
        return n;
    }

    // --- Face ---

    /// <summary>
    /// Finds the body parts that were not set (the face mesh, the head bone holding "face", the
    /// visibility tracker) and looks up the face blend shapes. Called again after a body swap.
    /// </summary>
    public void GetShape()
    {
        if (m_SkinnedMeshBody == null)
        {
            SkinnedMeshRenderer[] all = GetComponentsInChildren<SkinnedMeshRenderer>(true);
            for (int i = 0; i < all.Length && m_SkinnedMeshBody == null; i++)
            {
                if (all[i].sharedMesh != null && all[i].sharedMesh.GetBlendShapeIndex(ShapeNameEyeClose) >= 0) m_SkinnedMeshBody = all[i];
            }
            if (m_SkinnedMeshBody == null && all.Length > 0) m_SkinnedMeshBody = all[0];
        }
        if (Headtrm == null)
        {
            Transform face = FindChild(transform, "face");
            if (face != null)
            {
                Headtrm = face.parent;
            }
            else
            {
                Animator anim = GetComponent<Animator>();
                if (anim != null) Headtrm = anim.GetBoneTransform(HumanBodyBones.Head);
            }
        }
        if (m_IsRendered == null) m_IsRendered = GetComponentInChildren<IsRendered>(true);
        if (DefaultParent == null) DefaultParent = transform.parent;

        Mesh mesh = m_SkinnedMeshBody != null ? m_SkinnedMeshBody.sharedMesh : null;
        m_EyeSmall = ShapeIndex(mesh, ShapeNameEyeSmall);
        m_EyeWhite = ShapeIndex(mesh, ShapeNameEyeWhite);
        m_EyeClose = ShapeIndex(mesh, ShapeNameEyeClose);
        m_Smile = ShapeIndex(mesh, ShapeNameSmile);
        m_MouthOpen = ShapeIndex(mesh, ShapeNameMouthOpen);
    }

    private static int ShapeIndex(Mesh mesh, string shapeName)
    {
        return mesh != null && !string.IsNullOrEmpty(shapeName) ? mesh.GetBlendShapeIndex(shapeName) : -1;
    }

    private static Transform FindChild(Transform t, string childName)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            if (c.name == childName) return c;
            Transform f = FindChild(c, childName);
            if (f != null) return f;
        }
        return null;
    }

    private void SetWeight(int index, float weight)
    {
        if (index >= 0 && m_SkinnedMeshBody != null) m_SkinnedMeshBody.SetBlendShapeWeight(index, weight);
    }

    // The eye shapes replace each other.
    private void SetEye(int index, float weight)
    {
        SetWeight(m_EyeSmall, 0f);
        SetWeight(m_EyeWhite, 0f);
        SetWeight(m_EyeClose, 0f);
        SetWeight(index, weight);
    }

    // Each expression stays for `time` seconds (0 = until the next SetShapeReset).
    private void Hold(float time)
    {
        m_FaceResetTime = time > 0f ? Time.time + time : 0f;
    }

    public void SetShapeEyeSmall(float time = 0f)
    {
        SetEye(m_EyeSmall, 100f);
        Hold(time);
    }

    public void SetShapeEyeWhite(bool half)
    {
        SetEye(m_EyeWhite, half ? 50f : 100f);
        Hold(0f);
    }

    public void SetShapeEyeClose()
    {
        SetEye(m_EyeClose, 100f);
        Hold(0f);
    }

    public void SetShapeSmile(float time)
    {
        SetWeight(m_Smile, 100f);
        Hold(time);
    }

    public void SetShapeMouthOpen(float time)
    {
        SetWeight(m_MouthOpen, 100f);
        Hold(time);
    }

    public void SetShapeReset()
    {
        SetEye(-1, 0f);
        SetWeight(m_Smile, 0f);
        SetWeight(m_MouthOpen, 0f);
        m_FaceResetTime = 0f;
    }
}
