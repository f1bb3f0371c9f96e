/*
 * Turns a humanoid character into a physics ragdoll and back. It copies collider, Rigidbody and
 * CharacterJoint settings bone by bone from a template object (RagdollCopy) onto the matching
 * bones of this character. RagdollSet must run first, as Awake does, to look up both sets of bone
 * Transforms through each object's Animator. RagdollON adds the physics parts, turns off the
 * Animator, IK, AI and root capsule, and can schedule RagdollOFF. RagdollOFF or RagdollFreeze
 * destroys the added parts through the lists RagdollON filled. Update hides or sleeps dead
 * ragdolls by their distance from a point held by SystemManager, and several helpers set fixed
 * bone poses.
 */
using UnityEngine;
using System.Collections.Generic;
using Opsive.ThirdPersonController;

/// <summary>
/// RagdollSet reads bone Transforms through this object's Animator, so an Animator must sit on the
/// same GameObject.
/// </summary>
[DisallowMultipleComponent]
[RequireComponent(typeof(Animator))]

public class RagdollGenerater : MonoBehaviour
{

	/// <summary>
	/// Template whose humanoid bones carry the colliders, Rigidbody masses and CharacterJoint
	/// limits copied in RagdollON; it needs its own Animator with the same humanoid bone slots.
	/// </summary>
	[SerializeField] public GameObject RagdollCopy;
	/// <summary>
	/// Each value is an index into the two Transform arrays built in RagdollON, so the enum order
	/// and the array order must stay the same.
	/// </summary>
	[System.Serializable]
	public enum TrmName
	{
		Head=0,UpperBody=1, Hip = 2, ArmL = 3, Arm2L = 4, ArmR = 5, Arm2R = 6, LegL = 7, KneeL = 8, LegR = 9, KneeR = 10
	};
	/// <summary>
	/// Humanoid slot used for the hip pair; the other slot fields below work the same way for their
	/// bones.
	/// </summary>
	[SerializeField] private HumanBodyBones Hip = HumanBodyBones.Hips;
	/// <summary>
	/// Fields ending in _T are bones of this character and fields ending in _TC are the same bones
	/// on RagdollCopy; any assigned in the inspector are kept by RagdollSet, which only fills null
	/// ones.
	/// </summary>
	[SerializeField] private Transform Head_T;
	[SerializeField] private Transform Head_TC;
	[SerializeField] private Transform Hip_T;
	[SerializeField] private Transform Hip_TC;
	[SerializeField] private Transform Chest_T;
	[SerializeField] private Transform Chest2_T;
	[SerializeField] private Transform UpperBody_T;
	[SerializeField] private Transform UpperBody_TC;
	/// <summary>
	/// Shoulders, chest, hands and feet have no template counterpart: they are only posed, never
	/// given physics parts.
	/// </summary>
	private Transform ShoulderL_T;
	public Transform ShoulderR_T;
	[SerializeField] private Transform ArmL_T;
	[SerializeField] private Transform ArmR_T;
	[SerializeField] private Transform Arm2L_T;
	[SerializeField] private Transform Arm2R_T;
	[SerializeField] private Transform ArmL_TC;
	[SerializeField] private Transform ArmR_TC;
	[SerializeField] private Transform Arm2L_TC;
	[SerializeField] private Transform Arm2R_TC;
	[SerializeField] private Transform HandL_T;
	[SerializeField] private Transform HandR_T;
	[SerializeField] private Transform LegL_T;
	[SerializeField] private Transform LegR_T;
	[SerializeField] private Transform KneeL_T;
	[SerializeField] private Transform KneeR_T;
	[SerializeField] private Transform LegL_TC;
	[SerializeField] private Transform LegR_TC;
	[SerializeField] private Transform KneeL_TC;
	[SerializeField] private Transform KneeR_TC;
	[SerializeField] private Transform FootL_T;
	[SerializeField] private Transform FootR_T;

	/// <summary>
	/// Humanoid slots handed to Animator.GetBoneTransform in RagdollSet; changing one points both
	/// the own bone and the template bone at another slot.
	/// </summary>
	[SerializeField] private HumanBodyBones HeadBone = HumanBodyBones.Head;
	[SerializeField] private HumanBodyBones NeckBone = HumanBodyBones.Neck;
	[SerializeField] private HumanBodyBones ShoulderL = HumanBodyBones.LeftShoulder;
	[SerializeField] private HumanBodyBones ShoulderR = HumanBodyBones.RightShoulder;
	[SerializeField] private HumanBodyBones ArmL = HumanBodyBones.LeftUpperArm;
	[SerializeField] private HumanBodyBones ArmR = HumanBodyBones.RightUpperArm;
	[SerializeField] private HumanBodyBones Arm2L = HumanBodyBones.LeftLowerArm;
	[SerializeField] private HumanBodyBones Arm2R = HumanBodyBones.RightLowerArm;
	[SerializeField] private HumanBodyBones LegL = HumanBodyBones.LeftUpperLeg;
	[SerializeField] private HumanBodyBones LegR = HumanBodyBones.RightUpperLeg;
	[SerializeField] private HumanBodyBones KneeL = HumanBodyBones.LeftLowerLeg;
	[SerializeField] private HumanBodyBones KneeR = HumanBodyBones.RightLowerLeg;
	[SerializeField] private HumanBodyBones FootL = HumanBodyBones.LeftFoot;
	[SerializeField] private HumanBodyBones FootR = HumanBodyBones.RightFoot;
	[SerializeField] private HumanBodyBones HandL = HumanBodyBones.LeftHand;
	[SerializeField] private HumanBodyBones HandR = HumanBodyBones.RightHand;
	[SerializeField] private HumanBodyBones UpperBody = HumanBodyBones.Spine;
	[SerializeField] private HumanBodyBones Chest = HumanBodyBones.Chest;
	[SerializeField] private HumanBodyBones Chest2 = HumanBodyBones.UpperChest;
	/// <summary>
	/// Rigidbody on the character root; it is frozen in position during a ragdoll and reset and
	/// unfrozen in RagdollOFF, apart from the limb bodies.
	/// </summary>
	private Rigidbody m_Rigidbody;
	/// <summary>
	/// Only Rigidbodies that RagdollON added to bones; leg bones that already had their own
	/// Rigidbody are left out of this list.
	/// </summary>
	public List<Rigidbody> m_Rigidbodies;
	/// <summary>
	/// Stays null until RagdollON passes its guard and the hip check, so RagdollOFF uses a null
	/// value to see that no ragdoll was ever built.
	/// </summary>
	private List<CharacterJoint> m_CharacterJoints;
	/// <summary>
	/// Colliders added by RagdollON; collider-carrying leg bones that existed before are not in it,
	/// and LegPartsStill depends on that difference.
	/// </summary>
	private List<Collider> m_Colliders;
	private Animator m_Animator;
	private CharacterStatus m_CharacterStatus;
	private Health m_Health;
	private CharacterIK m_CharacterIK;
	private CharacterAI m_CharacterAI;

	/// <summary>
	/// When set, its ability is stopped at the end of RagdollOFF.
	/// </summary>
	private Opsive.ThirdPersonController.Abilities.DamageVisualization m_DamageVisualization;

	private	CapsuleCollider m_CapsuleCollider;//本体Collider
	/// <summary>
	/// Grows in Update only while the character is a dead ragdoll, and once it reaches 5 the
	/// distance-based hiding starts; RagdollOFF sets it back to 0.
	/// </summary>
	public float RagdollCount=0;
	/// <summary>
	/// True from the start of a successful RagdollON until RagdollOFF; RagdollON will not build a
	/// second ragdoll while it is set.
	/// </summary>
	public bool isRagDoll=false;
	/// <summary>
	/// Set by RagdollFreeze once every added physics part has been destroyed.
	/// </summary>
	public bool isRagDollDestroy=false;
	/// <summary>
	/// Inspector toggle: when ticked, Update clears it and calls RagdollON(5) once.
	/// </summary>
	[SerializeField] bool RagDollONTest = false;
	/// <summary>
	/// World position of the hip bone when RagdollSet first fills Hip_T; ResetRootPosition moves
	/// the hip back here.
	/// </summary>
	public Vector3 PosRoot;

	/// <summary>
	/// Set only after the bone lookup and the arm pose in Awake have run.
	/// </summary>
	public bool Initialized = false;



    /// <summary>
    /// Caches the sibling components and then resolves every bone from the serialized RagdollCopy;
    /// with no copy assigned the bone fields stay as they are and PoseArmDown does nothing while
    /// ArmL_T is null.
    /// </summary>
    private void Awake()
    {
		m_Health = GetComponent<Health>();
		m_Rigidbody = GetComponent<Rigidbody>();
		m_CharacterStatus = GetComponent<CharacterStatus>();
		m_Animator = GetComponent<Animator>();
		m_CapsuleCollider = GetComponent<CapsuleCollider>();
		m_CharacterIK = GetComponent<CharacterIK>();
		m_CharacterAI = GetComponent<CharacterAI>();

		// Must come before PoseArmDown, which reads the arm Transforms that this call fills in.
		RagdollSet(RagdollCopy);
		PoseArmDown();
		Initialized = true;
	}
	/// <summary>
	/// ラグドールのコピー元をセットする
	/// </summary>
	/// <param name="copy"></param>
	public void RagdollSet(GameObject copy)
    {
        // A null template leaves all bone fields unchanged, so a later RagdollON has only the
        // fields set in the inspector to work with.
        if (copy == null)
        {
            Debug.Log("RagdollCopy==null" + name);
            return;
        }

        RagdollCopy = copy;
        // Each block runs only when the own bone is still null, so a later call with another
        // template does not refresh the _TC fields of bones that are already filled.
        if (Head_T == null)
        {
            Head_T = GetComponent<Animator>().GetBoneTransform(HeadBone);
            Head_TC = RagdollCopy.GetComponent<Animator>().GetBoneTransform(HeadBone);
            if (Head_TC == null)
            {
                Debug.LogError("Null RagdollCopy " + RagdollCopy.name + "  " + this.name);
            }
        }
        if (Hip_T == null)
        {
            Hip_T = GetComponent<Animator>().GetBoneTransform(Hip);
            Hip_TC = RagdollCopy.GetComponent<Animator>().GetBoneTransform(Hip);
            // PosRoot is taken only the first time Hip_T is looked up, and it holds a world
            // position, not a local one.
            PosRoot = Hip_T.transform.position;
        }

        // Chest has no template counterpart because RagdollON never gives it physics parts;
        // PoseReset and PoseShoulderDown rotate it.
        if (Chest_T == null)
        {
            Chest_T = GetComponent<Animator>().GetBoneTransform(Chest);
        }

        if (UpperBody_T == null)
        {
            UpperBody_T = GetComponent<Animator>().GetBoneTransform(UpperBody);
            UpperBody_TC = RagdollCopy.GetComponent<Animator>().GetBoneTransform(UpperBody);
        }

        if (ArmL_T == null)
        {
            ArmL_T = GetComponent<Animator>().GetBoneTransform(ArmL);
            ArmL_TC = RagdollCopy.GetComponent<Animator>().GetBoneTransform(ArmL);
        }

        if (ArmR_T == null)
        {
            ArmR_T = GetComponent<Animator>().GetBoneTransform(ArmR);
            ArmR_TC = RagdollCopy.GetComponent<Animator>().GetBoneTransform(ArmR);
        }
        if (Arm2L_T == null)
        {
            Arm2L_T = GetComponent<Animator>().GetBoneTransform(Arm2L);
            Arm2L_TC = RagdollCopy.GetComponent<Animator>().GetBoneTransform(Arm2L);
        }


        if (Arm2R_T == null)
        {
            Arm2R_T = GetComponent<Animator>().GetBoneTransform(Arm2R);
            Arm2R_TC = RagdollCopy.GetComponent<Animator>().GetBoneTransform(Arm2R);
        }


        if (LegL_T == null)
        {
            LegL_T = GetComponent<Animator>().GetBoneTransform(LegL);
            LegL_TC = RagdollCopy.GetComponent<Animator>().GetBoneTransform(LegL);
        }

        if (LegR_T == null)
        {
            LegR_T = GetComponent<Animator>().GetBoneTransform(LegR);
            LegR_TC = RagdollCopy.GetComponent<Animator>().GetBoneTransform(LegR);
        }

        if (KneeL_T == null)
        {
            KneeL_T = GetComponent<Animator>().GetBoneTransform(KneeL);
            KneeL_TC = RagdollCopy.GetComponent<Animator>().GetBoneTransform(KneeL);
        }

        if (KneeR_T == null)
        {
            KneeR_T = GetComponent<Animator>().GetBoneTransform(KneeR);
            KneeR_TC = RagdollCopy.GetComponent<Animator>().GetBoneTransform(KneeR);
        }


        // Shoulders, feet and hands are looked up on this character only; they are used by the
        // pose methods and, for the right hand and both feet, by the NaN reset.
        if (ShoulderR_T == null)
        {
            ShoulderR_T = GetComponent<Animator>().GetBoneTransform(ShoulderR);
        }

        if (ShoulderL_T == null)
        {
            ShoulderL_T = GetComponent<Animator>().GetBoneTransform(ShoulderL);
        }


        if (FootL_T == null)
        {
            FootL_T = GetComponent<Animator>().GetBoneTransform(FootL);
        }

        if (FootR_T == null)
        {
            FootR_T = GetComponent<Animator>().GetBoneTransform(FootR);
        }


        if (HandL_T == null)
        {
            HandL_T = GetComponent<Animator>().GetBoneTransform(HandL);
        }

        if (HandR_T == null)
        {
            HandR_T = GetComponent<Animator>().GetBoneTransform(HandR);
        }
    }
    /// <summary>
    /// Hides the template object; it does not clear RagdollCopy, and the bone Transforms already
    /// taken from it stay cached.
    /// </summary>
    public void RagdollCopyObjDissapear()
    {
		RagdollCopy.SetActive(false);
    }
    /// <summary>
    /// Ends a ragdoll and hands the body back to animation. Dead characters stay down, and a
    /// character whose ragdoll was never built is left alone. Added joints, colliders and bodies
    /// are destroyed, the root is moved under the hip, and the controller and AI resume for
    /// non-player characters. RagdollON schedules this by name with Invoke.
    /// </summary>
    public void RagdollOFF()
    {

		if (m_Health.CurrentHealth <= 0) return;//死んでいる時は起き上がらない

		// m_CharacterJoints is filled only by RagdollON, so a null value means no ragdoll parts
		// exist to remove.
		if (m_CharacterJoints == null) return;//Initされていない場合は処理しない
		// The three lists are not cleared after these loops, so they still hold the destroyed
		// components until RagdollON makes new lists.
		for (int i = 0; i < m_CharacterJoints.Count; i++)
        {
            Destroy(m_CharacterJoints[i]);
        }

        for (int i = 0; i < m_Colliders.Count; i++)
        {
            Destroy(m_Colliders[i]);
        }

        for (int i = 0; i < m_Rigidbodies.Count; i++)
        {
            Destroy(m_Rigidbodies[i]);
        }
        // Destroy takes effect at the end of the frame, so GetComponent in LegPartsStill still
        // finds the added components; because those are in the lists, only the leg parts that
        // existed before are held still.
        LegPartsStill();

        if (m_CharacterStatus != null)
        {
            if (m_CharacterStatus.m_SkinnedMeshBody != null)
            {
                m_CharacterStatus.m_SkinnedMeshBody.updateWhenOffscreen = false;
            }
            if (m_CharacterStatus.m_SkinnedMeshSkirt != null)
            {
                m_CharacterStatus.m_SkinnedMeshSkirt.updateWhenOffscreen = false;
            }
        }

        // The weapon collider that RagdollON switched off is switched on again, and a right knee
        // that carries its own capsule is held still again.
        if (m_CharacterStatus.m_MeleeWeapon != null)
        {
            m_CharacterStatus.m_MeleeWeapon.gameObject.GetComponent<Collider>().enabled = true;
            if (KneeR_T.gameObject.HasComponent<CapsuleCollider>())
            {
                KneeR_T.gameObject.GetComponent<CapsuleCollider>().enabled = false;
                KneeR_T.gameObject.GetComponent<Rigidbody>().isKinematic = true;
                KneeR_T.gameObject.GetComponent<Rigidbody>().useGravity = false;
                KneeR_T.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            }
        }

		// With the Animator and IK back on, animation drives the bones again; without this the
		// body would keep its last physics pose.
		m_Animator.enabled = true;
		if (m_CharacterIK != null)
		{
			m_CharacterIK.enabled = true;
		}

		// Clears any motion the root body picked up so the character does not slide once its
		// constraints are loosened.
		m_Rigidbody.velocity = Vector3.zero;
		m_Rigidbody.angularVelocity = Vector3.zero;
		m_Rigidbody.ResetInertiaTensor();

		// The get-up animation plays only when a ragdoll was actually active and only for
		// characters not tagged Player.
		if (isRagDoll&&!CompareTag("Player"))
		{
			GetComponent<RigidbodyCharacterController>().TryStartGenericAnime("getup_A2", "getup_A2");
		}
		isRagDoll = false;

		// Moves the root to where the hip came to rest and keeps only its yaw, so the standing
		// character starts upright where the body lay.
		transform.position = Hip_T.transform.position;
		transform.localRotation = Quaternion.Euler(0, transform.localEulerAngles.y, 0);
		m_CapsuleCollider.enabled = true;
		// Overwrites the FreezePosition set by RagdollON, so the root may move again while it
		// still cannot tip over.
		m_Rigidbody.constraints = new RigidbodyConstraints();
		m_Rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
		
		Debug.Log("RagdollOFF " + name);

		// The controller is re-enabled only for non-player characters, matching RagdollON; the AI
		// is re-enabled only here as well, even though RagdollON turns it off for every character.
		if (!CompareTag("Player"))
		{
			GetComponent<RigidbodyCharacterController>().enabled = true;
			m_CharacterAI.enabled = true;
		}

		// Restarts the dead-ragdoll timer that Update uses.
		RagdollCount = 0;

		//ダメージビジュアル
		if (m_DamageVisualization != null)
		{
			m_DamageVisualization.StopAbility();
		}
	}
	/// <summary>
	/// ヘッドを殴れるようにRigidbodyのキネマティックを切る
	/// </summary>
	/// <param name="kinematic"></param>
	public void HeadRB_ONOFF(bool kinematic)
	{
		// The argument goes straight into isKinematic, so false lets physics move the head and
		// true holds it; a head bone with no Rigidbody is ignored.
		var rb = Head_T.gameObject.GetComponent<Rigidbody>();
		if (rb != null)
		{
			rb.isKinematic = kinematic;
		}
	}


	/// <summary>
	/// ラグドールの見えない手
	/// </summary>
	public void FistColOFF()
    {
        // Switches off the melee weapon collider and, when the right knee carries its own capsule,
        // turns that capsule off and freezes its body; unlike RagdollOFF it does not switch the
        // weapon collider back on.
        if (m_CharacterStatus.m_MeleeWeapon != null)
        {
            m_CharacterStatus.m_MeleeWeapon.gameObject.GetComponent<Collider>().enabled = false;         
            if (KneeR_T.gameObject.HasComponent<CapsuleCollider>())
            {
                KneeR_T.gameObject.GetComponent<CapsuleCollider>().enabled = false;
                KneeR_T.gameObject.GetComponent<Rigidbody>().isKinematic = true;
                KneeR_T.gameObject.GetComponent<Rigidbody>().useGravity = false;
                KneeR_T.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            }
        }
    }
    /// <summary>
    /// Strips every added joint, collider and body as RagdollOFF does, but leaves the Animator off
    /// and isRagDoll set, so the bones keep their last pose with no physics; it has no health
    /// check. It works on the lists that a built ragdoll leaves behind.
    /// </summary>
    public void RagdollFreeze()
    {
        for (int i = 0; i < m_CharacterJoints.Count; i++)
        {
            Destroy(m_CharacterJoints[i]);
        }
        for (int i = 0; i < m_Colliders.Count; i++)
        {
            Destroy(m_Colliders[i]);
        }
        for (int i = 0; i < m_Rigidbodies.Count; i++)
        {
            Destroy(m_Rigidbodies[i]);
        }
        // Leg parts that existed before RagdollON are held still here as well, in the same way as
        // in RagdollOFF.
        LegPartsStill();
		isRagDollDestroy = true;
    }
	/// <summary>
	/// Leg and knee bones that carried their own CapsuleCollider or Rigidbody before RagdollON
	/// are switched off and held still again, as the right knee is at rest.
	/// </summary>
	private void LegPartsStill()
	{
		// The four leg bones must be resolved before this runs; a null entry would fail at
		// GetComponent.
		Transform[] Legs = { LegL_T, KneeL_T, LegR_T, KneeR_T };
		for (int i = 0; i < Legs.Length; i++)
		{
			CapsuleCollider Legcol = Legs[i].GetComponent<CapsuleCollider>();
			// Membership in m_Colliders or m_Rigidbodies marks a part that RagdollON added, so
			// only the parts the bone carried before are switched off or frozen.
			if (Legcol != null && !m_Colliders.Contains(Legcol))
			{
				Legcol.enabled = false;
			}
			Rigidbody Legrb = Legs[i].GetComponent<Rigidbody>();
			if (Legrb != null && !m_Rigidbodies.Contains(Legrb))
			{
				Legrb.isKinematic = true;
				Legrb.useGravity = false;
				Legrb.constraints = RigidbodyConstraints.FreezeAll;
			}
		}
	}
    /// <summary>
    /// Runs the dead-ragdoll distance check only on frames where SystemManager.FrameCnt is 0 or 15,
    /// and handles the inspector test toggle.
    /// </summary>
    void Update()
    {

		if (isRagDoll)
		{
			// The check needs a ragdoll in progress, a non-null AI Root and health at or below
			// zero; a living ragdoll is never hidden here.
			if (SystemManager.FrameCnt == 0|| SystemManager.FrameCnt == 15)
			{
				if (m_CharacterAI.Root != null)
				{
					//死んでるかつ5秒経ったら
					if (m_Health.CurrentHealth <= 0)
					{
						if (RagdollCount < 5)
						{
							// Checked frames come every fifteenth frame, so each one adds fifteen
							// frames' time and 5 is reached after about 5 seconds.
							RagdollCount += Time.deltaTime * 15;
							// This return leaves Update early, so the RagDollONTest toggle is not
							// read until RagdollCount reaches 5 or the check frames stop.
							return;
						}
						var hipPos = Hip_T.transform.position;
						// Distances are measured per axis on X and Z, so the limits mark out
						// squares rather than circles: at distX 20 and distZ 3 the mesh stays
						// visible but the Root is put to sleep.
						float distX = Mathf.Abs(hipPos.x - SystemManager.Instance.Mx);
						float distZ = Mathf.Abs(hipPos.z - SystemManager.Instance.Mz);
						//一定距離以上離れたらメッシュを消す
						if (distX > 30|| distZ > 30)
						{
							if (m_CharacterAI.Mesh.activeSelf == true)
							{
								m_CharacterAI.Mesh.SetActive(false);
							}
						}
						else
						{
							if (m_CharacterAI.Mesh.activeSelf == false)
							{
								m_CharacterAI.Mesh.SetActive(true);
							}
						}

						//画面外 半径なら休眠
						if (distX > 15|| distZ>15)
						{
							// Beyond 15 on either axis the whole AI Root is deactivated, and it
							// comes back once the hip is within 15 on both axes again.
							if (m_CharacterAI.Root.activeSelf == true)
							{
								m_CharacterAI.Root.SetActive(false);
							}
						}
						else
						{
							if (m_CharacterAI.Root.activeSelf == false)
							{
								m_CharacterAI.Root.SetActive(true);
							}
						}
					}
				}
			}
		}

		// Cleared before calling so the test fires once, with the ragdoll ending itself after 5
		// seconds.
		if (RagDollONTest)
        {
			RagDollONTest = false;
			RagdollON(5);
        }
	}
	private void RagdollPause()
    {

    }

	/// <summary>
	/// ラグドールをONにする
	/// </summary>
	/// <param name="OffTimer">この秒数後にOFFする。0は常にONのままにする</param>
	public void RagdollON(float OffTimer=0)
    {

        // Builds a ragdoll from the template, or makes sure the Animator is off if one seems to
        // exist already. OffTimer above zero schedules RagdollOFF; zero or less keeps the ragdoll
        // until something else ends it.
        Debug.Log("RagdollON"+name);

		// Both arrays follow TrmName order, so the same index names the same bone on the character
		// and on the template.
		Transform[] TrmObject =
		{
			Head_T, UpperBody_T, Hip_T,
			ArmL_T, Arm2L_T , ArmR_T ,Arm2R_T ,
			LegL_T, KneeL_T , LegR_T, KneeR_T
		};
		Transform[] TrmObjecttC =
		{
			Head_TC, UpperBody_TC, Hip_TC,
			ArmL_TC, Arm2L_TC , ArmR_TC ,Arm2R_TC ,
			LegL_TC, KneeL_TC , LegR_TC , KneeR_TC
		};
		// A BoxCollider still on the spine bone is taken as a sign that ragdoll parts are already
		// present, so no second set is added on top of it.
		if (isRagDoll==false &&
			(TrmObject[(int)TrmName.UpperBody] == null ||
			!TrmObject[(int)TrmName.UpperBody].gameObject.HasComponent<BoxCollider>()))
        {
			// Set before any part is added; the hip failure path below sets it back to false.
			isRagDoll = true;
			
			//コライダは骨に取り付ける
			m_Colliders = new List<Collider>();
			m_Rigidbodies = new List<Rigidbody>();
			m_CharacterJoints = new List<CharacterJoint>();

			// Colliders first, then Rigidbodies, then joints: the joint loop reads the Rigidbodies
			// the second loop put on the parent bones.
			for (int i = 0; i < TrmObject.GetLength(0); ++i)
			{
				// Leg and knee bones that already carry a CapsuleCollider keep it and are only
				// enabled; they get no new collider, so nothing for them is added to m_Colliders
				// and RagdollOFF switches it off again instead of destroying it.
				if ((i==(int)TrmName.LegL)||
					(i == (int)TrmName.LegR) ||
					(i == (int)TrmName.KneeL) ||
					(i == (int)TrmName.KneeR))
					{
						//もとからカプセルコライダーがあれば可動
						if (TrmObject[i].gameObject.HasComponent<CapsuleCollider>())					{
							TrmObject[i].gameObject.GetComponent<CapsuleCollider>().enabled = true;
							continue;
						}
				}
				// Hip is index 2, so when this check fails m_Colliders holds at most the head
				// sphere and the spine box, and only those are destroyed.
				if(i == (int)TrmName.Hip)
                {
					BoxCollider newCollider = TrmObject[i].gameObject.AddComponent<BoxCollider>();
					var target = TrmObjecttC[i].GetComponent<BoxCollider>();
					if (!target)
					{
						// If the template hip has no BoxCollider no ragdoll is built: the colliders
						// added so far come off again and isRagDoll is cleared before returning, so
						// the later steps (rigidbodies, joints, Animator off) do not run.
						Destroy(newCollider);
						for (int n = 0; n < m_Colliders.Count; n++)
						{
							Destroy(m_Colliders[n]);
						}
						isRagDoll = false;
						return;
					}
					newCollider.center = target.center;
					newCollider.size = target.size;
					newCollider.material = target.material;
					m_Colliders.Add(newCollider);
					// Only the hip's GameObject moves to the Ragdoll layer, and only for a
					// character that is already dead.
					if (m_Health.CurrentHealth <= 0)
						newCollider.gameObject.layer = LayerMask.NameToLayer("Ragdoll");
				}
                else if(i == (int)TrmName.UpperBody)
                {
					// The spine copies the template box as is; unlike the hip it has no fallback
					// when the template box is missing.
					BoxCollider newCollider = TrmObject[i].gameObject.AddComponent<BoxCollider>();
					newCollider.center = TrmObjecttC[i].GetComponent<BoxCollider>().center;
					newCollider.size = TrmObjecttC[i].GetComponent<BoxCollider>().size;
					newCollider.material = TrmObjecttC[i].GetComponent<BoxCollider>().material;
					m_Colliders.Add(newCollider);
				}
                else if (i == (int)TrmName.Head)
                {
					// A head that already has a SphereCollider keeps it and gets nothing new, so
					// that collider is not listed and RagdollOFF will not destroy it.
					if (!TrmObject[i].gameObject.HasComponent<SphereCollider>())
					{
						SphereCollider newCollider = TrmObject[i].gameObject.AddComponent<SphereCollider>();
						newCollider.center = TrmObjecttC[i].GetComponent<SphereCollider>().center;
						newCollider.radius = TrmObjecttC[i].GetComponent<SphereCollider>().radius;
						newCollider.material = TrmObjecttC[i].GetComponent<SphereCollider>().material;
						m_Colliders.Add(newCollider);
					}
				}
                else
                {
					// Arms, and leg bones without a capsule of their own, get a capsule copied
					// field by field from the template bone.
					CapsuleCollider newCollider = TrmObject[i].gameObject.AddComponent<CapsuleCollider>();
					CapsuleCollider origCollider = TrmObjecttC[i].GetComponent<CapsuleCollider>();
					newCollider.center = origCollider.center;
					newCollider.direction = origCollider.direction;
					newCollider.radius = origCollider.radius;
					newCollider.height = origCollider.height;
					newCollider.material = TrmObjecttC[i].GetComponent<CapsuleCollider>().material;
					m_Colliders.Add(newCollider);
				}
			}

			//リジットボディー付け
			for (int i = 0; i < TrmObject.GetLength(0); ++i)
			{
				// Every added body starts kinematic with the template bone's mass; all of them are
				// switched to dynamic together after the joints exist.
				switch (i)
				{
					//膝はもとからリジッドを持つ
					case (int)TrmName.LegL:
					case (int)TrmName.LegR:
					case (int)TrmName.KneeL:
					case (int)TrmName.KneeR:
						Rigidbody Legrb = TrmObject[i].gameObject.GetComponent<Rigidbody>();
						// A leg bone that already has a Rigidbody is switched to dynamic in place
						// and is not added to m_Rigidbodies, so ResetVelocity and
						// AddExplosionForceRigidbodies never touch it; RagdollOFF holds it still again.
						if (Legrb != null)
						{
							Legrb.isKinematic = false;
							Legrb.useGravity = true;
							Legrb.constraints = RigidbodyConstraints.None;
						}
						else
						{
                            //リジッドボディが無い場合はコピー元の質量で追加する
                            Rigidbody rb = TrmObject[i].gameObject.AddComponent<Rigidbody>();
                            // AddComponent can return no component, for example when the bone
                            // already has a Rigidbody; then nothing is set up and nothing is
                            // listed.
                            if (rb != null)
                            {
                                rb.isKinematic = true;
                                rb.mass = TrmObjecttC[i].GetComponent<Rigidbody>().mass;
								rb.constraints = RigidbodyConstraints.None;
                                m_Rigidbodies.Add(rb);
                            }
                        }

						break;

					// Head, spine, hip and arms always get a new Rigidbody with the template
					// bone's mass.
					default:
						//膝以外はコピー元の質量でリジッドボディを追加する
						Rigidbody rb2 = TrmObject[i].gameObject.AddComponent<Rigidbody>();
						if (rb2 != null)
						{
							rb2.isKinematic = true;
							rb2.mass = TrmObjecttC[i].GetComponent<Rigidbody>().mass;
							rb2.constraints = RigidbodyConstraints.None;
							m_Rigidbodies.Add(rb2);
						}
						break;

                }
				
			}

			//関節を設置する
			for (int i = 0; i < TrmObject.GetLength(0); ++i)
			{
				// Only bones whose template bone has a CharacterJoint get one, and its axes and
				// limits are copied from it.
				CharacterJoint OriginalCharacterJoint = TrmObjecttC[i].gameObject.GetComponent<CharacterJoint>();
				if (OriginalCharacterJoint != null)
				{
					TrmObject[i].gameObject.AddComponent<CharacterJoint>();
					CharacterJoint m_CharacterJoint = TrmObject[i].gameObject.GetComponent<CharacterJoint>();
					m_CharacterJoint.axis = OriginalCharacterJoint.axis;
					m_CharacterJoint.swingAxis = OriginalCharacterJoint.swingAxis;
					m_CharacterJoint.swing1Limit = OriginalCharacterJoint.swing1Limit;
					m_CharacterJoint.swing2Limit = OriginalCharacterJoint.swing2Limit;
					m_CharacterJoint.lowTwistLimit = OriginalCharacterJoint.lowTwistLimit;
					m_CharacterJoint.highTwistLimit = OriginalCharacterJoint.highTwistLimit;
					// Fixed parent map: spine and both upper legs hang on the hip, head and both
					// upper arms on the spine, each forearm on its upper arm, and each knee on its
					// upper leg. The hip gets no connected body here.
					if (i == (int)TrmName.UpperBody)
					{
						m_CharacterJoint.connectedBody = TrmObject[(int)TrmName.Hip].GetComponent<Rigidbody>();
					}
					if (i == (int)TrmName.ArmL)
					{
						m_CharacterJoint.connectedBody = TrmObject[(int)TrmName.UpperBody].GetComponent<Rigidbody>();
					}
					if (i == (int)TrmName.Arm2L)
					{
						m_CharacterJoint.connectedBody = TrmObject[(int)TrmName.ArmL].GetComponent<Rigidbody>();
					}
					if (i == (int)TrmName.ArmR)
					{
						m_CharacterJoint.connectedBody = TrmObject[(int)TrmName.UpperBody].GetComponent<Rigidbody>();
					}
					if (i == (int)TrmName.Arm2R)
					{
						m_CharacterJoint.connectedBody = TrmObject[(int)TrmName.ArmR].GetComponent<Rigidbody>();
					}
					if (i == (int)TrmName.Head)
					{
						m_CharacterJoint.connectedBody = TrmObject[(int)TrmName.UpperBody].GetComponent<Rigidbody>();
					}
					if (i == (int)TrmName.LegL)
					{
						m_CharacterJoint.connectedBody = TrmObject[(int)TrmName.Hip].GetComponent<Rigidbody>();
					}
					if (i == (int)TrmName.KneeL)
					{
						m_CharacterJoint.connectedBody = TrmObject[(int)TrmName.LegL].GetComponent<Rigidbody>();
					}
					if (i == (int)TrmName.LegR)
					{
						m_CharacterJoint.connectedBody = TrmObject[(int)TrmName.Hip].GetComponent<Rigidbody>();
					}
					if (i == (int)TrmName.KneeR)
					{
						m_CharacterJoint.connectedBody = TrmObject[(int)TrmName.LegR].GetComponent<Rigidbody>();
					}

					// Projection is on and preprocessing off for every joint this loop adds.
					m_CharacterJoint.enableProjection = true;
					m_CharacterJoint.enablePreprocessing = false;
					m_CharacterJoints.Add(m_CharacterJoint);
				}
			}

			// メインルートに付いているリジットボディはキネマティックを切る
			for (int i = 0; i < TrmObject.GetLength(0); ++i)
			{
				// Every bone in the array must have a Rigidbody by now, whether one it already had
				// or one added above, or this line fails on a null.
				TrmObject[i].GetComponent<Rigidbody>().isKinematic = false;
			}

			//アニメーターの電源OFF
			m_Animator.enabled = false;

			// While the Animator is off the bones move only by physics, so the skinned meshes are
			// set to update off screen as well.
			if (m_CharacterStatus != null)
			{
				if (m_CharacterStatus.m_SkinnedMeshBody != null)
				{
					m_CharacterStatus.m_SkinnedMeshBody.updateWhenOffscreen = true;
				}
				if (m_CharacterStatus.m_SkinnedMeshSkirt != null)
				{
					m_CharacterStatus.m_SkinnedMeshSkirt.updateWhenOffscreen = true;
				}
			}

			//武器コライダー電源OFF
			if (m_CharacterStatus.m_MeleeWeapon != null)
			{
				// The weapon collider is turned off so the limp body cannot deal hits; RagdollOFF
				// turns it back on.
				m_CharacterStatus.m_MeleeWeapon.gameObject.GetComponent<Collider>().enabled = false;
			}


			//タイマー終了後、ラグドールをOFFにする。
			// A timer left by an earlier ragdoll that was ended early is dropped first.
			CancelInvoke("RagdollOFF");
			// Zero or a negative value leaves no timer, so the ragdoll lasts until RagdollOFF is
			// called from elsewhere.
			if (OffTimer>0)
            {
				Invoke("RagdollOFF", OffTimer);
			}

			Debug.Log("RagdollRun " + name + " OFFTimer=" + OffTimer);

			// The root capsule is disabled and the root body frozen in position, so the bone
			// bodies carry the fall while the root stays where it was.
			m_CapsuleCollider.enabled = false;
			m_Rigidbody.constraints = RigidbodyConstraints.FreezePosition;

			if(m_CharacterIK!=null)
            {
				m_CharacterIK.enabled = false;
			}

			// The character controller is turned off only for non-player characters, while the AI
			// is turned off for all.
			if (!CompareTag("Player"))
			{
				GetComponent<RigidbodyCharacterController>().enabled = false;
			}
			m_CharacterAI.enabled = false;

		}
		else
        {
			// This branch changes no physics part; it only makes sure the Animator stays off so it
			// does not override the bodies.
			Debug.Log("RagDoll すでにあるのでやらない isRagDoll " + isRagDoll);
			if (m_Animator.enabled ==true)
            {
				GetComponent<Animator>().enabled = false;
			}

		}
	}
	
	/// <summary>
	/// Applies the same explosion to the added limb bodies and to the root body; leg bones that
	/// kept their own Rigidbody get no push. It expects a ragdoll to have filled m_Rigidbodies.
	/// </summary>
	public void AddExplosionForceRigidbodies(float Impact,Vector3 Pos,float Radius)
    {
        for (int i = 0; i < m_Rigidbodies.Count; i++)
        {
			m_Rigidbodies[i].AddExplosionForce(Impact, Pos, Radius);
		}
		m_Rigidbody.AddExplosionForce(Impact, Pos, Radius);

		Debug.Log("AddExplosionForceRigidbodies " + name + " m_Rigidbodies.Count=" + m_Rigidbodies.Count);

	}
	/// <summary>
	/// Stops only the added limb bodies; the root body and leg bodies that existed before keep
	/// their motion.
	/// </summary>
	public void ResetVelocity()
    {
		for (int i = 0; i < m_Rigidbodies.Count; i++)
		{
			m_Rigidbodies[i].velocity = Vector3.zero;
			m_Rigidbodies[i].angularVelocity = Vector3.zero;
			m_Rigidbodies[i].ResetInertiaTensor();
		}
	}

	/// <summary>
	/// Modelをこの位置に戻す
	/// </summary>
	public void ResetRootPosition()
	{
		// Writes the world position stored in PosRoot back onto the hip.
		Hip_T.transform.position = PosRoot;
	}
	/// <summary>
	/// 腰の位置にぴったりトランスフォームを合わせる
	/// </summary>
	public void ResetTransform()
    {
		// Moves the root to the hip's current world position without turning it, unlike
		// RagdollOFF, which also levels the rotation.
		transform.position = Hip_T.transform.position;
	}

	/// <summary>
	/// 腰の位置を0にする
	/// </summary>
	public void ZeroHipTransform()
	{
		// Sets the hip's local position to zero, placing it on its parent's origin.
		Hip_T.transform.localPosition = Vector3.zero;
	}


	public void UpdateOffScreenON()
    {
		// Does the same as the off-screen update block in RagdollON, without building any ragdoll.
		if (m_CharacterStatus != null)
		{
			if (m_CharacterStatus.m_SkinnedMeshBody != null)
			{
				m_CharacterStatus.m_SkinnedMeshBody.updateWhenOffscreen = true;
			}
			if (m_CharacterStatus.m_SkinnedMeshSkirt != null)
			{
				m_CharacterStatus.m_SkinnedMeshSkirt.updateWhenOffscreen = true;
			}
		}
	}

	private void PoseReset()
    {
		// Sets every posed bone to zero local rotation except the upper arms, which get plus and
		// minus 80 degrees on Z; HandL and HandR are not touched.
		Head_T.transform.localRotation = Quaternion.Euler(0, 0, 0);
		Hip_T.transform.localRotation = Quaternion.Euler(0, 0, 0);
		Chest_T.transform.localRotation = Quaternion.Euler(0, 0, 0);
		if (Chest2_T != null)
		{
			Chest2_T.transform.localRotation = Quaternion.Euler(0, 0, 0);
		}
		UpperBody_T.transform.localRotation = Quaternion.Euler(0, 0, 0);
		ShoulderL_T.transform.localRotation = Quaternion.Euler(0, 0, 0);
		ShoulderR_T.transform.localRotation = Quaternion.Euler(0, 0, 0);
		ArmL_T.transform.localRotation = Quaternion.Euler(0, 0, 80);//ここだけ初期値を変えてる
		ArmR_T.transform.localRotation = Quaternion.Euler(0, 0, -80);//ここだけ初期値を変えてる
		Arm2L_T.transform.localRotation = Quaternion.Euler(0, 0, 0);
		Arm2R_T.transform.localRotation = Quaternion.Euler(0, 0, 0);
		LegL_T.localRotation = Quaternion.Euler(0, 0, 0);
		LegR_T.transform.localRotation = Quaternion.Euler(0, 0, 0);
		KneeL_T.transform.localRotation = Quaternion.Euler(0, 0, 0);
		KneeR_T.transform.localRotation = Quaternion.Euler(0, 0, 0);
		FootL_T.transform.localRotation = Quaternion.Euler(0, 0, 0);
		FootR_T.transform.localRotation = Quaternion.Euler(0, 0, 0);
	}
	/// <summary>
	/// RagdollのHip,LegR,Hand,FootLに過去のラグドールの座標が残る問題
	/// </summary>
	public void IsNAN_and_IsInfinityReset()
    {
		// Each of the four bones is checked on its own, and any non-finite component sets its
		// whole local position back to zero; other bones are not checked.
		if (float.IsNaN(HandR_T.localPosition.x) || float.IsNaN(HandR_T.localPosition.y) || float.IsNaN(HandR_T.localPosition.z) ||
			float.IsInfinity(HandR_T.localPosition.x) || float.IsInfinity(HandR_T.localPosition.y) || float.IsInfinity(HandR_T.localPosition.z))
		{
			HandR_T.localPosition = Vector3.zero;
		}

		if (float.IsNaN(LegR_T.localPosition.x) || float.IsNaN(LegR_T.localPosition.y) || float.IsNaN(LegR_T.localPosition.z) ||
			float.IsInfinity(LegR_T.localPosition.x) || float.IsInfinity(LegR_T.localPosition.y) || float.IsInfinity(LegR_T.localPosition.z))
		{
			LegR_T.localPosition = Vector3.zero;
		}

		if (float.IsNaN(FootL_T.localPosition.x) || float.IsNaN(FootL_T.localPosition.y) || float.IsNaN(FootL_T.localPosition.z) ||
			float.IsInfinity(FootL_T.localPosition.x) || float.IsInfinity(FootL_T.localPosition.y) || float.IsInfinity(FootL_T.localPosition.z))
		{
			FootL_T.localPosition = Vector3.zero;
		}

		if (float.IsNaN(FootR_T.localPosition.x) || float.IsNaN(FootR_T.localPosition.y) || float.IsNaN(FootR_T.localPosition.z) ||
			float.IsInfinity(FootR_T.localPosition.x) || float.IsInfinity(FootR_T.localPosition.y) || float.IsInfinity(FootR_T.localPosition.z))
		{
			FootR_T.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// 飛ばした後の姿勢リセットに使うプロポーション姿勢
	/// </summary>
	private void PoseArmDown()
    {
		// Only ArmL_T is checked; it stays null when RagdollSet returned early without a template
		// and nothing was assigned in the inspector.
		if (ArmL_T==null)
        {
			return;
		}
		ArmL_T.transform.localRotation = Quaternion.Euler(0, 0, 80);
		ArmR_T.transform.localRotation = Quaternion.Euler(0, 0, -80);
	}
	/// <summary>
	/// Gameoverなどで使われる、ブーメランのように消えて飛ばされるや、Tポーズからボクシングポーズへ戻す時に必要な姿勢
	/// </summary>
	public void PoseShoulderDown()
	{
		// PoseReset runs first, so bones not set below, such as the head, end at zero rotation,
		// while HandR keeps whatever rotation it had.
		PoseReset();

		// The rotations below are fixed local Euler angles for this skeleton's bone axes, not
		// values worked out from the model.
		Hip_T.transform.localRotation = Quaternion.Euler(37, 5, 4);
		Chest_T.transform.localRotation = Quaternion.Euler(40, 0, 0);
		if (Chest2_T != null)
		{
			Chest2_T.transform.localRotation = Quaternion.Euler(40, -4, 3);
		}
		UpperBody_T.transform.localRotation = Quaternion.Euler(40, 0, 0);
		ShoulderL_T.transform.localRotation = Quaternion.Euler(-3.3f, 13.4f, 0.17f);
		ShoulderR_T.transform.localRotation = Quaternion.Euler(-3.0f, -11.0f, -0.137f);
		ArmL_T.transform.localRotation = Quaternion.Euler(-5.0f, 67.226f, -27.979f);
		ArmR_T.transform.localRotation = Quaternion.Euler(-6.659f, -67.226f, 20f);
		Arm2L_T.transform.localRotation = Quaternion.Euler(5, 20, 2.4f);
		Arm2R_T.transform.localRotation = Quaternion.Euler(12.5f, -12.4f, -1.24f);

		HandL_T.transform.localRotation = Quaternion.Euler(-6.259f, -0.154f, -0.169f);

		LegL_T.transform.localRotation = Quaternion.Euler(-44f, 0, 1.4f);
		LegR_T.transform.localRotation = Quaternion.Euler(-50, 0, 0.4f);
		KneeL_T.transform.localRotation = Quaternion.Euler(21f, 0.3f, 1.2f);
		KneeR_T.transform.localRotation = Quaternion.Euler(22, -0.7f, -1.2f);

		FootL_T.transform.localRotation = Quaternion.Euler(32f, -1, 1);
		FootR_T.transform.localRotation = Quaternion.Euler(26f, 1.6f, 2f);
	}

	/// <summary>
	/// ラグドールを飛ばすときの腕組姿勢
	/// </summary>
	public void PoseDrive()
	{
		// Only shoulders, arms and hands are set; the spine, hips and legs keep whatever rotation
		// they had.
		ShoulderL_T.transform.localRotation = Quaternion.Euler(133.164f, -158.956f, -59f);
		ShoulderR_T.transform.localRotation = Quaternion.Euler(106.98f, 89.57f, 4.35f);
		ArmL_T.transform.localRotation = Quaternion.Euler(42.6f, -40.74f, -55.4f);
		ArmR_T.transform.localRotation = Quaternion.Euler(69.21f, -10.85f, 25.6f);
		Arm2L_T.transform.localRotation = Quaternion.Euler(7.287f, 4.625f, -70.4f);
		Arm2R_T.transform.localRotation = Quaternion.Euler(18.896f, -3.5f, 86.097f);
		HandL_T.transform.localRotation = Quaternion.Euler(-4.874f, 4.14f, 1.531f);
		HandR_T.transform.localRotation = Quaternion.Euler(-8.853f, -9.267f, 0.631f);
	}



} 
