/*
 * Runs one UFO as a state machine over MoveMode. At intervals it may roll a new mode. In TakeOff,
 * Fly or Landing it moves toward a random UFOManager point while spinning, and on arrival TakeOff
 * becomes Fly and Landing becomes Stop. Falling health raises speed and turret rotation and starts
 * the turret attack below 1000. At zero health it disables its turrets and itself, then frees the
 * rigidbody half a second later so the UFO falls.
 */
using System;
using Opsive.ThirdPersonController;
using UnityEngine;

public class UFO_AI : MonoBehaviour
{
	[SerializeField]
	private GameObject LightObj;

	[SerializeField]
	private UFO_AI.MoveMode isMoveMode;

	[SerializeField]
	private Transform GotoPos;

	[SerializeField]
	private float WingAnime;

	private float CntTime;

	private float TimeOffset;

	private Health m_Health;

	private Rigidbody m_Rigidbody;

	private bool isDie;

	public SimpleTurret m_SimpleTurret;

	public SimpleTurret m_SimpleTurret2;

	[SerializeField]
	private int isAttackMode;

	private UFO_AI.MoveMode NewMoveMode = UFO_AI.MoveMode.None;

	public float speed = 1f;

	private bool WingAnimeOpen = true;

	private void Awake()
	{
		// Random.Range with ints excludes the upper bound, so TimeOffset is a whole number from 0
		// to 9. For example, 4 gives a new roll every 6 s.
		this.TimeOffset = (float)UnityEngine.Random.Range(0, 10);
		this.m_Health = base.GetComponent<Health>();
		this.m_Rigidbody = base.GetComponent<Rigidbody>();
		// This replaces any inspector value with the turret on this object; m_SimpleTurret2 keeps
		// its inspector reference.
		this.m_SimpleTurret = base.GetComponent<SimpleTurret>();
	}

	public void Reset()
	{
		this.m_Rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		this.m_Health.Heal(this.m_Health.MaxHealth);
		this.isDie = false;
		// Clearing isAttackMode lets the attack start and the speed-up stages run again.
		this.isAttackMode = 0;
	}

	private void Update()
	{
		if (this.m_Health.CurrentHealth <= 0f)
		{
			if (this.m_Rigidbody.constraints != RigidbodyConstraints.None)
			{
				// isDie makes the delayed RigidbodyON call happen once per death. Invoke finds
				// that method by name, so renaming it breaks this call.
				if (!this.isDie)
				{
					this.isDie = true;
					base.Invoke("RigidbodyON", 0.5f);
				}
			}
			this.m_SimpleTurret.enabled = false;
			this.m_SimpleTurret2.enabled = false;
			base.enabled = false;
			return;
		}
		this.CntTime += Time.deltaTime;
		// A new move is chosen about every 10 s, minus TimeOffset.
		if (this.CntTime + this.TimeOffset > 10f)
		{
			this.CntTime = 0f;
			if (this.isMoveMode != UFO_AI.MoveMode.TakeOff && this.isMoveMode != UFO_AI.MoveMode.Landing)
			{
				// The roll covers only Stop, TakeOff, Fly and Landing. From Fly, a Stop roll
				// becomes Landing; from Stop, a Landing or Fly roll becomes None. For example,
				// rolling 2 while stopped keeps the UFO stopped.
				this.NewMoveMode = (UFO_AI.MoveMode)UnityEngine.Random.Range(0, 4);
				if (this.isMoveMode == UFO_AI.MoveMode.Fly && this.NewMoveMode == UFO_AI.MoveMode.Stop)
				{
					this.NewMoveMode = UFO_AI.MoveMode.Landing;
				}
				if (this.isMoveMode == UFO_AI.MoveMode.Stop && (this.NewMoveMode == UFO_AI.MoveMode.Landing || this.NewMoveMode == UFO_AI.MoveMode.Fly))
				{
					this.NewMoveMode = UFO_AI.MoveMode.None;
				}
				if (this.isMoveMode == UFO_AI.MoveMode.Landing)
				{
					this.NewMoveMode = UFO_AI.MoveMode.None;
				}
				if (this.isMoveMode == UFO_AI.MoveMode.TakeOff)
				{
					this.NewMoveMode = UFO_AI.MoveMode.None;
				}
			}
			if (this.NewMoveMode == UFO_AI.MoveMode.TakeOff && this.isMoveMode != UFO_AI.MoveMode.TakeOff)
			{
				this.GotoPos = UFOManager.Instance.UFO_RandomPoint[UnityEngine.Random.Range(0, UFOManager.Instance.UFO_RandomPoint.GetLength(0))];
			}
			else if (this.NewMoveMode == UFO_AI.MoveMode.Fly)
			{
				this.GotoPos = UFOManager.Instance.UFO_RandomPoint[UnityEngine.Random.Range(0, UFOManager.Instance.UFO_RandomPoint.GetLength(0))];
			}
			if (this.NewMoveMode == UFO_AI.MoveMode.Landing)
			{
				this.GotoPos = UFOManager.Instance.UFO_RandomPoint[UnityEngine.Random.Range(0, UFOManager.Instance.UFO_RandomPoint.GetLength(0))];
			}
			// None leaves the current mode in place, and a Stop or None result keeps the old
			// target.
			if (this.NewMoveMode != UFO_AI.MoveMode.None)
			{
				this.isMoveMode = this.NewMoveMode;
				this.NewMoveMode = UFO_AI.MoveMode.None;
			}
		}
		if (this.isMoveMode == UFO_AI.MoveMode.TakeOff || this.isMoveMode == UFO_AI.MoveMode.Fly || this.isMoveMode == UFO_AI.MoveMode.Landing)
		{
			// Lower health raises speed and turret rotation; isAttackMode steps 0 to 4 so each
			// stage applies once, and a stage reached in one large drop skips the ones between.
			// E.g. health 150 gives speed 8.
			if (this.m_Health.CurrentHealth < 100f)
			{
				this.speed = 12f;
				if (this.isAttackMode > 0 && this.isAttackMode < 4)
				{
					this.isAttackMode = 4;
					this.m_SimpleTurret.SetRotationSpeed(100f);
				}
			}
			else if (this.m_Health.CurrentHealth < 200f)
			{
				this.speed = 8f;
				if (this.isAttackMode > 0 && this.isAttackMode < 3)
				{
					this.isAttackMode = 3;
					this.m_SimpleTurret.SetRotationSpeed(60f);
				}
			}
			else if (this.m_Health.CurrentHealth < 500f)
			{
				this.speed = 5f;
				if (this.isAttackMode == 1)
				{
					this.isAttackMode++;
					this.m_SimpleTurret.SetRotationSpeed(40f);
				}
			}
			// This runs after the stage checks. A first hit that drops health from above 1000 to
			// 150 sets speed 8 and starts the attack, but the turret reaches 60 only on the next
			// frame.
			if (this.m_Health.CurrentHealth < 1000f && this.isAttackMode == 0)
			{
				this.isAttackMode = 1;
				this.m_SimpleTurret.AttackStart(SystemManager.Instance.m_Character.transform);
			}
			base.transform.position = Vector3.MoveTowards(base.transform.position, this.GotoPos.position, this.speed * Time.deltaTime);
			// Spins the saucer one degree about its y axis each frame.
			base.transform.localRotation = Quaternion.Euler(base.transform.localEulerAngles.x, base.transform.localEulerAngles.y + 1f, base.transform.localEulerAngles.z);
			float sqrMagnitude = (base.transform.position - this.GotoPos.position).sqrMagnitude;
			// A squared distance of 0.05 is about 0.22 units. A Fly arrival keeps Fly, so the UFO
			// waits at the point until the next roll.
			if (sqrMagnitude < 0.05f)
			{
				if (this.isMoveMode == UFO_AI.MoveMode.TakeOff)
				{
					this.isMoveMode = UFO_AI.MoveMode.Fly;
				}
				if (this.isMoveMode == UFO_AI.MoveMode.Landing)
				{
					this.isMoveMode = UFO_AI.MoveMode.Stop;
				}
			}
		}
	}

	public void RigidbodyON()
	{
		this.m_Rigidbody.constraints = RigidbodyConstraints.None;
		this.m_Rigidbody.useGravity = true;
		this.m_Rigidbody.isKinematic = false;
	}

	/// <summary>
	/// Values 0 to 3 are what the random roll casts to, so reordering them changes the roll. Die is
	/// neither rolled nor set in this class.
	/// </summary>
	private enum MoveMode
	{
		Stop,
		TakeOff,
		Fly,
		Landing,
		Die,
		None
	}
}
