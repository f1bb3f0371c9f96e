/*
 * Replaces a placeholder character with a newly built third-person character and then removes the
 * placeholder. On its first Update the component asks CharaMakeManager to build the character for
 * slot CharaNum. ChangeStart then moves the placeholder's jet pack onto the new rig and copies
 * ability, health, IK, chat and ragdoll settings from the placeholder's components to the new
 * character's, recording it in SystemManager.Instance.ChangeCharacter. If the placeholder is
 * tagged "Player", ChangeChara hands the player role, camera, health monitor and blob shadow to
 * the new character; otherwise the new character is set up as an AI-controlled non-player.
 * ChangeStart ends by scheduling the placeholder's destruction, after a one-second Invoke when
 * CharaMakeManager exists and through WeaponLoadAndDestroy when it does not.
 */
using UnityEngine;
using UnityEngine.UI;
using Opsive.ThirdPersonController.Abilities;


using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.Integrations.EVP;
using Opsive.ThirdPersonController.Input;

//ダミーの設定->新キャラの設定

[DisallowMultipleComponent]
public class CharaMakeDummy : MonoBehaviour
{
    /// <summary>
    /// Slot index used for every per-slot array read here: Characters, Cname, CnameChange,
    /// ChangeCharacter, m_CharacterFileName and m_CharacterFacePos. ChangeStart overwrites it from
    /// SystemManager.Instance.m_CharaNum when CharaMakeManager.Instance is null.
    /// </summary>
    [SerializeField]
    int CharaNum;
    /// <summary>
    /// One-shot guard that makes the body of Update run on the first frame only.
    /// </summary>
    bool Initialize = false;
    HumanBodyBones HeadBone = HumanBodyBones.Head;
    /// <summary>
    /// Does its work once, on the first frame after the component starts updating, and never again.
    /// </summary>
    void Update()
    {
        if (Initialize == true)
        {
            return;
        }
        // The guard is set before the null checks below, so if CharaMakeManager.Instance or
        // Characters is null on that first frame the swap is not retried later.
        Initialize = true;

        Debug.Log("CharaMake ChangeChara() 1" + name);

        if (CharaMakeManager.Instance == null)
        {
            return;
        }
        // Builds the character for this slot before Characters is read below.
        CharaMakeManager.Instance.MakeTPC(CharaNum);

        if (CharaMakeTPCManager.Instance.Characters == null)
        {
            return;
        }

        ChangeStart(CharaMakeTPCManager.Instance.Characters[CharaNum]);
        // This reads the ChangeCharacter entry that ChangeStart just stored, so it must stay after
        // that call. Instances get "(Clone)" appended to their name, so "Boku(Clone)" is stored as
        // "Boku".
        SystemManager.Instance.m_CharacterFileName[CharaNum] = SystemManager.Instance.ChangeCharacter[CharaNum].name.Replace("(Clone)", string.Empty);
        // This path has a non-null CharaMakeManager, so ChangeStart skipped moving the
        // placeholder's face. The "face" found here is therefore the new character's own child
        // under its CharacterStatus.Headtrm, and its local position is stored per slot.
        SystemManager.Instance.m_CharacterFacePos[CharaNum] = SystemManager.Instance.ChangeCharacter[CharaNum].GetComponent<CharacterStatus>().Headtrm.Find("face").transform.localPosition;
        // Hides the placeholder. Its destruction was already scheduled by the Invoke at the end of
        // ChangeStart, because CharaMakeManager is non-null on this path.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves shared parts from this placeholder onto new_Character and copies settings from the
    /// placeholder's components, which are read as the source throughout. It records new_Character
    /// in ChangeCharacter[CharaNum] and then branches on whether the placeholder is the player.
    /// Several early returns inside the face-transfer block skip everything after it, including the
    /// call that destroys the placeholder.
    /// </summary>
    public void ChangeStart(GameObject new_Character)
    {
        if (CharaMakeManager.Instance == null)
        {
            // Without CharaMakeManager the slot comes from SystemManager, and later branches also
            // use SystemManager.Instance.m_CharacterStatus instead of the manager's name arrays.
            CharaNum = SystemManager.Instance.m_CharaNum;
        }

        bool isMixamo;

        // This flag later picks a fixed sit height and the Mixamo ragdoll assets instead of
        // copying them from the placeholder.
        isMixamo = SystemManager.Instance.isMixamoModel(new_Character);

        HumanBodyBones spineBone = HumanBodyBones.Spine;

        HumanBodyBones chestBone = HumanBodyBones.Chest;
        HumanBodyBones upperChestBone = HumanBodyBones.UpperChest;

        // Searches the placeholder's own rig for a "JetPack" child under Spine first, then Chest,
        // then UpperChest. Unity returns null from GetBoneTransform for optional humanoid bones
        // that are not mapped.
        Animator oAnimator = GetComponent<Animator>();

        Transform oTransform = oAnimator.GetBoneTransform(spineBone);
        Transform child = oTransform.Find("JetPack");

        if (child == null)
        {
             oTransform=oAnimator.GetBoneTransform(chestBone);
             child = oTransform.Find("JetPack");
        }
        if (child == null)
        {
            oTransform = oAnimator.GetBoneTransform(upperChestBone);
            child = oTransform.Find("JetPack");
        }
        
        if (child == null)
        {
            Debug.LogError("JetPackが見つからない！");
        }
        // The placeholder's local pose is saved before reparenting. Only scale is restored, and
        // Lpos is used only in the IsDog branch.
        Vector3 Lpos = child.transform.localPosition;
        Quaternion Lrot = child.transform.localRotation;
        Vector3 scale = child.transform.localScale;

        Animator nAnimator = new_Character.GetComponent<Animator>();
        
        // Picks the attach bone on the new rig: Chest, else UpperChest, else Spine. Falling back
        // to Spine marks the rig as IsDog; for example, a rig with neither chest bone mapped ends
        // on Spine with IsDog true.
        Transform nnTransform = nAnimator.GetBoneTransform(chestBone);
        if (nnTransform == null)
        {
            nnTransform = nAnimator.GetBoneTransform(upperChestBone);
        }

        bool IsDog = false;
        if (nnTransform == null)
        {
            nnTransform = nAnimator.GetBoneTransform(spineBone);
            IsDog = true;
        }
        
        if (nnTransform == null)
        {
            Debug.LogError("JetPackのSetParent先Trmが見つからない！");

        }
        // SetParent keeps the world transform by default, which changes localScale under a
        // differently scaled bone, so the saved scale is written back next.
        child.SetParent(nnTransform);
        child.localScale = scale;
        
        // Default offset from the attach bone. The IsDog and name checks below run afterward and
        // override it, so a name match wins over the IsDog offset.
        child.localPosition = new Vector3(0, -1.24f, -0.04f);
        child.localRotation=Quaternion.identity;

        if (IsDog == true)
        {
            // Keeps the placeholder's old local x and raises its old local y by 0.1, with a fixed
            // z.
            child.localPosition = new Vector3(Lpos.x, Lpos.y + 0.1f, -0.02f);
            child.localRotation = Quaternion.identity;
        }

        //高さの違うキャラは別途調整
        if (new_Character.name.IndexOf("2_") >= 0)
        {
            // Matches "2_" anywhere in the name, because IndexOf returns 0 or more for any
            // occurrence. Rotation stays identity from above.
            child.localPosition = new Vector3(0, -1.12f, 0.1f);
        }
        else if(new_Character.name.IndexOf("enji_otoko")>=0
        || new_Character.name.IndexOf("kickbox (")>=0
        || new_Character.name.IndexOf("kyudo_otoko") >= 0
        || new_Character.name.IndexOf("ninja_otoko") >= 0
        || new_Character.name.IndexOf("sentai_otoko") >= 0
        || new_Character.name.IndexOf("swim_otoko") >= 0
        || new_Character.name.IndexOf("taxid") >= 0
        || new_Character.name.IndexOf("yoroi") >= 0
        || new_Character.name.IndexOf("otoko_shifuku__jaket") >= 0
        || new_Character.name.IndexOf("otoko_shifuku__tanpan") >= 0
        || new_Character.name.IndexOf("otoko_shifuku__tshirts") >= 0
        )
        {
            // Any one substring match in this list selects this offset. The list is checked only
            // when the "2_" test fails.
            child.localPosition = new Vector3(0, -1.14f, 0.0f);
            child.localRotation = Quaternion.identity;
        }

        // The moved object is itself named "JetPack"; these lookups find its children
        // "JetPackFire" and a nested "JetPack". Both are handed to the new character's Fly
        // ability.
        JetPackFireN.JetPackFire jetPackFire = child.transform.Find("JetPackFire").GetComponent<JetPackFireN.JetPackFire>();
        JetPackOpenClose JetPackOpenClose = child.transform.Find("JetPack").GetComponent<JetPackOpenClose>();
    
        new_Character.GetComponent<Fly>().SetJetPack(jetPackFire, JetPackOpenClose);

        CharacterFootsteps CF = this.GetComponent<CharacterFootsteps>();
        CharacterFootsteps NCF = new_Character.GetComponent<CharacterFootsteps>();
        Sit sit = this.GetComponent<Sit>();
        Sit newSit = new_Character.GetComponent<Sit>();

        // These tests need an index above zero, so "_dog" or "_cat" must appear after the first
        // character. Matching names and Mixamo rigs get Middle1, and every other character takes
        // the placeholder's sit height.
        if (new_Character.name.IndexOf("_dog") > 0 || new_Character.name.IndexOf("_cat") > 0 || isMixamo)
        {
            newSit.SetHeight(Sit.CharacterHeightTypeID.Middle1);
        }
        else
        {
            newSit.SetHeight(sit.GetHeight());
        }

        newSit.m_TextIndicator = sit.m_TextIndicator;
        newSit.SetIndicator(sit.GetIndicator());

        newSit.StartType = sit.StartType;
        newSit.StopType = sit.StopType;

        // From here on, each ability is read from the placeholder and copied to the same component
        // on the new character. Ride, SegwayRide, Sleep and Carry are added to the new character
        // when missing and have InputName forced to "Action".
        Ride Ride = this.GetComponent<Ride>();
        Ride NRide = new_Character.GetComponent<Ride>();
        if (NRide == null)
        {
            NRide = new_Character.AddComponent<Ride>();
        }
        NRide.InputName = "Action";
        NRide.m_TextIndicator = Ride.m_TextIndicator;
        NRide.SetIndicator(Ride.GetIndicator());

        DriveEdyVehicle DE = this.GetComponent<DriveEdyVehicle>();
        DriveEdyVehicle NDE = new_Character.GetComponent<DriveEdyVehicle>();
        NDE.m_TextIndicator = DE.m_TextIndicator;
        NDE.m_VehicleLayer = DE.m_VehicleLayer;

        NDE.SetIndicator(DE.GetIndicator());

        GenericAction GA = this.GetComponent<GenericAction>();
        GenericAction NGA = new_Character.GetComponent<GenericAction>();
        // The text indicator, m_text and indicator are copied only when the placeholder has a
        // GenericAction; StartType, StopType and StopOnSitEnd are copied after these guards.
        if (GA != null)
        {
            NGA.m_TextIndicator = GA.m_TextIndicator;
            NGA.m_text = GA.m_text;
        }
             if (GA != null)
            {
                NGA.SetIndicator(GA.GetIndicator());
            }
            NGA.StartType = GA.StartType;
            NGA.StopType = GA.StopType;
            NGA.StopOnSitEnd = GA.StopOnSitEnd;
            NGA.InputName = "Action";

        PickupItem pickupItem = this.GetComponent<PickupItem>();
        PickupItem NPI = new_Character.GetComponent<PickupItem>();

        NPI.m_TextIndicator = pickupItem.m_TextIndicator;
        NPI.SetIndicator(pickupItem.GetIndicator());

        Fly fly = this.GetComponent<Fly>();
        Fly NF = new_Character.GetComponent<Fly>();

        NF.m_FlySpeed = fly.m_FlySpeed;

        Dive D = this.GetComponent<Dive>();
        Dive ND = new_Character.GetComponent<Dive>();

        // Dive copies its minimum depth and collider height adjustment, and Swim copies its depth,
        // through their getters and setters.
        ND.SetMinDiveDepth(D.GetMinDiveDepth());
        ND.SetColliderHeight(D.GetColliderHeightAdjustment());

        Swim S = this.GetComponent<Swim>();
        Swim NS = new_Character.GetComponent<Swim>();

        NS.SetSwimDepth(S.GetSwimDepth());

        SegwayRide SR = this.GetComponent<SegwayRide>();
        SegwayRide NSR = new_Character.GetComponent<SegwayRide>();

        if (NSR == null)
        {
            NSR = new_Character.AddComponent<SegwayRide>();
        }
        NSR.m_TextIndicator = SR.m_TextIndicator;
        NSR.SetIndicator(SR.GetIndicator());

        NSR.StartType = SR.StartType;
        NSR.StopType = SR.StopType;

        NSR.InputName = "Action";

        Sleep SP = this.GetComponent<Sleep>();
        Sleep NSP = new_Character.GetComponent<Sleep>();

        if (NSP == null)
        {
            NSP = new_Character.AddComponent<Sleep>();
        }
        NSP.m_TextIndicator = SP.m_TextIndicator;
        NSP.SetIndicator(SP.GetIndicator());

        NSP.StartType = SP.StartType;
        NSP.StopType = SP.StopType;

        NSP.InputName = "Action";

        Carry C = this.GetComponent<Carry>();
        Carry NC = new_Character.GetComponent<Carry>();

        if (NC == null)
        {
            NC = new_Character.AddComponent<Carry>();
        }
        NC.m_TextIndicator = C.m_TextIndicator;
        NC.SetIndicator(C.GetIndicator());

        NC.StartType = C.StartType;
        NC.StopType = C.StopType;

        NC.InputName = "Action";

        CharacterIK CIKS = this.GetComponent<CharacterIK>();
        CharacterIK CIKF = new_Character.GetComponent<CharacterIK>();

        // Hand IK weight carries over, while head and eye IK weights on the new character are
        // zeroed.
        CIKF.SetHandWeight(CIKS.GetHandWeight());
        CIKF.SetHeadWeight(0);
        CIKF.SetEyesWeight(0);

        ChatEvent ChatS = this.GetComponent<ChatEvent>();
        ChatEvent ChatF = new_Character.GetComponent<ChatEvent>();

        // Chat state is copied through ChatEvent.DeepCopy rather than field by field.
        ChatF.DeepCopy(ChatS);

        Die DieS = this.GetComponent<Die>();
        Die DieF = new_Character.GetComponent<Die>();
        DieF.m_DieSound = DieS.m_DieSound;

        CharacterRespawner RespawnS = this.GetComponent<CharacterRespawner>();
        // The respawner is disabled on the placeholder here and on the new character below, so
        // neither respawns.
        RespawnS.enabled = false;
        EnemyHitTrigger ETrigS = this.GetComponent<EnemyHitTrigger>();
        EnemyHitTrigger ETrigF = new_Character.GetComponent<EnemyHitTrigger>();
        if (ETrigF == null)
        {
            ETrigF = new_Character.AddComponent<EnemyHitTrigger>();
        }

        CharacterRespawner Res = new_Character.GetComponent<CharacterRespawner>();
        Res.enabled = false;

        CharacterHealth HelS = this.GetComponent<CharacterHealth>();
        CharacterHealth HelF = new_Character.GetComponent<CharacterHealth>();
        // Health is refilled to the maximum instead of copying current health. For example, a
        // placeholder at 30 of 100 gives the new character 100 of 100.
        HelF.MaxHealth = HelS.MaxHealth;
        HelF.SetCurrentHealth(HelS.MaxHealth);
        HelF.SetDamageSound(HelS.GetDamageSound());

        // A second pass over the same components also copies MaxShield and fills the shield to
        // that maximum.
        CharacterHealth HelS_ = this.GetComponent<CharacterHealth>();
        CharacterHealth HelF_ = new_Character.GetComponent<CharacterHealth>();
        HelF_.MaxHealth = HelS_.MaxHealth;
        HelF_.MaxShield = HelS_.MaxShield;
        HelF_.SetShieldAmount(HelF_.MaxShield);

        CharacterStatus CS = new_Character.GetComponent<CharacterStatus>();
        // With CharaMakeManager the display name comes from the per-slot arrays. Otherwise the
        // whole status is copied from SystemManager's current character status through DeepCopy.
        if (CharaMakeManager.Instance != null)
        {
            CS.Name = CharaMakeManager.Instance.Cname[CharaNum];
            CS.NameChange = CharaMakeManager.Instance.CnameChange[CharaNum];
        }
        else
        {
            CS.DeepCopy(SystemManager.Instance.m_CharacterStatus, true, false);
        }
        Debug.Log("CharaName=" + CS.Name);

        // Mixamo rigs take a fixed ragdoll for slots 0 and 1 only, and other slots get no
        // RagdollSet call here. Non-Mixamo rigs copy the placeholder's RagdollCopy.
        if (isMixamo)
        {
            if (CharaNum == 0)
            {
                new_Character.GetComponent<RagdollGenerater>().RagdollSet(SystemManager.Instance.MixamoRagdollBoy);
            }
            if (CharaNum == 1)
            {
                new_Character.GetComponent<RagdollGenerater>().RagdollSet(SystemManager.Instance.MixamoRagdollGirl);
            }
        }
        else
        {
            new_Character.GetComponent<RagdollGenerater>().RagdollSet(GetComponent<RagdollGenerater>().RagdollCopy);
        }

        // Stored before the player branch; ChangeChara writes the same entry again.
        SystemManager.Instance.ChangeCharacter[CharaNum] = new_Character;

        // The placeholder's tag decides whether the new character becomes the controlled player or
        // an AI character.
        if (CompareTag("Player"))
        {
            Debug.Log("CharaMake ChangeChara() 2" + name);
            ChangeChara(new_Character, CharaNum);
            new_Character.tag = "Player";
            SystemManager.Instance.ChangeSelectCharacter(CharaNum);

            new_Character.GetComponent<CharacterAI>().enabled = false;
            // These two lines disable the NavMeshAgent and bridge on the placeholder, not on
            // new_Character.
            GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
            GetComponent<NavMeshAgentBridge>().enabled = false;
        }
        else
        {
            // Non-player branch: the placeholder's Rigidbody is frozen, and the new character is
            // tagged "Character 1" with its AI on and its IK, input handlers and inventory handler
            // off.
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            new_Character.tag = "Character 1";
            new_Character.GetComponent<CharacterAI>().enabled = true;
            new_Character.GetComponent<CharacterIK>().enabled = false;

            new_Character.GetComponent<ControlFreak2Input>().enabled = false;
            new_Character.GetComponent<ControllerHandler>().enabled = false;
            // The gameplay-input event is sent to the placeholder object, not to the new
            // character.
            EventHandler.ExecuteEvent<bool>(this.gameObject, "OnAllowGameplayInput", false);

            new_Character.GetComponent<UnityEngine.AI.NavMeshAgent>().updatePosition = false;
            new_Character.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
            // The new character is placed at the placeholder's world position and rotation after
            // its NavMeshAgent is disabled.
            new_Character.transform.SetPositionAndRotation(transform.position,transform.rotation);
            new_Character.GetComponent<CharacterIK>().enabled = false;
            new_Character.GetComponent<InventoryHandler>().enabled = false;
            
            Debug.Log("CharaMake ChangeChara() 2_2" + name +" Tpos="+ transform.position +" "+new_Character.name + " new_Character.transform="+ new_Character.transform.position + " new_Character.transformLpos=" + new_Character.transform.localPosition) ;
        }

        Debug.Log("CharaMake ChangeChara() 3" + name);
        // The face object is transferred only without CharaMakeManager; the CharaMakeManager path
        // leaves each character its own face, which Update then reads.
        if (CharaMakeManager.Instance == null)
        {
            Animator Syanim = this.GetComponent<Animator>();
            Syanim.enabled = true;
            
            // Each return below skips the AIAgent setup, GetShape, the scheduled destruction and
            // the rotation speed.
            Transform Headtrm = Syanim.GetBoneTransform(HeadBone);
            if (Headtrm == null)
            {
                Debug.LogError("Headtrm==null gobj.name=" + this.name);
                return;
            }

            Transform faceTrm = Headtrm.Find("face");
            if (faceTrm == null)
            {
                Debug.LogError("HeadObj==null  NotFound \"face\" Headボーンにfaceオブジェクトがない1");
                return;
            }

            var HeadObj = faceTrm.gameObject;
            if (HeadObj == null)
            {
                Debug.LogError("HeadObj==null  NotFound \"face\" Headボーンにfaceオブジェクトがない2");
                return;
            }
            
            Transform newHeadtrm = new_Character.GetComponent<Animator>().GetBoneTransform(HeadBone);
            
            // The placeholder's "face" object moves to the new head bone, keeping its world
            // position until a branch below sets localPosition.
            HeadObj.transform.SetParent(newHeadtrm);

            Vector3 FacePos_ = HeadObj.transform.localPosition;

            // A placeholder whose name contains "sentai" resets the face scale to 1. If the new
            // character's name also contains "sentai", the next check halves it, giving 0.5 on
            // each axis.
            if (Syanim.name.IndexOf("sentai") >= 0)
            {
                HeadObj.transform.localScale = new Vector3(1f, 1f, 1f);
            }

            // First match wins, and the tests are case-sensitive except the explicit "Swim" and
            // "swim" pair. In each named branch, Sex values other than 0 or 1 leave the face where
            // SetParent placed it.
            if (new_Character.name.IndexOf("sentai") >= 0)
            {
                HeadObj.transform.localScale = new Vector3(1f, 1f, 1f)/2;
            }
            else if (new_Character.name.IndexOf("Boku") >= 0 || new_Character.name.IndexOf("tamakiItokoBody") >= 0)
            {
                if (SystemManager.Instance.m_CharacterStatus.Sex == 0)
                    HeadObj.transform.localPosition = new Vector3(0.0f, -0.022f, -0.016f);
                else if (SystemManager.Instance.m_CharacterStatus.Sex == 1)
                    HeadObj.transform.localPosition = new Vector3(0.0f, 0.0333f, 0.026f);
            }
            else if (new_Character.name.IndexOf("Jaji") >= 0 || new_Character.name.IndexOf("Gym") >= 0)
            {
                if (SystemManager.Instance.m_CharacterStatus.Sex == 0)
                    HeadObj.transform.localPosition = new Vector3(0.0f, -0.018f, -0.0206f);
                else if (SystemManager.Instance.m_CharacterStatus.Sex == 1)
                    HeadObj.transform.localPosition = new Vector3(0.0f, 0.045f, -0.0062f);
            }
            else if (new_Character.name.IndexOf("Rikujo") >= 0)
            {
                if (SystemManager.Instance.m_CharacterStatus.Sex == 0)
                    HeadObj.transform.localPosition = new Vector3(0.0f, -0.016f, 0.0f);
                else if (SystemManager.Instance.m_CharacterStatus.Sex == 1)
                    HeadObj.transform.localPosition = new Vector3(0.0f, -0.0192f, 0.0155f);
            }
            else if (new_Character.name.IndexOf("Hakutyo") >= 0)
            {
                if (SystemManager.Instance.m_CharacterStatus.Sex == 0)
                    HeadObj.transform.localPosition = new Vector3(0.0f, -0.016f, 0.0f);
                else if (SystemManager.Instance.m_CharacterStatus.Sex == 1)
                    HeadObj.transform.localPosition = new Vector3(0.0f, 0.0336f, -0.0062f);
            }
            else if (new_Character.name.IndexOf("Swim") >= 0 || new_Character.name.IndexOf("swim") >= 0)
            {
                if (SystemManager.Instance.m_CharacterStatus.Sex == 0)
                    HeadObj.transform.localPosition = new Vector3(0.0f, -0.003f, 0.0f);
                else if (SystemManager.Instance.m_CharacterStatus.Sex == 1)
                    HeadObj.transform.localPosition = new Vector3(0.0f, 0.0336f, -0.0062f);
            }
            else
            {
                // Names that match no branch use the head offset stored in the current
                // CharacterStatus.
                HeadObj.transform.localPosition = SystemManager.Instance.m_CharacterStatus.HeadPos;
            }

            HeadObj.transform.localRotation = Quaternion.Euler(0, 0, 0);

            // The AI settings are copied only on this path, and after the face transfer succeeds.
            new_Character.GetComponent<CharacterAI>().DeepCopy(GetComponent<CharacterAI>());
        }

        // AIAgent ends up present and disabled whether it already existed or was added.
        AIAgent AI = new_Character.GetComponent<AIAgent>();
        if (AI != null)
        {
            AI.enabled = false;
        }
        else
        {
            AI = new_Character.AddComponent<AIAgent>();
            AI.enabled = false;
        }

        CS.GetShape();

        if (CharaMakeManager.Instance != null)
        {   //遅延実行
            // With CharaMakeManager the destruction waits one second. Update has already
            // deactivated the placeholder by the time this delay runs out.
            Invoke(nameof(WeaponLoadAndDestroyInvoke), 1);
        }
        else
        {
            WeaponLoadAndDestroy();
        }

        new_Character.GetComponent<Opsive.ThirdPersonController.RigidbodyCharacterController>().RotationSpeed = 15.0f;
    }

    /// <summary>
    /// Loads the saved weapons for this slot only when the save manager's LoadFlag is set, runs the
    /// weapon shop check, and then destroys the placeholder.
    /// </summary>
    void WeaponLoadAndDestroyInvoke()
    {
        if (SaveGameManager.Instance.LoadFlag == true)
        {
            SaveGameManager.Instance.LoadHasWeapon(CharaNum);
        }

        StudentManager.Instance.WeaponShopCheck();
        Destroy(transform.gameObject);
    }

    void WeaponLoadAndDestroy()
    {
        // Asks the save manager to reapply weapons after one second and destroys the placeholder
        // in the same frame.
        SaveGameManager.Instance.WeaponReflectAfter(1f);
        Destroy(transform.gameObject);
    }
    /// <summary>
    /// This hands the player role from the dummy to new_Character. The old player's input and
    /// Rigidbody are stopped before SystemManager.Instance.m_Character is reassigned, because the
    /// lines before that still read the old player.
    /// </summary>
    void ChangeChara(GameObject new_Character, int CharaNum)
    {
        Animator Syanim = this.GetComponent<Animator>();

        if (this.GetComponent<ControlFreak2Input>())
        {
            this.GetComponent<ControlFreak2Input>().enabled = false;
        }

        EventHandler.ExecuteEvent<bool>(this.gameObject, "OnAllowGameplayInput", false);

        this.GetComponent<ControllerHandler>().enabled = false;
        this.GetComponent<InventoryHandler>().enabled = false;

        // The dummy keeps animating offscreen, while the new player is set to CullCompletely
        // further down.
        Syanim.cullingMode = AnimatorCullingMode.AlwaysAnimate;

        tag = "Character 1";
       
        // At this point m_Character is still whichever object SystemManager currently holds as the
        // player.
        SystemManager.Instance.m_Character.GetComponent<Rigidbody>().isKinematic = true;//操作準備キャラのRidgitbodyを止める
        
        // LookAtIK is re-enabled on the outgoing placeholder only when its CharacterStatus.LookAt
        // is true.
        if (GetComponent<CharacterStatus>().LookAt == true)
        {
            if (GameObjectExtensions.HasComponent<RootMotion.FinalIK.LookAtIK>(this.gameObject))
            {
                GetComponent<RootMotion.FinalIK.LookAtIK>().enabled = true;
            }
        }

        this.GetComponent<CharacterIK>().enabled = false;

        // The new player takes the previous player's local position and rotation.
        new_Character.transform.localPosition = SystemManager.Instance.m_Character.transform.localPosition;
        new_Character.transform.localRotation = SystemManager.Instance.m_Character.transform.localRotation;

        new_Character.SetActive(true);
        new_Character.tag = "Player";

        // Looked up now for the blob shadow at the end. Mixamo rigs fall back to "mixamorig:Hips"
        // when there is no "root" child.
        Transform rootTrm = new_Character.transform.Find("root");
        if (rootTrm == null)
        {
            rootTrm = new_Character.transform.Find("mixamorig:Hips");
        }

        //再起動
        Scheduler Sched = UnityEngine.Object.FindObjectOfType<Scheduler>();
        // Disabling and re-enabling the Scheduler runs its OnDisable and OnEnable handlers.
        Sched.enabled = false;
        Sched.enabled = true;

        // From here on, every SystemManager.Instance.m_Character reference means new_Character.
        SystemManager.Instance.m_Character = new_Character;
        SystemManager.Instance.m_CharacterController = new_Character.GetComponent<RigidbodyCharacterController>();
        SystemManager.Instance.m_CharacterInventory = new_Character.GetComponent<Inventory>();
        SystemManager.Instance.m_CharacterAnimatorMonitor = new_Character.GetComponent<AnimatorMonitor>();

        SystemManager.Instance.m_CameraController.Character = new_Character;

        SystemManager.Instance.m_CameraController.Anchor = new_Character.transform;
        SystemManager.Instance.m_CameraController.DeathAnchor = new_Character.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Head);
        SystemManager.Instance.m_CameraController.FadeTransform = new_Character.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Spine);

        SystemManager.Instance.ChangeCharacter[CharaNum] = new_Character;

        // LookAtIK is turned off on the new player, whatever the placeholder's LookAt setting.
        if (GameObjectExtensions.HasComponent<RootMotion.FinalIK.LookAtIK>(SystemManager.Instance.m_Character))
        {
            SystemManager.Instance.m_Character.GetComponent<RootMotion.FinalIK.LookAtIK>().enabled = false;
        }
       
        SystemManager.Instance.m_CharacterAnimatorMonitor.PlayDefaultStates();

        SystemManager.Instance.m_CameraController.ImmediatePosition();
        
        SystemManager.Instance.m_CharacterStatus = SystemManager.Instance.m_Character.GetComponent<CharacterStatus>();

        SystemManager.Instance.m_Character.GetComponent<Animator>().cullingMode=AnimatorCullingMode.CullCompletely;

        // The check reads m_Character and the body writes new_Character, which are the same object
        // after the reassignment above.
        if (GameObjectExtensions.HasComponent<NavMeshAgentBridge>(SystemManager.Instance.m_Character))
        {
            new_Character.GetComponent<NavMeshAgentBridge>().enabled = false;
            new_Character.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
        }
        if (GameObjectExtensions.HasComponent<CharacterAI>(SystemManager.Instance.m_Character))
        {
            SystemManager.Instance.m_Character.GetComponent<CharacterAI>().enabled = false;
        }

        if (SystemManager.Instance.m_Character.GetComponent<ControlFreak2Input>()!=null)
        {
            SystemManager.Instance.m_Character.GetComponent<ControlFreak2Input>().enabled = true;
        }
        SystemManager.Instance.m_Character.GetComponent<ControllerHandler>().enabled = true;

        SystemManager.Instance.m_CameraController.Deactivate();

        //ダメージ管理クラスHealthMonitor.csの初期化
        SystemManager.Instance.m_HealthMonitor.AttachCharacter(SystemManager.Instance.m_Character);

        SystemManager.Instance.CameraStateReset();

        SystemManager.Instance.GetSkinnedMeshRenderer();

        SystemManager.Instance.m_Fly = SystemManager.Instance.m_Character.GetComponent<Fly>();

        //非表示状態であれば表示する
        SystemManager.Instance.m_Character.SetActive(true);

        //ブロブシャドウを親から外す
        SystemManager.Instance.BlobShadow.transform.SetParent(SystemManager.Instance.UI_Canvas.transform);

        // rootTrm is the "root" child, or "mixamorig:Hips" as the fallback. The blob shadow is
        // parked on the UI canvas first, then any Projector under the root is destroyed, and then
        // the shadow is parented to the root.
        Transform RayPoint = rootTrm;
        Projector Proj = RayPoint.GetComponentInChildren<Projector>();
        if (Proj != null)
        {
            Destroy(Proj);
        }
        if (RayPoint == null)
        {
            Debug.LogError("見つからない");
        }
        // ブロブシャドウをルートの子にする
        SystemManager.Instance.BlobShadow.transform.SetParent(RayPoint.transform);
        // Puts the shadow above the root along its local y, by Stature divided by 100.
        SystemManager.Instance.BlobShadow.transform.localPosition = new Vector3(0f, SystemManager.Instance.m_CharacterStatus.Stature / 100 , 0f);

        SystemManager.Instance.BlobShadow.transform.localRotation = Quaternion.Euler(90f, 0, 0);
        SystemManager.Instance.BlobShadow.transform.localScale = new Vector3(0f, 0.0f,0.0f);

        // Re-enables gameplay input on the new player after it was disabled on the placeholder at
        // the start.
        EventHandler.ExecuteEvent<bool>(SystemManager.Instance.m_Character, "OnAllowGameplayInput", true);

        // Syanim is the placeholder's Animator, so the new player's Rigidbody is unfrozen only
        // when the placeholder's Animator is enabled.
        if (Syanim.enabled) 
        {
            SystemManager.Instance.m_Character.GetComponent<Rigidbody>().isKinematic = false;
        }

        SystemManager.Instance.m_Character.GetComponent<ControllerHandler>().enabled = true;

        if (SystemManager.Instance.m_AbilityIndicatorTexts != null)
        {
            //表示されていたら非表示にする
            Text[] texts = SystemManager.Instance.m_AbilityIndicatorTexts.GetComponentsInChildren<Text>();
            // Hides every ability indicator text that is active on its own, so no prompt from the
            // previous player stays visible.
            for (int i = 0; i < texts.GetLength(0); ++i)
            {
                if (texts[i].gameObject.activeSelf)//表示されているか？
                {
                    texts[i].gameObject.SetActive(false);
                }
            }
        }
    }
    
}
