/*
 * Runs a timed school event with a skeleton and two statues. Each call to CharacterBeginCheck
 * compares game time with the 19:00–24:00 window. Inside it, the method posts a one-time notice
 * and, when the player is in the school, starts CharacterShow. That coroutine wakes the three
 * figures, spawns one seated skeleton copy per point and registers every health in two lists.
 * Outside the window it calls CharacterHide, which puts everything back and empties the lists.
 * Update reads those lists to award each trophy once all entries are dead, then disables itself.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using Opsive.ThirdPersonController.Abilities;
using Opsive.ThirdPersonController;
using System.Collections.Generic;
using Opsive.ThirdPersonController.Abilities.Items;

public class HoneoManager : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake, so it holds whichever instance woke last and is null before that.
    /// </summary>
    public static HoneoManager Instance;
    void Awake() { Instance = this; }

    //--学校 ホネオ--//
    [SerializeField] private GameObject HoneoFreezeObj;//ホネオの半透明
    [SerializeField] private GameObject TyoukokuFreezeObj;//ホネオの像の半透明
    [SerializeField] private GameObject DoorSyodouFuusa;//初動封鎖扉

    //ホネオ at 1-B
    [SerializeField] private GameObject HoneoObj;
    [SerializeField] private GameObject TyoukokuObj;
    [SerializeField] private GameObject BronzeObj;

    /// <summary>
    /// Parent of every skeleton copy made in CharacterShow.
    /// </summary>
    public Transform ParentTrm;
    /// <summary>
    /// One copy is spawned per entry, at its position with identity rotation; each entry needs a
    /// SitObject component, because the copy is made to sit on it.
    /// </summary>
    [SerializeField] private Transform[] ObjPoint;//各座標Tr
    [SerializeField] private Transform HoneoPoint;//ホネオリポップ場所
    [SerializeField] private Transform TyoukokuPoint;//ホネオの像リポップ場所
    [SerializeField] private Transform BronzePoint;//銅像リポップ場所

    private List<GameObject> HoneoObjs = new List<GameObject>();

    /// <summary>
    /// Set by Update once every listed health is at zero or below; nothing in this class sets
    /// either flag back to false.
    /// </summary>
    public bool HoneoClear;//ガイコツクリア？
    public bool ZouClear;//像クリア？
    /// <summary>
    /// True from the start of CharacterShow until the end of CharacterHide; it keeps
    /// CharacterBeginCheck from starting a second show and tells it when a hide is due.
    /// </summary>
    public bool Showed;//隠し予告状表示

    [SerializeField] private GameObject BronzeDoor;

    /// <summary>
    /// CharacterShow fills both lists and CharacterHide clears them.
    /// </summary>
    [SerializeField] private List<Health> m_EnemyHealth = new List<Health>();//ガイコツの体力リスト
    [SerializeField] private List<Health> m_ZouHealth = new List<Health>();//像の体力リスト
    [SerializeField] private int Max = 10;//ホネオ複製最大スケルトン数

    //ホネオ複製Obj(リストに収納)
    private List<GameObject> HoneoS = new List<GameObject>();

    /// <summary>
    /// Game time in seconds: 68400 = 19 × 3600 and 86400 = 24 × 3600; both bounds are exclusive, so
    /// a GameTime of exactly 68400 or 86400 neither starts nor hides the event.
    /// </summary>
    private int BeginTime = 68400;//19:00~
    private int EndTime = 86400;//24:00

    /// <summary>
    /// Never reset here, so the notice appears at most once for this component's lifetime.
    /// </summary>
    private bool EventNoticeShowed = false;//新イベント告知表示済み

    // Update is called once per frame
    void Update()
    {
        // Checks only when the shared frame counter is 0 or 15, not on every frame.
        if (SystemManager.FrameCnt == 0 || SystemManager.FrameCnt == 15)
        {
            if (HoneoClear == false)
            {
                // The loop breaks at the first living entry, so the last index is reached in the
                // else branch only if all entries are at zero or below. Example: healths 0, 0, 5
                // break at index 2, while 0, 0, 0 reach index 2 dead and clear. An empty list
                // never clears.
                for (var a = 0; a < m_EnemyHealth.Count; a++)//全スケルトン
                {
                    if (m_EnemyHealth[a].CurrentHealth > 0)
                    {
                        break;
                    }
                    else
                    {
                        if (a == m_EnemyHealth.Count - 1)
                        {
                            TrophyManager.Instance.MissionClear(Trophy.ID.Event_Gaikotu);

                            HoneoClear = true;
                        }
                    }
                }
            }

            if (ZouClear == false)
            {
                for (var b = 0; b < m_ZouHealth.Count; b++)//全銅像
                {
                    if (m_ZouHealth[b].CurrentHealth > 0)
                    {
                        break;
                    }
                    else
                    {
                        if (b == m_ZouHealth.Count - 1)
                        {
                            TrophyManager.Instance.MissionClear(Trophy.ID.Event_Zou);

                            ZouClear = true;
                        }
                    }
                }
            }


            // With both trophies awarded the component switches itself off; CharacterShow turns it
            // back on at its end.
            if (HoneoClear && ZouClear)
            {
                this.enabled = false;
            }

        }
    }

    public void CharacterBeginCheck()
    {
        if (SystemManager.Instance.GameTime > BeginTime && SystemManager.Instance.GameTime < EndTime)
        {
            if (Showed == false && EventNoticeShowed == false)
            {
                //すでにクリア表示状態なら告知イベントはなし
                if (HoneoClear == false || ZouClear == false)
                {
                    // The notice needs Showed and EventNoticeShowed both false, at least one clear
                    // flag false, and at least one of the two missions not yet complete in
                    // TrophyManager.
                    if (TrophyManager.Instance.MissionCheck(Trophy.ID.Event_Gaikotu) == false || //まだ出してないのが一つでも残ってれば
                        TrophyManager.Instance.MissionCheck(Trophy.ID.Event_Zou) == false)
                    {
                        EventNoticeShowed = true;

                        //先行行動
                        SystemManager.Instance.ShowEventNotice(SingletonMonoBehaviour<Localize>.Instance.FindEvent("学校でガイコツと像が目を覚ました！") + "\n" + "19:00-0:00");
                    }
                }
            }

            // Unity runs a coroutine up to its first yield inside StartCoroutine, so Showed is
            // already true when this returns and a repeat call starts no second show, unless
            // CharacterEnemy was inactive and the coroutine left early.
            if (SystemManager.Instance.m_CharaPlace == SystemManager.PlaceID.SchoolIn && Showed == false)
            {
                StartCoroutine(CharacterShow());
            }
        }


        // Showed only turns false at the end of CharacterHide, so this fires once per show.
        if (Showed == true && (SystemManager.Instance.GameTime < BeginTime ||
                        SystemManager.Instance.GameTime > EndTime))
        {
            CharacterHide();
        }
    }

    public IEnumerator CharacterShow()
    {
        // Leaves before Showed is set, so the next CharacterBeginCheck tries again.
        if (SystemManager.Instance.CharacterEnemy.activeSelf == false)
        {
            yield break;
        }


        Showed = true;

        Vector3 Cposition = new Vector3();

        Quaternion q = Quaternion.identity;

        // Hides the first barrier and makes the bronze door solid; CharacterHide reverses both.
        DoorSyodouFuusa.SetActive(false);

        BronzeDoor.GetComponent<Collider>().enabled = true;

        WaitForSeconds wait = new WaitForSeconds(0.1f);

        if (HoneoObj != null)
        {
            HoneoFreezeObj.SetActive(false);

            // Deactivating and then reactivating makes Unity run the skeleton's OnDisable and
            // OnEnable again.
            HoneoObj.SetActive(false);

            HoneoObj.SetActive(true);

            CharacterAI hAI = HoneoObj.GetComponent<CharacterAI>();

            HoneoObj.GetComponent<ChatEvent>().enabled = true;

            HoneoObj.GetComponent<CapsuleCollider>().enabled = true;

            // When the lists start empty, as after CharacterHide, this puts the skeleton at index
            // 0 of m_EnemyHealth and the two statues at indexes 0 and 1 of m_ZouHealth, the layout
            // that CharacterHide's respawn loop reads.
            m_EnemyHealth.Add(HoneoObj.GetComponent<Health>());//ホネオHPリスト追加


            TyoukokuObj.GetComponent<CharacterAI>().enabled = true;

            TyoukokuObj.GetComponent<ChatEvent>().enabled = true;

            TyoukokuObj.GetComponent<CapsuleCollider>().enabled = true;

            TyoukokuObj.GetComponent<CharacterStatus>().m_IsRendered.enabled = true;

            m_ZouHealth.Add(TyoukokuObj.GetComponent<Health>());//ホネオの像HPリスト追加


            BronzeObj.GetComponent<CharacterAI>().enabled = true;

            BronzeObj.GetComponent<ChatEvent>().enabled = true;

            BronzeObj.GetComponent<CapsuleCollider>().enabled = true;

            BronzeObj.GetComponent<CharacterStatus>().m_IsRendered.enabled = true;

            BronzeObj.GetComponent<CharacterStatus>().m_IsRendered.AnimatorStop = true;

            m_ZouHealth.Add(BronzeObj.GetComponent<Health>());//銅像HPリスト追加


            HoneoObj.SetActive(true);

            hAI.Root.SetActive(true);

            // Each pass prepares the template, copies it and waits 0.1 s, so 5 points take about
            // 0.5 s; a CharacterHide during a wait stops the loop, and copies already in HoneoS
            // are still returned.
            for (int i = 0; i < ObjPoint.GetLength(0); i++)
            {
                Debug.Log("Honeo A" + i);

                // The template is made active and visible on each pass, before it is handed to
                // ObjectPool.Instantiate.
                HoneoObj.SetActive(true);
                hAI.Root.SetActive(true);
                HoneoObj.GetComponent<CharacterAI>().CharaView(true);
                HoneoObj.GetComponent<Animator>().enabled = true;

                //複製
                GameObject mob = ObjectPool.Instantiate(HoneoObj,
                                ObjPoint[i].position, q);
                Debug.Log("Honeo B" + i);
                mob.transform.SetParent(ParentTrm);

                CharacterAI mAI = mob.GetComponent<CharacterAI>();//AI取得

                mAI.Root.SetActive(true);//EquipNPCを見えるように

                mob.GetComponent<CharacterStatus>().m_IsRendered.enabled = true;

                mAI.ResetAI();//AIリセット
                mAI.enabled = true;

                Cposition.z += 0.3f;//z座標を0.3ずらす
                // Every copy's health joins the skeleton list, so the skeleton trophy needs the
                // original and all copies dead: with 4 points the list holds 5 healths.
                m_EnemyHealth.Add(mob.GetComponent<Health>());//HPリスト追加
                HoneoS.Add(mob);//複製Objリスト追加
                Debug.Log("Honeo C" + i);
                mAI.StopMove(true);

                Sit s = mob.GetComponent<Sit>();
                s.SetSitObject(ObjPoint[i].GetComponent<SitObject>());
                s.StartAbility();

                yield return wait;//待て
            }

            HoneoObj.GetComponent<CharacterStatus>().m_IsRendered.enabled = true;

            hAI.enabled = true;

            // The real skeleton and statue are switched off below, while HoneoFreezeObj stays
            // active and both EnemyReplaceTrigger components are armed; CharacterHide resets the
            // triggers.
            HoneoFreezeObj.SetActive(true);

            HoneoFreezeObj.GetComponent<EnemyReplaceTrigger>().ON = true;


            TyoukokuFreezeObj.GetComponent<EnemyReplaceTrigger>().ON = true;

            HoneoObj.SetActive(false);
            TyoukokuObj.SetActive(false);

            // Turns Update back on, since it may have switched itself off, so the new health lists
            // get checked.
            this.enabled = true;//毎フレーム
        }
    }

    /// <summary>
    /// Returns the event to idle: a spawn still running stopped, doors, AI off, positions, poses,
    /// frozen bodies, copies returned and lists emptied. Showed becomes false so the event can run
    /// again.
    /// </summary>
    public void CharacterHide()
    {
        // Stops a CharacterShow that is still spawning, so no copy or health is added after the
        // lists are cleared below.
        StopAllCoroutines();

        BronzeDoor.GetComponent<Collider>().enabled = false;

        DoorSyodouFuusa.SetActive(true);

        HoneoObj.GetComponent<CharacterAI>().enabled = false;

        TyoukokuObj.GetComponent<CharacterAI>().enabled = false;

        BronzeObj.GetComponent<CharacterAI>().enabled = false;


        //戦闘中カウンタ更新
        SystemManager.Instance.BattleCntAdd(HoneoObj, false);//消滅でfalse
        SystemManager.Instance.BattleCntAdd(TyoukokuObj, false);//消滅でfalse
        SystemManager.Instance.BattleCntAdd(BronzeObj, false);//消滅でfalse


        //HPReturn
        for (int a = 0; a < m_EnemyHealth.Count; a++)
        {
            // Index 0 is the skeleton, sent to HoneoPoint; the statues' healths, in m_ZouHealth,
            // go to TyoukokuPoint and BronzePoint. Later entries are not respawned here.
            if (a == 0)
            {
                m_EnemyHealth[a].GetComponent<CharacterRespawner>().SpawnLocal(
                    HoneoPoint.position, HoneoPoint.rotation);//ホネオ座標移動
            }
            if (a == 1)
            {
                m_ZouHealth[a - 1].GetComponent<CharacterRespawner>().SpawnLocal(
                    TyoukokuPoint.position, TyoukokuPoint.rotation);//ホネオの像座標移動
            }
            if (a == 2)
            {
                m_ZouHealth[a - 1].GetComponent<CharacterRespawner>().SpawnLocal(
                    BronzePoint.position, BronzePoint.rotation);//銅像座標移動
            }
        }


        // Warp moves the NavMeshAgent without pathing; the transform is then set as well so the
        // rotation also matches the point.
        HoneoObj.GetComponent<NavMeshAgent>().Warp(HoneoPoint.position);
        HoneoObj.transform.SetPositionAndRotation(HoneoPoint.position,
                            HoneoPoint.rotation);//ホネオ座標移動

        TyoukokuObj.GetComponent<NavMeshAgent>().Warp(TyoukokuPoint.position);
        TyoukokuObj.transform.SetPositionAndRotation(TyoukokuPoint.position,
                            TyoukokuPoint.rotation);//ホネオの像座標移動

        BronzeObj.GetComponent<NavMeshAgent>().Warp(BronzePoint.position);
        BronzeObj.transform.SetPositionAndRotation(BronzePoint.position,
                            BronzePoint.rotation);//銅像座標移動


        HoneoObj.GetComponent<RigidbodyCharacterController>().
            TryStartGenericAnime("HoneoIdle1","HoneoIdle1",false,false,false);

        TyoukokuObj.GetComponent<RigidbodyCharacterController>().
            TryStartGenericAnime("sekkouzo", "sekkouzo", false, false, false);

        BronzeObj.GetComponent<RigidbodyCharacterController>().
            TryStartGenericAnime("bronz_pose_01", "bronz_pose_01", false, false, false);


        // All six axes are frozen so the three figures cannot move or turn under physics.
        HoneoObj.GetComponent<Rigidbody>().constraints =
                    RigidbodyConstraints.FreezeRotationX |
                    RigidbodyConstraints.FreezeRotationY |
                    RigidbodyConstraints.FreezeRotationZ |
                    RigidbodyConstraints.FreezePositionX |
                    RigidbodyConstraints.FreezePositionY |
                    RigidbodyConstraints.FreezePositionZ;

        TyoukokuObj.GetComponent<Rigidbody>().constraints =
                RigidbodyConstraints.FreezeRotationX |
                RigidbodyConstraints.FreezeRotationY |
                RigidbodyConstraints.FreezeRotationZ |
                RigidbodyConstraints.FreezePositionX |
                RigidbodyConstraints.FreezePositionY |
                RigidbodyConstraints.FreezePositionZ;

        BronzeObj.GetComponent<Rigidbody>().constraints =
                RigidbodyConstraints.FreezeRotationX |
                RigidbodyConstraints.FreezeRotationY |
                RigidbodyConstraints.FreezeRotationZ |
                RigidbodyConstraints.FreezePositionX |
                RigidbodyConstraints.FreezePositionY |
                RigidbodyConstraints.FreezePositionZ;

        BronzeObj.transform.SetPositionAndRotation(BronzePoint.position,
                            BronzePoint.rotation);//銅像座標移動

        CharacterAI bAI = BronzeObj.GetComponent<CharacterAI>();

        // The bronze statue's AI is reset, taken off the NavMesh and put into its first pose
        // action, and its collider and render check are switched off, reversing what CharacterShow
        // enabled.
        bAI.ResetAI();

        bAI.NavMeshOFF();

        bAI.isActionMode = CharacterAI.ActionMode.BronzePose1;
        bAI.ChangeMoveMode(CharacterAI.MoveMode.Action);

        BronzeObj.GetComponent<CapsuleCollider>().enabled = false;

        BronzeObj.GetComponent<CharacterStatus>().m_IsRendered.enabled = false;

        BronzeObj.GetComponent<CharacterStatus>().m_IsRendered.AnimatorStop = false;


        //複製ホネオ削除
        for (var i = 0; i < HoneoS.Count; i++)
        {
            // Each copy is counted out of battle, deactivated and handed back to ObjectPool; the
            // list itself is cleared further down.
            SystemManager.Instance.BattleCntAdd(HoneoS[i], false);//消滅でfalse

            HoneoS[i].SetActive(false);

            ObjectPool.Destroy(HoneoS[i]);
        }

        HoneoObj.SetActive(false);

        TyoukokuObj.SetActive(false);

        HoneoFreezeObj.GetComponent<EnemyReplaceTrigger>().Reset();

        TyoukokuFreezeObj.GetComponent<EnemyReplaceTrigger>().Reset();


        // The lists are emptied only after both loops above have read them; the next CharacterShow
        // refills them from empty.
        HoneoS.Clear();//ホネオ複製リストクリア


        //HPリストクリア
        m_EnemyHealth.Clear();


        //ZouHPリストクリア
        m_ZouHealth.Clear();

        //ドア初期化
        BronzeDoor.GetComponent<DoorOpen>().DoorCloseInstant();


        // Cleared last, so CharacterBeginCheck can start the event again on its next call inside
        // the window.
        Showed = false;
    }

    /// <summary>
    /// Returns the original skeleton, never one of its copies.
    /// </summary>
    public GameObject GetHoneoObj() { return HoneoObj; }
}
