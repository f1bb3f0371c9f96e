using UnityEngine;

/// <summary>
/// Moves the balloon through MovePoints after a rider boards; riders are parented so they move with
/// it.
/// </summary>
public class YuenchiKikyuMove : MonoBehaviour {
	
	Transform m_parent;
	[SerializeField] private Transform[] MovePoints;
	int scnt = 0;
	[SerializeField] private Transform FireTrm;
	GameObject pobj;
	/// <summary>
	/// Per-rider count of overlapping colliders, so a rider is unparented only when the last one
	/// leaves; holds 10 riders at most.
	/// </summary>
	public int[] Hits = new int[10];
	public GameObject[] hitChara = new GameObject[10];
	/// <summary>
	/// -1 means idle; the first entry sets it to 0 so later entries do not restart the 1.5 s start
	/// timer.
	/// </summary>
	[SerializeField] int pnum = -1;
	[SerializeField] float speed = 1f;
	int skipf = 10;

	void Awake () {
		m_parent = base.transform;
	}

	void OnTriggerEnter(Collider col) {
		if (col.gameObject.CompareTag("Player") || col.gameObject.CompareTag("Character 1") || col.gameObject.CompareTag("Enemy")) {
			int chcnt = CheckChara(col,true);
			if (chcnt != -1) Hits[chcnt]++;
			col.transform.SetParent(m_parent);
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
			int chcnt = CheckChara(col,false);
			if (chcnt == -1) return;
			Hits[chcnt]--;
			if (Hits[chcnt] <= 0) {
				col.transform.SetParent(null);
				hitChara[chcnt] = null;
			}
		}
	}
	public void MoveStart () {
		scnt = 0;
		pnum = 0;
		enabled = true;
		pobj = Instantiate(ParticleManager.Instance.Fire, FireTrm);
		pobj.GetComponent<ParticleSystem>().Play();
	}
	void FixedUpdate () {
		// Moves every physics step; arrival is checked only every 11th step (skipf 10) to save
		// work.
		transform.position = Vector3.MoveTowards( transform.position , this.MovePoints[pnum].position , speed * Time.deltaTime);
		if (scnt == skipf) {
			float distanceSqr = (transform.position - this.MovePoints[pnum].position).sqrMagnitude;
			// Squared distance under 0.05, about 0.22 units, counts as reaching the point.
			if(distanceSqr < 0.05f){
				pnum++;
				// After the last point the script disables itself and resets pnum to -1 so the
				// next boarding starts again.
				if(this.MovePoints.GetLength(0) <= pnum) {
					enabled = false;
					pnum = -1;
					if (pobj != null) Destroy(pobj);
				}
			}
			scnt = 0;
		} else {
			scnt++;
		}
	}
	private int CheckChara(Collider col,bool bl) {
		int chcnt = -1;
		for(int i=0; i<Hits.GetLength(0); i++) {
			if(hitChara[i] == col.gameObject) return i;
			if (chcnt < 0 && hitChara[i] == null) chcnt = i;
		}
		// With all 10 slots full chcnt stays -1 and the rider gets no slot.
		if (bl && chcnt >= 0){
			hitChara[chcnt] = col.gameObject;
			return chcnt;
		}
		return -1;
	}
}
