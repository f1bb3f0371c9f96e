/*
 * Carries riders along MovePoints. A tagged character that enters is parented to this object, and
 * the first entry while idle starts the trip 1.5 seconds later. FixedUpdate then moves toward each
 * point in turn and sets pnum back to -1 at the end, so the next entry starts a new trip. Hits and
 * hitChara count overlapping colliders per character, so a rider stays parented until all of its
 * colliders have left.
 */
using UnityEngine;

public class YuenchiKikyuMove : MonoBehaviour {
	
	Transform m_parent;
	[SerializeField] private Transform[] MovePoints;
	int stepCnt = 0;
	[SerializeField] private Transform FireTrm;
	GameObject fireEffect;
	public int[] Hits = new int[10];
	public GameObject[] hitChara = new GameObject[10];
	[SerializeField] int pnum = -1;
	[SerializeField] float speed = 1f;
	/// <summary>
	/// The arrival check runs on every 11th FixedUpdate, because stepCnt counts from 0 up to 10.
	/// </summary>
	int skipf = 10;

	void Awake () {
		m_parent = base.transform;
	}

	void OnTriggerEnter(Collider col) {
		if (col.gameObject.CompareTag("Player") || col.gameObject.CompareTag("Character 1") || col.gameObject.CompareTag("Enemy")) {
			int slot = CheckChara(col,true);
			// Example: a rider with two colliders brings Hits to 2; one exit leaves 1, so the
			// rider stays parented.
			if (slot != -1) Hits[slot]++;
			col.transform.SetParent(m_parent);
			// pnum >= 0 means a trip is already scheduled or running, so later entries only parent
			// the rider.
			if (pnum >= 0) return;
			pnum = 0;
			Invoke("MoveStartInvoke",1.5f);
		}
	}
	void MoveStartInvoke() {	
		MoveStart();
	}
	void OnTriggerExit(Collider col) {
		if (col.gameObject.CompareTag("Player") || col.gameObject.CompareTag("Character 1") || col.gameObject.CompareTag("Enemy")) {
			int slot = CheckChara(col,false);
			if (slot == -1) return;
			Hits[slot]--;
			if (Hits[slot] <= 0) {
				col.transform.SetParent(null);
				hitChara[slot] = null;
			}
		}
	}
	public void MoveStart () {
		stepCnt = 0;
		pnum = 0;
		enabled = true;
		fireEffect = Instantiate(ParticleManager.Instance.Fire, FireTrm);
		fireEffect.GetComponent<ParticleSystem>().Play();
	}
	void FixedUpdate () {
		// Inside FixedUpdate, Time.deltaTime returns the fixed step, so speed is in units per
		// second.
		transform.position = Vector3.MoveTowards( transform.position , this.MovePoints[pnum].position , speed * Time.deltaTime);
		if (stepCnt == skipf) {
			float distanceSqr = (transform.position - this.MovePoints[pnum].position).sqrMagnitude;
			// A squared distance of 0.05 is about 0.22 units.
			if(distanceSqr < 0.05f){
				pnum++;
				// Past the last point it stops updating, marks itself idle and removes the flame.
				if(this.MovePoints.GetLength(0) <= pnum) {
					enabled = false;
					pnum = -1;
					if (fireEffect != null) Destroy(fireEffect);
				}
			}
			stepCnt = 0;
		} else {
			stepCnt++;
		}
	}
	private int CheckChara(Collider col,bool claim) {
		int freeSlot = -1;
		for(int i=0; i<Hits.GetLength(0); i++) {
			if(hitChara[i] == col.gameObject) return i;
			if (freeSlot < 0 && hitChara[i] == null) freeSlot = i;
		}
		// With all 10 slots full freeSlot stays -1 and the rider gets no slot.
		if (claim && freeSlot >= 0){
			hitChara[freeSlot] = col.gameObject;
			return freeSlot;
		}
		return -1;
	}
}
