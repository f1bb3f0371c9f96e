/*
 * Moves one rigidbody prop or creature by frame: walking forces, timed jumps, a fixed spin per
 * Update, and a six-update squash after a hard enough collision. The whole routine runs only while
 * the player is within 300 units, and that distance is checked only on two frame counts of
 * SystemManager.FrameCnt. With DistantDestroy set, a far check destroys the object. Start may
 * attach particles through ParticleManager and records the starting Y scale that the squash
 * returns to.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharaMove : MonoBehaviour
{
	public float WalkSpeed = 5f;
	public bool WalkForward;
	public List<Transform> WalkPoints = new List<Transform>();

	[SerializeField]
	public float JumpInterval = 1f;
	public bool AutoJump;
	[SerializeField]
	public float JumpForce = 100f;
	public float Rotate;
	private float JumpTiming;
	private Rigidbody rb;

	public bool JellyAnime;
	private int Jellyframe;
	private bool JellyAnimeON;
	[SerializeField]
	public bool ParticleZZZ;
	[SerializeField]
	public bool ParticleFun;
	public bool DistantDestroy;

	/// <summary>
	/// Set from localScale.y in Start, so the squash scales the height the object had when it
	/// started, not a hard-coded 1.
	/// </summary>
	private float OriginalH = 1f;
	[SerializeField]
	private float StartVelocity = 3f;
	void Awake()
	{
		rb = GetComponent<Rigidbody>();
	}
	void Start()
	{
		if (ParticleZZZ) { 
			ParticleManager.Instance.MakeParticle(this.gameObject, ParticleManager.Ptype.ZZZ);
		}
		if (ParticleFun)
		{ 
			ParticleManager.Instance.MakeParticle(this.gameObject, ParticleManager.Ptype.Fun, true);
		}
		OriginalH = this.transform.localScale.y;
	}

	/// <summary>
	/// Holds the last distance result between checks; it starts true, so movement runs before the
	/// first check.
	/// </summary>
	bool loopON = true;
	void Update()
	{
		// Both check frames return early, so no force, spin or squash is applied on those updates
		// even when the player is near.
		if (SystemManager.FrameCnt==5 || SystemManager.FrameCnt == 15)
		{
			loopON = (SystemManager.Instance.GetDistancePlayer(this.transform.position)<=300f);
			if (DistantDestroy)
			{
				if (!loopON)
				{
					Destroy(this.gameObject);
				}
			}
			return;
		}
		else if (loopON==false)
		{
			return;
		}

		//AutoJUMP
		if (AutoJump)
		{
			// Jump timing uses real elapsed time, e.g. JumpInterval 1 jumps about once a second
			// whatever the frame rate, while the walk force below is added once per Update.
			JumpTiming += Time.deltaTime;

			if (JumpTiming >= JumpInterval)
			{
				rb.AddForce(this.transform.up * JumpForce);
				JumpTiming = 0;
			}
			
			if (WalkForward) {
				rb.AddForce(this.transform.forward * WalkSpeed);
			}
		}
		else {
			if (WalkForward)
			{
				rb.AddForce(this.transform.forward * WalkSpeed);
			}
		}

		// Rotate is added in degrees once per Update and is not scaled by Time.deltaTime, so the
		// turn speed follows the frame rate.
		if (Rotate != 0)
		{
			this.transform.localRotation = Quaternion.Euler(this.transform.localEulerAngles.x, this.transform.localEulerAngles.y + Rotate, this.transform.localEulerAngles.z);
		}

		//very jelly is best
		if (JellyAnime && JellyAnimeON)
		{
			// Each frame sets one Y scale as a share of OriginalH (0.9, 0.7, 0.67, 0.66, 0.8, then 1),
			// so the squash lasts six updates and ends at the starting height.
			if (Jellyframe == 0) { this.transform.localScale = new Vector3(this.transform.localScale.x, 0.9f * OriginalH, this.transform.localScale.z); }
			if (Jellyframe == 1) { this.transform.localScale = new Vector3(this.transform.localScale.x, 0.7f * OriginalH, this.transform.localScale.z); }
			if (Jellyframe == 2) { this.transform.localScale = new Vector3(this.transform.localScale.x, 0.67f * OriginalH, this.transform.localScale.z); }
			if (Jellyframe == 3) { this.transform.localScale = new Vector3(this.transform.localScale.x, 0.66f * OriginalH, this.transform.localScale.z); }
			if (Jellyframe == 4) { this.transform.localScale = new Vector3(this.transform.localScale.x, 0.8f * OriginalH, this.transform.localScale.z); }
			if (Jellyframe == 5) { this.transform.localScale = new Vector3(this.transform.localScale.x, OriginalH, this.transform.localScale.z); }
			this.Jellyframe++;
			if (this.Jellyframe > 5) {
				this.Jellyframe = 0;
				JellyAnimeON = false;
			}
		}

	}
	private void OnCollisionEnter(Collision collision)
	{
		if (JellyAnime) {
			// This compares the squared speed, so StartVelocity 3 means a relative speed of about
			// 1.73 (the square root of 3) or more starts the squash.
			if (collision.relativeVelocity.sqrMagnitude >= StartVelocity)
			{
				JellyAnimeON = true;
			}
		}
	}
}
