/*
 * Runs the game scene from one object that other scripts reach through the static Instance. Each
 * Update advances the game clock, copies the player's position into Mx, My and Mz for distance
 * checks, drives registered doors and ages messages. Heavier checks are spread over a 30-frame
 * cycle in FrameCnt. A choice opened here leaves its answer in ChoiceSentakusi for readers such as
 * SentakuManager, and LateUpdate closes the panel afterwards. Menus and the map stop the game
 * through Time.timeScale, which SettingBack, SentakuClose and Title set back to 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.Abilities;
using Opsive.ThirdPersonController.Input;

/// <summary>
/// The game scene's hub: the player and the main characters, the clock, messages and choices,
/// the menus and on-screen controls, and the periodic checks that start the town's events.
/// </summary>
public class SystemManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so a SystemManager that wakes later replaces the one before it.
    /// </summary>
    public static SystemManager Instance;

    // 場所 (0 = どこでもない)
    public enum PlaceID { None, SchoolIn, Yuhodo, Jutaku, Yuenchi, Susiya }
    public enum BGM_MainID { }

    /// <summary>
    /// A box in world space; NowPlace returns the ID of the first box in PlaceAreas that contains a
    /// point, so where boxes overlap the earlier entry wins.
    /// </summary>
    [Serializable]
    public class PlaceArea
    {
        public PlaceID ID;
        public Bounds Area;
    }

    /// <summary>
    /// Wraps a list so that an array of lists can be filled in the Inspector; BattleObj and
    /// LoverObj hold one per main character slot.
    /// </summary>
    [Serializable]
    public class CharaList
    {
        public List<GameObject> List = new List<GameObject>();
    }

    /// <summary>
    /// Objects that VisibleArea switches under a name; an index picks one object of Objs.
    /// </summary>
    [Serializable]
    public class AreaObjects
    {
        public string AreaName;
        public GameObject[] Objs;
    }

    //---- プレイヤーとキャラクター ----
    public GameObject m_Character;
    /// <summary>
    /// Kept in step with m_Character by Start and ChangeSelectCharacter.
    /// </summary>
    public CharacterStatus m_CharacterStatus;
    /// <summary>
    /// Index into ChangeCharacter of the current player; it also picks the player's list in
    /// BattleObj.
    /// </summary>
    public int m_CharaNum;
    public GameObject[] ChangeCharacter = new GameObject[5];
    public string[] m_CharacterFileName = new string[5];
    public Vector3[] m_CharacterFacePos = new Vector3[5];
    public GameObject BlobShadow;
    /// <summary>
    /// The player position, copied in each Update; GetDistancePlayer, InSusiya and PlaceCheck read
    /// these instead of the transform, so a call made earlier in the frame sees last frame's
    /// position.
    /// </summary>
    public float Mx, My, Mz;
    public PlaceID m_CharaPlace;
    public PlaceArea[] PlaceAreas = new PlaceArea[0];
    public GameObject CharacterEnemy;
    /// <summary>
    /// Enemies per main character slot; the five lists match the five ChangeCharacter slots, so
    /// m_CharaNum must stay below five to index them.
    /// </summary>
    public CharaList[] BattleObj = { new CharaList(), new CharaList(), new CharaList(), new CharaList(), new CharaList() };
    public CharaList[] LoverObj = { new CharaList(), new CharaList(), new CharaList(), new CharaList(), new CharaList() };
    public int MaxCharacter = 150;
    public bool isLowMemory;
    /// <summary>
    /// Decides whether a main character that stops being the player gets its CharacterAI back from
    /// SetControl.
    /// </summary>
    public bool ChangeCharaAION;

    //---- 体の入れ替え (CharaMakeDummy) ----
    public GameObject MixamoRagdollBoy;
    public GameObject MixamoRagdollGirl;
    public RigidbodyCharacterController m_CharacterController;
    public Inventory m_CharacterInventory;
    public AnimatorMonitor m_CharacterAnimatorMonitor;
    public CameraController m_CameraController;
    public Opsive.ThirdPersonController.UI.HealthMonitor m_HealthMonitor;
    public Fly m_Fly;
    public GameObject m_AbilityIndicatorTexts;
    public GameObject UI_Canvas;
    /// <summary>
    /// Renderers of the current player, cached by GetSkinnedMeshRenderer so that HairPhysicsONOFF
    /// need not search the body again; they are refreshed only when that method runs.
    /// </summary>
    private SkinnedMeshRenderer[] m_SkinnedMeshRenderers = new SkinnedMeshRenderer[0];

    //---- 時間 ----
    public float GameTime = 28800f;
    /// <summary>
    /// Days passed; week is recomputed as day % 7 each place day changes, so day 9 gives week 2.
    /// </summary>
    public int day;
    public int week;
    /// <summary>
    /// Game seconds per real second of scaled time: at 60, one real second is one game minute, and
    /// a full 86400-second day takes 24 real minutes.
    /// </summary>
    public float TimeSpeed = 60f;
    /// <summary>
    /// Period starts in game seconds, which NextTime scans in order for the first one later than
    /// now, so they must be ascending; 28800 is 8:00.
    /// </summary>
    public float[] PeriodTimes = { 28800f, 30600f, 34200f, 37800f, 43200f, 46800f, 50400f, 54000f, 64800f, 75600f };
    /// <summary>
    /// Counts 0 to 29 and wraps; being static, it is shared by every SystemManager.
    /// </summary>
    public static int FrameCnt;
    public static double NowFPS;
    /// <summary>
    /// Set by AItime_UpdateFlagON and consumed by TimeUpdate, so several requests in a frame cause
    /// one schedule pass.
    /// </summary>
    private bool AItime_UpdateFlag;

    //---- ワープ地点 ----
    public Transform WarpPointSchlGate, WarpPointSchlEntrance, WarpPointSchl2F, WarpPointSchl3F, WarpPointSchlOkujou,
        WarpPointSchlGym, WarpPointSchlGround, WarpPointSchlPool, WarpPointConvenienceStore, WarpPointHome, WarpPointHomeBoy,
        WarpPointCafe1, WarpPointCakeShop, WarpPointSakumaCorporation, WarpPointHospital, WarpPointKoban, WarpPointSushi,
        WarpPointPark1, WarpPointYuenchi, WarpPointTekkoujo, WarpPointCarRepairShop, WarpPointHarbor, WarpPointChapel,
        WarpPointMomogumi, WarpPointYuhodo, WarpPointJinja;

    //---- メッセージと選択肢 ----
    public GameObject MessageWindow;
    public Text MessageText;
    public float MessageShowTime = 3f;
    /// <summary>
    /// Holds at most four lines, dropping the oldest first; they are shown joined by newlines.
    /// </summary>
    private readonly List<string> Messages = new List<string>();
    private float MessageTime;
    private float MessageProcessTime;
    private readonly List<GameObject> CarsOff = new List<GameObject>();
    public GameObject EventNoticeObj;
    public Text EventNoticeText;
    private float EventNoticeTime;
    public GameObject ChatPrefab;
    /// <summary>
    /// One live bubble per speaker; ChatDistances keeps the show distance under the same key.
    /// </summary>
    private readonly Dictionary<GameObject, GameObject> Chats = new Dictionary<GameObject, GameObject>();
    private readonly Dictionary<GameObject, float> ChatDistances = new Dictionary<GameObject, float>();
    /// <summary>
    /// -1 while a choice waits, 0 for none, k for row k.
    /// </summary>
    public int ChoiceSentakusi;
    public bool isWaitingSentaku;
    public GameObject SentakuCanvas;
    public ShoppingTrigger m_ShoppingTrigger;
    public GameObject m_ShopCharacter;
    public GameObject CF2_ButtonTalk;
    /// <summary>
    /// Seconds left before the talk button hides; SetTalkCnt restarts it.
    /// </summary>
    private float TalkCnt;
    public bool TrophyCar230Clear;
    /// <summary>
    /// Doors whose DoorAnime runs every frame until they are removed; destroyed doors drop out on
    /// their own.
    /// </summary>
    private readonly List<DoorOpen> DoorAnimeObjs = new List<DoorOpen>();
    public AreaObjects[] VisibleAreas = new AreaObjects[0];

    //---- 部屋の表示フラグ (トリガーが書き込み、ここで部屋を表示する) ----
    public static bool Visible_ConvenienceSyohinCollHit1, Visible_ConvenienceSyohinCollHit2, Visible_GymDoor, Visible_GymNaka,
        Visible_Housou1F, Visible_Koutyou1F, Visible_Syokuin1F, Visible_Hoken1F, Visible_Kateika2F, Visible_Rika2F, Visible_PC2F,
        Visible_Tosyo2F, Visible_Seitokai3F, Visible_Bijutu3F, Visible_Ongaku3F, Visible_SchlToire1F, Visible_SchlToire2F, Visible_SchlToire3F;
    /// <summary>
    /// Matched index for index to VisibleTyurin, so only the first ten entries of VisibleTyurin can
    /// be driven.
    /// </summary>
    public static bool[] Visible_SchlTyurinCollHits = new bool[10];
    /// <summary>Room interiors in the order of VisibleFlags(); the bicycle-parking ones follow.</summary>
    public GameObject[] VisibleRooms = new GameObject[0];
    public GameObject[] VisibleTyurin = new GameObject[0];

    //---- UI / CF2 ----
    public GameObject SousaCanvas;
    public GameObject CanvasSystemSetting;
    public GameObject CanvasGameSetting;
    public GameObject[] CF2_CarButtons = new GameObject[0];
    public GameObject[] CF2_AdventureButtons = new GameObject[0];
    public GameObject CF2_ButtonBuy;
    public GameObject CF2_WaterJet, CF2_CarLight, TPCCanvas_RightHandWeapon;
    public GameObject CF2_LookJoyStick;
    public bool CF2_LookJoyStickON;
    public GameObject CarSpeedObj;
    public Text CarSpeedText;
    public bool isSportsCar;
    public EVP.VehicleController m_Vehicle;
    public bool DriveModeNow;
    public GameObject m_CanvasScore;
    public Text m_CanvasScoreText;

    //---- BGM / 戦闘 ----
    public bool BattleMode;
    public BGM_MainID m_BGM_MainID;
    public string[] BGM_MainNames = new string[0];
    public string BGM_Battle = string.Empty;

    //---- 表示設定 ----
    public static float DisplayDistance = 140f;
    public Light m_light;
    public bool FogBU;
    public GameObject Mesh_Machi, Mesh_School;
    public bool NightFogON = true;
    /// <summary>
    /// The midnight state seen at the last EventCheck; the fog is reset only when isMidnight
    /// differs from it.
    /// </summary>
    private bool m_FogMidnight;
    public bool AutoDistance;
    public GameObject[] Lights_Midnight = new GameObject[0];
    public GameObject[] Trees = new GameObject[0];
    /// <summary>
    /// Remembered so that a body set later gets the same cloth and spring setting through
    /// GetSkinnedMeshRenderer.
    /// </summary>
    private bool HairPhysics = true;

    private void Awake()
    {
        Instance = this;
        // systemMemorySize is in megabytes, so a device with 2048 or less counts as low memory,
        // and the character cap drops from 150 to 50.
        isLowMemory = SystemInfo.systemMemorySize <= 2048;
        if (isLowMemory) MaxCharacter = 50;
    }

    private void Start()
    {
        // week is derived from whatever day holds when the scene starts.
        week = day % 7;
        if (m_Character != null) m_CharacterStatus = m_Character.GetComponent<CharacterStatus>();
        if (MessageWindow != null) MessageWindow.SetActive(false);
        if (EventNoticeObj != null) EventNoticeObj.SetActive(false);
        if (SentakuCanvas != null) SentakuCanvas.SetActive(false);
        // After a saved game is loaded, the cars are reset once; a fresh start leaves them as they
        // are.
        if (LoadGameManager.Instance != null && LoadGameManager.Instance.LoadFlag && CarManager.Instance != null) CarManager.Instance.ResetAll();
        Play_BGM_Main();
    }

    private void Update()
    {
        // With 30 slots, each check below runs once every 30 frames, and each on its own frame (5,
        // 10, 15, 25), so no frame carries two of them.
        FrameCnt = (FrameCnt + 1) % 30;
        TimeUpdate();
        if (m_Character != null)
        {
            Vector3 p = m_Character.transform.position;
            Mx = p.x; My = p.y; Mz = p.z;
        }
        // Walks backwards so that RemoveAt of a destroyed door does not skip the next entry.
        for (int i = DoorAnimeObjs.Count - 1; i >= 0; i--)
        {
            if (DoorAnimeObjs[i] == null) DoorAnimeObjs.RemoveAt(i);
            else DoorAnimeObjs[i].DoorAnime();
        }
        MessageUpdate();
        if (FrameCnt == 5) PlaceCheck();
        if (FrameCnt == 10) EventCheck();
        if (FrameCnt == 25) VisibleRoomsCheck();
        if (AutoDistance && FrameCnt == 15) AutoDistanceCheck();
        if (CarSpeedText != null && DriveModeNow && m_Vehicle != null)
        {
            Rigidbody rb = m_Vehicle.GetComponent<Rigidbody>();
            // velocity is in m/s, and times 3.6 gives km/h, truncated: 10 m/s shows "36 km/h".
            CarSpeedText.text = (rb != null ? (int)(rb.velocity.magnitude * 3.6f) : 0) + " km/h";
        }
    }

    /// <summary>
    /// Runs after every Update of the frame, so SentakuManager has already read a pick of 1 or more
    /// before it is reset to 0 here; closing also restores game time and the on-screen controls.
    /// </summary>
    private void LateUpdate()
    {
        // 選択は読み手の Update の後で閉じる (0 は「未選択」なので開いたまま)
        if (isWaitingSentaku && ChoiceSentakusi >= 1)
        {
            SentakuClose();
            ChoiceSentakusi = 0;
        }
    }

    //---------------- キャラクター ----------------

    public bool isMixamoModel(GameObject obj)
    {
        // A body counts as Mixamo when a direct child named mixamorig:Hips exists; Transform.Find
        // with a name that has no slash searches only direct children.
        return obj != null && obj.transform.Find("mixamorig:Hips") != null;
    }

    /// <summary>
    /// Makes main character n the player; the one before becomes a companion.
    /// </summary>
    public void ChangeSelectCharacter(int n)
    {
        // An out-of-range or empty slot is ignored, and the current player stays unchanged.
        if (n < 0 || n >= ChangeCharacter.Length || ChangeCharacter[n] == null) return;
        GameObject next = ChangeCharacter[n];
        // The old player loses its input and the Player tag, so lookups by that tag find only the
        // new one; picking the current player again skips this and only refreshes its setup.
        if (m_Character != null && m_Character != next)
        {
            SetControl(m_Character, false);
            m_Character.tag = "Character 1";
        }
        m_CharaNum = n;
        m_Character = next;
        next.tag = "Player";
        SetControl(next, true);
        // The cached components are fetched again from the new body, since the old ones belong to
        // the previous player.
        m_CharacterStatus = next.GetComponent<CharacterStatus>();
        m_CharacterController = next.GetComponent<RigidbodyCharacterController>();
        m_CharacterInventory = next.GetComponent<Inventory>();
        m_CharacterAnimatorMonitor = next.GetComponent<AnimatorMonitor>();
        m_Fly = next.GetComponent<Fly>();
        if (m_CameraController != null)
        {
            // Character and Anchor are set before ImmediatePosition, so that call works from the
            // new body.
            m_CameraController.Character = next;
            m_CameraController.Anchor = next.transform;
            m_CameraController.ImmediatePosition();
        }
        if (m_HealthMonitor != null) m_HealthMonitor.AttachCharacter(next);
        // Re-caches the renderers and reapplies the hair physics setting to the new body.
        GetSkinnedMeshRenderer();
    }

    private void SetControl(GameObject chara, bool player)
    {
        // AI runs only on a non-player, and even then only when ChangeCharaAION is set; the input
        // components run only on the player.
        CharacterAI ai = chara.GetComponent<CharacterAI>();
        if (ai != null) ai.enabled = !player && ChangeCharaAION;
        ControlFreak2Input input = chara.GetComponent<ControlFreak2Input>();
        if (input != null) input.enabled = player;
        ControllerHandler handler = chara.GetComponent<ControllerHandler>();
        if (handler != null) handler.enabled = player;
        // The character's own handlers are also told through the OnAllowGameplayInput event.
        Opsive.ThirdPersonController.EventHandler.ExecuteEvent<bool>(chara, "OnAllowGameplayInput", player);
    }

    public void CameraStateReset()
    {
        // The saved look speed is applied again before the camera snaps.
        if (SaveGameManager.Instance != null) CameraSpeedSet(SaveGameManager.Instance.CameraSpeedX, SaveGameManager.Instance.CameraSpeedY);
        if (m_CameraController != null) m_CameraController.ImmediatePosition();
    }

    public void GetSkinnedMeshRenderer()
    {
        // Inactive children are included, so parts that are switched off now are still covered
        // once they turn on; with no player the array is empty.
        m_SkinnedMeshRenderers = m_Character != null ? m_Character.GetComponentsInChildren<SkinnedMeshRenderer>(true) : new SkinnedMeshRenderer[0];
        HairPhysicsONOFF(HairPhysics);
    }

    public float GetDistancePlayer(Vector3 pos)
    {
        // Measures from the position cached in Update.
        return Vector3.Distance(new Vector3(Mx, My, Mz), pos);
    }

    public int GetPlayerNum(GameObject obj)
    {
        // Returns -1 for an object that is not a main character; for null it returns the first
        // empty slot, if there is one.
        return Array.IndexOf(ChangeCharacter, obj);
    }

    public int GetPlayerNum()
    {
        return GetPlayerNum(m_Character);
    }

    public PlaceID NowPlace(Vector3 pos)
    {
        foreach (PlaceArea a in PlaceAreas)
        {
            // First match wins; null entries are skipped.
            if (a != null && a.Area.Contains(pos)) return a.ID;
        }
        return PlaceID.None;
    }

    public bool InSusiya()
    {
        return NowPlace(new Vector3(Mx, My, Mz)) == PlaceID.Susiya;
    }

    public bool isCharacterSitting
    {
        get
        {
            if (m_Character == null) return false;
            Sit sit = m_Character.GetComponent<Sit>();
            // True only while the Sit ability is active.
            return sit != null && sit.IsActive;
        }
    }

    /// <summary>
    /// Same value as isCharacterSitting.
    /// </summary>
    public bool isCharacterSat { get { return isCharacterSitting; } }

    /// <summary>Adds or removes an enemy of the player; the battle BGM follows the count.</summary>
    public void BattleCntAdd(GameObject obj, bool add)
    {
        if (obj == null) return;
        // Only the current player's list changes, so another body's enemies are kept apart and
        // come back with it.
        List<GameObject> list = BattleObj[m_CharaNum].List;
        // Adding an object twice, or removing one that is absent, leaves the count unchanged.
        if (add && !list.Contains(obj)) list.Add(obj);
        if (!add) list.Remove(obj);
        if (CanvasInfoManager.Instance != null) CanvasInfoManager.Instance.Text_Enemy.text = list.Count.ToString();
        BattleCheckBGM();
    }

    //---------------- 人数 ----------------

    private IEnumerable<GameObject> Students()
    {
        // Lazy: the six class arrays are read only when the sequence is enumerated, and null
        // classes and null students are skipped.
        StudentManager sm = StudentManager.Instance;
        if (sm == null) yield break;
        foreach (GameObject[] cls in new[] { sm.Students1_1, sm.Students1_2, sm.Students2_1, sm.Students2_2, sm.Students3_1, sm.Students3_2 })
        {
            if (cls == null) continue;
            foreach (GameObject s in cls) if (s != null) yield return s;
        }
    }

    private static void SetAllActive(IEnumerable<GameObject> objs, bool bl)
    {
        if (objs == null) return;
        foreach (GameObject o in objs) if (o != null) o.SetActive(bl);
    }

    public void CharaOff_MobAll()
    {
        SetAllActive(Students(), false);
        CharaOff_Teachers(false);
        CharaOff_Clerks(false);
        CharaOff_Police(false);
        // MobOthers are hidden as well; main characters and the enemy are left alone.
        if (StudentManager.Instance != null) SetAllActive(StudentManager.Instance.MobOthers, false);
    }

    public void CharaOff_OtherMain()
    {
        for (int i = 0; i < ChangeCharacter.Length; i++)
        {
            if (i != m_CharaNum && ChangeCharacter[i] != null) ChangeCharacter[i].SetActive(false);
        }
    }

    private void CharaOff_Sex(int sex, bool bl)
    {
        foreach (GameObject s in Students())
        {
            CharacterStatus cs = s.GetComponent<CharacterStatus>();
            // Only students are filtered; the wrappers below pass Sex 0 for boys and 1 for girls.
            if (cs != null && cs.Sex == sex) s.SetActive(bl);
        }
    }

    public void CharaOff_Boys(bool bl) { CharaOff_Sex(0, bl); }
    public void CharaOff_Girls(bool bl) { CharaOff_Sex(1, bl); }
    public void CharaOff_Teachers(bool bl) { if (StudentManager.Instance != null) SetAllActive(StudentManager.Instance.Teachers, bl); }
    public void CharaOff_Clerks(bool bl) { if (StudentManager.Instance != null) SetAllActive(StudentManager.Instance.Clerks, bl); }
    public void CharaOff_Police(bool bl) { if (StudentManager.Instance != null) SetAllActive(StudentManager.Instance.Polices, bl); }
    public void CharaOff_Enemy(bool bl) { if (CharacterEnemy != null) CharacterEnemy.SetActive(bl); }

    /// <summary>Hides the town's cars (not the player's); hidden cars are no longer found by tag, so they are kept to be shown again.</summary>
    public void CarOff(bool bl)
    {
        // Showing brings back only the cars hidden by an earlier CarOff(false), then forgets them.
        if (bl)
        {
            SetAllActive(CarsOff, true);
            CarsOff.Clear();
            return;
        }
        // FindGameObjectsWithTag sees only active cars, so hidden ones must be kept in CarsOff; a
        // second CarOff(false) finds none of the first batch.
        foreach (GameObject car in GameObject.FindGameObjectsWithTag("Car"))
        {
            // Only root car objects without IsMyCar are hidden, so child objects tagged Car and
            // the player's own cars stay.
            if (car.GetComponent<IsMyCar>() == null && car.transform.root == car.transform)
            {
                car.SetActive(false);
                CarsOff.Add(car);
            }
        }
    }

    public void RespawnPlayer()
    {
        if (m_Character == null) return;
        CharacterRespawner r = m_Character.GetComponent<CharacterRespawner>();
        if (r != null) r.Spawn();
    }

    /// <summary>Repairs the car the player drives, or the player's cars when on foot.</summary>
    public void CarRepair()
    {
        // While driving, the current vehicle's damage is repaired and its CarHealth is refilled to
        // its maximum.
        if (m_Vehicle != null)
        {
            EVP.VehicleDamage damage = m_Vehicle.GetComponent<EVP.VehicleDamage>();
            if (damage != null) damage.Repair();
            CarHealth health = m_Vehicle.GetComponent<CarHealth>();
            if (health != null) health.Heal(health.MaxHealth);
        }
        else if (CarManager.Instance != null)
        {
            CarManager.Instance.ResetMyCars();
        }
    }

    //---------------- 時間 ----------------

    private void TimeUpdate()
    {
        // Uses scaled time, so the clock stops while timeScale is 0 in the menus and on the map.
        GameTime += Time.deltaTime * TimeSpeed;
        // Day rollover: 86410 becomes 10 on the next day, and the AI schedule pass runs in this
        // same call.
        if (GameTime >= 86400f)
        {
            GameTime -= 86400f;
            day++;
            week = day % 7;
            AItime_UpdateFlagON();
        }
        if (AItime_UpdateFlag)
        {
            AItime_UpdateFlag = false;
            // Each active CharacterAI_Time moves to its next schedule step once.
            foreach (CharacterAI_Time t in FindObjectsOfType<CharacterAI_Time>()) t.Next(true);
        }
    }

    /// <summary>Jumps to the start of the next period of the day (or the first one of the next day).</summary>
    public void NextTime()
    {
        // PeriodTimes must be ascending: at 40000 the clock jumps to 43200, and past the last
        // period it goes to the first period of the next day.
        foreach (float t in PeriodTimes)
        {
            if (t > GameTime) { GameTime = t; return; }
        }
        // With no periods, the clock goes to 0 of the next day.
        GameTime = PeriodTimes.Length > 0 ? PeriodTimes[0] : 0f;
        day++;
        week = day % 7;
    }

    public void AItime_UpdateFlagON()
    {
        // Picked up by the next TimeUpdate.
        AItime_UpdateFlag = true;
    }

    public bool isMidnight()
    {
        // Night runs from 72000 (20:00) across the day boundary to 18000 (5:00), which is why the
        // test uses "or".
        return GameTime >= 72000f || GameTime < 18000f;
    }

    //---------------- ワープ ----------------

    public void Warp(Transform point)
    {
        // A missing point or a missing player does nothing.
        if (point == null || m_Character == null) return;
        if (m_CharacterController != null)
        {
            // The controller's own SetPosition and SetRotation are used when it exists, rather
            // than moving the transform under it.
            m_CharacterController.SetPosition(point.position);
            m_CharacterController.SetRotation(point.rotation);
        }
        else
        {
            m_Character.transform.SetPositionAndRotation(point.position, point.rotation);
        }
        // The camera is repositioned after the jump.
        if (m_CameraController != null) m_CameraController.ImmediatePosition();
    }

    //---------------- お金・メッセージ ----------------

    /// <summary>Adds (or with a negative amount pays) money to the character, the player by default.</summary>
    public void MoneyAddPay(int amount, bool show, GameObject chara = null)
    {
        GameObject target = chara != null ? chara : m_Character;
        if (target == null) return;
        CharacterStatus cs = target.GetComponent<CharacterStatus>();
        if (cs == null) return;
        cs.Money += amount;
        // Only gains are announced; payments and zero pass silently.
        if (show && amount > 0) MessageAdd("+￥" + amount);
    }

    public void MessageAdd(string mes)
    {
        Messages.Add(mes);
        // A fifth message drops the first, and each new one restarts the full show time for all
        // lines.
        if (Messages.Count > 4) Messages.RemoveAt(0);
        MessageTime = MessageShowTime;
        if (MessageText != null) MessageText.text = string.Join("\n", Messages);
        if (MessageWindow != null) MessageWindow.SetActive(true);
    }

    public void MessageTimePlus(float t)
    {
        // Lengthens only the current display; once the messages are cleared, the next MessageAdd
        // resets the time anyway.
        MessageTime += t;
    }

    /// <summary>While the processing indicator is being driven, messages stay up a moment longer; it goes off a second after the last call.</summary>
    public void MessageProcessTimePlus()
    {
        // Messages on screen keep at least one second; MessageUpdate switches the indicator off
        // when MessageProcessTime runs out.
        if (Messages.Count > 0) MessageTime = Mathf.Max(MessageTime, 1f);
        MessageProcessTime = 1f;
    }

    private void MessageUpdate()
    {
        if (Messages.Count > 0)
        {
            // Uses unscaled time, so messages, the processing indicator and event notices still
            // time out while the game is paused.
            MessageTime -= Time.unscaledDeltaTime;
            if (MessageTime <= 0f)
            {
                Messages.Clear();
                if (MessageWindow != null) MessageWindow.SetActive(false);
            }
        }
        if (MessageProcessTime > 0f)
        {
            MessageProcessTime -= Time.unscaledDeltaTime;
            if (MessageProcessTime <= 0f && CanvasInfoManager.Instance != null)
            {
                CanvasInfoManager.Instance.MessageProcessingShow(false);
                MessageProcessTime = 0f;
            }
        }
        if (EventNoticeTime > 0f)
        {
            EventNoticeTime -= Time.unscaledDeltaTime;
            if (EventNoticeTime <= 0f && EventNoticeObj != null) EventNoticeObj.SetActive(false);
        }
        foreach (KeyValuePair<GameObject, GameObject> c in Chats)
        {
            // Each bubble shows only while the player is within its distance of the bubble's
            // parent; bubbles already destroyed read as null and are skipped.
            if (c.Value != null) c.Value.SetActive(GetDistancePlayer(c.Value.transform.parent.position) <= ChatDistances[c.Key]);
        }
        if (TalkCnt > 0f)
        {
            // The talk button timer uses scaled time, so it holds while the game is paused.
            TalkCnt -= Time.deltaTime;
            if (TalkCnt <= 0f && CF2_ButtonTalk != null) CF2_ButtonTalk.SetActive(false);
        }
    }

    public void ShowEventNotice(string mes)
    {
        // The notice is dropped entirely when the event notice option is off.
        if (SaveGameManager.Instance != null && !SaveGameManager.Instance.EventNotice) return;
        if (EventNoticeText != null) EventNoticeText.text = mes;
        if (EventNoticeObj != null) EventNoticeObj.SetActive(true);
        // Shown for 5 seconds of unscaled time.
        EventNoticeTime = 5f;
    }

    /// <summary>A speech bubble over the speaker, shown while the player is within distance, for time seconds.</summary>
    public void ChatNewText(GameObject speaker, string text, float offsetY, float distance, float time, Transform anchor = null)
    {
        if (speaker == null || ChatPrefab == null) return;
        Transform parent = anchor != null ? anchor : speaker.transform;
        GameObject old;
        // A new line from the same speaker replaces that speaker's bubble.
        if (Chats.TryGetValue(speaker, out old) && old != null) Destroy(old);
        GameObject chat = Instantiate(ChatPrefab, parent);
        chat.transform.localPosition = new Vector3(0f, offsetY, 0f);
        Text t = chat.GetComponentInChildren<Text>(true);
        if (t != null) t.text = text;
        // Visible from the start only if the player is already in range.
        chat.SetActive(GetDistancePlayer(parent.position) <= distance);
        Chats[speaker] = chat;
        ChatDistances[speaker] = distance;
        // Destroyed after time seconds; the dictionary entries stay until the speaker's next
        // bubble overwrites them.
        Destroy(chat, time);
    }

    public void ShowSentakusi(string title, string[] strs)
    {
        // Without a handler, the caller reads ChoiceSentakusi itself.
        SentakuOpen(title, strs);
    }

    /// <summary>A choice whose pick is handed to SentakuManager with the talking character and the object it concerns.</summary>
    public void ShowSentakusi(string title, string[] strs, GameObject chara, GameObject obj, SentakuManager.Sentaku type)
    {
        SentakuOpen(title, strs);
        // SetSentaku sets ChoiceSentakusi to -1 again, the same value SentakuOpen left there.
        SentakuManager.Instance.SetSentaku(type, chara, obj);
    }

    private void SentakuOpen(string title, string[] strs)
    {
        if (SentakuCanvas != null)
        {
            SentakuCanvas.SetActive(true);
            SentakusiCommandManager scm = SentakuCanvas.GetComponentInChildren<SentakusiCommandManager>(true);
            if (scm != null) scm.SetText(title, strs);
        }
        // -1 marks waiting, and LateUpdate acts only once a row reports 1 or more.
        ChoiceSentakusi = -1;
        isWaitingSentaku = true;
        // The on-screen controls stay hidden while the choice is open.
        SousaCanvasActive(false);
    }

    // 閉じたら時間を戻す (お店の一覧は開く時に時間を止める)
    private void SentakuClose()
    {
        isWaitingSentaku = false;
        if (SentakuCanvas != null) SentakuCanvas.SetActive(false);
        // Game time returns to normal speed on every close, even if it was stopped for another
        // reason.
        Time.timeScale = 1f;
        SousaCanvasActive(true);
    }

    public void SetTalkCnt(float t)
    {
        TalkCnt = t;
    }

    /// <summary>The Buy button: opens the shop the player stands in.</summary>
    public void ButtonBuy()
    {
        if (m_ShoppingTrigger != null) m_ShoppingTrigger.ShoppingCanvasShow();
    }

    public void DoorAnimeObjSet(DoorOpen door)
    {
        // Each door is listed only once.
        if (!DoorAnimeObjs.Contains(door)) DoorAnimeObjs.Add(door);
    }

    public void DoorAnimeObjDestory(DoorOpen door)
    {
        DoorAnimeObjs.Remove(door);
    }

    public void VisibleArea(string areaName, int num, bool bl)
    {
        foreach (AreaObjects a in VisibleAreas)
        {
            if (a == null || a.AreaName != areaName || a.Objs == null) continue;
            // Every entry with the name is applied; an index outside an entry's range is skipped.
            if (num >= 0 && num < a.Objs.Length && a.Objs[num] != null) a.Objs[num].SetActive(bl);
        }
    }

    private static bool[] VisibleFlags()
    {
        // Built fresh on each call, in the order VisibleRooms must follow, with 18 flags.
        return new[] { Visible_ConvenienceSyohinCollHit1, Visible_ConvenienceSyohinCollHit2, Visible_GymDoor, Visible_GymNaka,
            Visible_Housou1F, Visible_Koutyou1F, Visible_Syokuin1F, Visible_Hoken1F, Visible_Kateika2F, Visible_Rika2F, Visible_PC2F,
            Visible_Tosyo2F, Visible_Seitokai3F, Visible_Bijutu3F, Visible_Ongaku3F, Visible_SchlToire1F, Visible_SchlToire2F, Visible_SchlToire3F };
    }

    private void VisibleRoomsCheck()
    {
        bool[] flags = VisibleFlags();
        for (int i = 0; i < VisibleRooms.Length && i < flags.Length; i++)
        {
            // Only changes are applied, so rooms are not re-activated every cycle; rooms or flags
            // past the shorter list are ignored.
            if (VisibleRooms[i] != null && VisibleRooms[i].activeSelf != flags[i]) VisibleRooms[i].SetActive(flags[i]);
        }
        for (int i = 0; i < VisibleTyurin.Length && i < Visible_SchlTyurinCollHits.Length; i++)
        {
            if (VisibleTyurin[i] != null && VisibleTyurin[i].activeSelf != Visible_SchlTyurinCollHits[i]) VisibleTyurin[i].SetActive(Visible_SchlTyurinCollHits[i]);
        }
    }

    //---------------- 場所とイベント ----------------

    private void PlaceCheck()
    {
        PlaceID place = NowPlace(new Vector3(Mx, My, Mz));
        // Nothing happens unless the place has changed since the last check.
        if (place == m_CharaPlace) return;
        PlaceID before = m_CharaPlace;
        m_CharaPlace = place;
        // Mob people are rechecked on each place change; swans appear on entering Yuenchi and are
        // hidden on leaving it.
        if (MobPeopleManager.Instance != null) MobPeopleManager.Instance.Check();
        if (SwanManager.Instance != null)
        {
            if (place == PlaceID.Yuenchi) SwanManager.Instance.SwanShow();
            else if (before == PlaceID.Yuenchi) SwanManager.Instance.SwanHide();
        }
    }

    /// <summary>The town's timed events check their hours and the player's place.</summary>
    private void EventCheck()
    {
        // Each manager decides for itself whether its event begins; here they are only called once
        // every 30 frames.
        if (ChapelEventManager.Instance != null) ChapelEventManager.Instance.CharacterBeginCheck();
        if (HoneoManager.Instance != null) HoneoManager.Instance.CharacterBeginCheck();
        if (SuiroGaikotuManager.Instance != null) SuiroGaikotuManager.Instance.CharacterBeginCheck();
        if (UFOManager.Instance != null) UFOManager.Instance.CharacterBeginCheck();
        // 寿司屋は開店・閉店の時だけ切り替える (開店のお知らせは一度だけ)
        bool susiyaOpen = GameTime >= 32400f && GameTime < 75600f;
        // With GameTime in seconds of the day, the shop is open from 32400 (9:00) to 75600
        // (21:00); the call happens only when Open disagrees, so 9:00 opens it once.
        if (SusiyaManager.Instance != null && SusiyaManager.Instance.Open != susiyaOpen)
        {
            if (susiyaOpen) SusiyaManager.Instance.OpenShop();
            else SusiyaManager.Instance.CloseShop();
        }
        // The fog follows midnight when it comes or goes (the option sets it itself); fog turned
        // off by FogOFF stays off until then or until the radar gives it back.
        bool midnight = isMidnight();
        // Between changes, the option and FogOFF decide the fog.
        if (midnight != m_FogMidnight)
        {
            m_FogMidnight = midnight;
            // NightFog also stores the option and FogBU.
            NightFog(NightFogON);
        }
    }

    //---------------- UI / 設定 ----------------

    public void SousaCanvasActive(bool bl)
    {
        if (SousaCanvas != null) SousaCanvas.SetActive(bl);
    }

    public void SettingBack()
    {
        if (CanvasSystemSetting != null) CanvasSystemSetting.SetActive(false);
        if (CanvasGameSetting != null) CanvasGameSetting.SetActive(false);
        // A choice still open closes with 0 (none); a waiting SentakuManager then receives 0,
        // which none of its cases acts on.
        if (isWaitingSentaku)
        {
            ChoiceSentakusi = 0;
            SentakuClose();
        }
        // Volumes are saved on each return from the settings.
        if (SoundManager.Instance != null) SoundManager.Instance.SaveVolumeAll();
        Time.timeScale = 1f;
        SousaCanvasActive(true);
        if (DanceTrigger.Instance != null) DanceTrigger.Instance.BGMResume();
    }

    public void ShowSystemSetting()
    {
        // Dance music pauses, the other settings screen closes, time stops and the controls hide;
        // SettingBack undoes all of it.
        if (DanceTrigger.Instance != null) DanceTrigger.Instance.BGMPause();
        if (CanvasGameSetting != null) CanvasGameSetting.SetActive(false);
        if (CanvasSystemSetting != null) CanvasSystemSetting.SetActive(true);
        Time.timeScale = 0f;
        SousaCanvasActive(false);
    }

    public void ShowGameSetting()
    {
        if (DanceTrigger.Instance != null) DanceTrigger.Instance.BGMPause();
        if (CanvasSystemSetting != null) CanvasSystemSetting.SetActive(false);
        if (CanvasGameSetting != null) CanvasGameSetting.SetActive(true);
        if (CanvasGameSettingManager.Instance != null) CanvasGameSettingManager.Instance.UnlockRedraw();
        Time.timeScale = 0f;
        SousaCanvasActive(false);
    }

    public void HideGameSetting()
    {
        // Hides only the canvas; time and controls are left as they are.
        if (CanvasGameSetting != null) CanvasGameSetting.SetActive(false);
    }

    public void ShowMap()
    {
        if (MapCamera.Instance == null) return;
        // The map turns the fog off (its state kept in FogBU) and stops time.
        FogOFF();
        Time.timeScale = 0f;
        MapCamera.Instance.Show(true);
    }

    public void Title()
    {
        // timeScale carries over scene loads, so it is reset before leaving for the title.
        Time.timeScale = 1f;
        if (FadeManager.Instance != null) FadeManager.Instance.LoadScene("Title", 1f);
        else SceneManager.LoadScene("Title");
    }

    public void SetDragThreshold_ScrollView()
    {
        // A tenth of an inch of drag is needed before scrolling starts: 326 dpi gives 32 pixels,
        // and a low or zero dpi gives the floor of 5.
        if (EventSystem.current != null) EventSystem.current.pixelDragThreshold = Mathf.Max(5, (int)(Screen.dpi * 0.1f));
    }

    public void CF2_ChangeButtonVisible_Car()
    {
        SetAllActive(CF2_AdventureButtons, false);
        SetAllActive(CF2_CarButtons, true);
    }

    public void CF2_ChangeButtonVisible_Adventure()
    {
        SetAllActive(CF2_CarButtons, false);
        SetAllActive(CF2_AdventureButtons, true);
        // Back on foot, the car-only buttons are hidden and the weapon button returns.
        if (CF2_WaterJet != null) CF2_WaterJet.SetActive(false);
        if (CF2_CarLight != null) CF2_CarLight.SetActive(false);
        if (TPCCanvas_RightHandWeapon != null) TPCCanvas_RightHandWeapon.SetActive(true);
    }

    public void CF2_ChangeButtonVisible_Buy(bool bl)
    {
        if (CF2_ButtonBuy != null) CF2_ButtonBuy.SetActive(bl);
    }

    public void ShowCarSpeed(bool bl)
    {
        DriveModeNow = bl;
        if (!bl)
        {
            // Leaving drive mode forgets the vehicle, so CarRepair then works on the player's
            // cars.
            m_Vehicle = null;
            isSportsCar = false;
        }
        if (CarSpeedObj != null) CarSpeedObj.SetActive(bl);
    }

    public void CF2_LookJoySickONOFF(bool bl)
    {
        CF2_LookJoyStickON = bl;
        if (CF2_LookJoyStick != null) CF2_LookJoyStick.SetActive(bl);
    }

    /// <summary>The look speed; SaveGameManager keeps it for the next step and the save, the settings screen shows it.</summary>
    public void CameraSpeedSet(float x, float y)
    {
        // Stored only when SaveGameManager exists; the settings text updates only when its field
        // is present.
        if (SaveGameManager.Instance != null)
        {
            SaveGameManager.Instance.CameraSpeedX = x;
            SaveGameManager.Instance.CameraSpeedY = y;
        }
        if (SystemSettingManager.Instance != null && SystemSettingManager.Instance.CameraSpeedX != null) SystemSettingManager.Instance.SetCameraSpeedText(x, y);
    }

    public void CameraReset()
    {
        if (m_CameraController != null) m_CameraController.ImmediatePosition();
    }

    public void FPS_Visible(bool bl)
    {
        if (CanvasInfoManager.Instance != null && CanvasInfoManager.Instance.FPS != null) CanvasInfoManager.Instance.FPS.SetActive(bl);
    }

    public void FogOFF()
    {
        // The fog state is kept before the fog is turned off.
        FogBU = RenderSettings.fog;
        RenderSettings.fog = false;
    }

    /// <summary>Night fog while it is night and the option is on.</summary>
    public void NightFog(bool bl)
    {
        // The option is stored even during the day, so the fog follows at the next midnight
        // change.
        NightFogON = bl;
        bool on = bl && isMidnight();
        if (RenderSettings.fog != on) RenderSettings.fog = on;
        FogBU = on;
    }

    private void AutoDistanceCheck()
    {
        // With no main camera, or no FPS reading above 0, the step is skipped.
        if (Camera.main == null || NowFPS <= 0) return;
        // Steps of 10 every 30 frames: below 25 fps the distance shrinks toward 50, above 45 fps
        // it grows toward 280. At 20 fps, 140 becomes 130; the static value is shared.
        if (NowFPS < 25 && DisplayDistance > 50f) DisplayDistance -= 10f;
        else if (NowFPS > 45 && DisplayDistance < 280f) DisplayDistance += 10f;
        Camera.main.farClipPlane = DisplayDistance;
    }

    public void HairPhysicsONOFF(bool bl)
    {
        HairPhysics = bl;
        // Without a player, only the setting is stored.
        if (m_Character == null) return;
        foreach (SkinnedMeshRenderer r in m_SkinnedMeshRenderers)
        {
            Cloth c = r != null ? r.GetComponent<Cloth>() : null;
            // Cloth is reached through the cached renderers, while spring bones are searched anew
            // on each call, inactive ones included.
            if (c != null) c.enabled = bl;
        }
        foreach (UnityChan.SpringManager s in m_Character.GetComponentsInChildren<UnityChan.SpringManager>(true)) s.enabled = bl;
    }

    //---------------- BGM ----------------

    public void BattleCheckBGM()
    {
        // Counts the current player's enemies only.
        bool battle = BattleObj[m_CharaNum].List.Count > 0;
        // In battle the battle BGM is asked for again (PlayBgm keeps it if it plays), so music stopped by an event comes back.
        if (battle == BattleMode && !battle) return;
        // Outside battle already, the call returns above; otherwise entering or staying in battle
        // asks for the battle BGM, and leaving battle returns to the main BGM.
        BattleMode = battle;
        // An empty BGM_Battle plays nothing and keeps the current music.
        if (battle && BGM_Battle.Length > 0 && SoundManager.Instance != null) SoundManager.Instance.PlayBgm(BGM_Battle);
        else if (!battle) Play_BGM_Main();
    }

    public void Play_BGM_Main()
    {
        int i = (int)m_BGM_MainID;
        // m_BGM_MainID indexes BGM_MainNames, and an index past the list plays nothing.
        if (i < BGM_MainNames.Length && SoundManager.Instance != null) SoundManager.Instance.PlayBgm(BGM_MainNames[i]);
    }
}
