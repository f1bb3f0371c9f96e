/*
 * Spawns enemy clones in named places from one inactive template, YakuzaObj, and clears them away
 * again. Start hides the template, the boss and the Rouya group, and two seconds later
 * MakeYakuzaPatrol places two patrol clones. After that, the player entering this trigger or a
 * call to Yakuza_SetActive runs the MakeMob coroutine. MakeMob changes the template's AI settings,
 * clones it into the shared DestroyObj array counted by ObjCnt, and restores the template at the
 * end. DestroyMob, DestroyAI and YakuzaAIChangeToAttacker then work on that array, and Reset
 * reopens the office and boss-room waves, which otherwise spawn only once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Opsive.ThirdPersonController;
using RootMotion.FinalIK;

public class YakuzaEventManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so it is in place before any Start method runs.
	/// </summary>
	public static YakuzaEventManager Instance;

	public GameObject YakuzaObj;
	public GameObject KumityouObj;
	public GameObject[] YakuzaObj_Rouya;

	public Transform[] SpawnPointOut,SpawnPointGenkan,SpawnPointHiroma,SpawnPointJimusyo,SpawnPointRouya,SpawnPointKumityouShitsu;

	public GameObject SetYakuzaSit1,SetYakuzaSit2,SetYakuzaSit3;

	Transform YakuzaParent;
	/// <summary>
	/// Holds clones in spawn order from index 0 up to ObjCnt, so the first null entry marks the end
	/// of the live list for DestroyAI and YakuzaAIChangeToAttacker.
	/// </summary>
	[System.NonSerialized]
	public GameObject[] DestroyObj = new GameObject[50];

	public enum Place : int {
		Out,Genkan,Hiroma,Jimusyo,Rouya,Kumityo
	}
	[System.NonSerialized]
	public bool EnterKumityoShitsu;
	/// <summary>
	/// Turns true when the office wave has spawned; only Reset clears it, as it does for
	/// EnterKumityoShitsu.
	/// </summary>
	bool EnterJimusyo;
	private Health m_HealthKumityo;
	/// <summary>
	/// Next free index in DestroyObj; only DestroyMob sets it back to 0.
	/// </summary>
	int ObjCnt = 0;
	/// <summary>
	/// True while WeaponYakuzaRespawnStart runs, so a second call cannot start an overlapping pass.
	/// </summary>
	bool WeaponRespawnBegin = false;

	public GameObject[] YakuzaWeapons;

	void Awake() {
		Instance = this;
	}

	void Start () {
		// The boss's parent becomes the parent of every clone.
		YakuzaParent = KumityouObj.transform.parent;
		KumityouObj.SetActive(false);
		YakuzaRouya_SetActive(false);
		m_HealthKumityo = KumityouObj.GetComponent<Health>();
		YakuzaObj.SetActive(false);
		Invoke("MakeYakuzaPatrol", 2f);
	}
	//平場巡回員複製
	void MakeYakuzaPatrol() {
		// The name is localized on the template itself, so every later clone, including those made
		// in MakeMob, inherits the localized name.
		Quaternion q = Quaternion.identity;
		Vector3 ori = YakuzaObj.transform.position;
		YakuzaObj.SetActive(true);
		YakuzaObj.GetComponent<CharacterAI>().NavMeshSwitch(true, true);
		YakuzaObj.GetComponent<CharacterStatus>().Name = SingletonMonoBehaviour<Localize>.Instance.FindName(YakuzaObj.GetComponent<CharacterStatus>().Name);
		// Clones are made while the template is active, so they start active. The first sits at
		// the template's position and the second is shifted by +2 on x and +4 on z. They are not
		// stored in DestroyObj, so DestroyMob leaves them in place.
		for (int i=0; i<2; i++) {
			var obj = Instantiate(YakuzaObj, ori, q);
			obj.transform.parent = YakuzaParent;
			ori.x += 2f;
			ori.z += 4f;
			CharacterStatus myStatus = obj.GetComponent<CharacterStatus>();
			myStatus.Name = myStatus.Name + " " + (i+1);
			obj.name = obj.name + " " + (i+1);
		}
		YakuzaObj.SetActive(false);
	}

//平場巡回員の出現条件
	void OnTriggerEnter(Collider other) {
		// Only fires when no wave is live: DestroyObj[0] is null before the first wave or after
		// DestroyMob destroyed it, since Unity's == null is true for destroyed objects, and ObjCnt
		// is back at 0.
		if (other.tag == "Player" && DestroyObj[0] == null && ObjCnt <= 0) {
			Debug.Log("広間の手前Trigger：敵作成 ObjCnt=" + ObjCnt);
			YakuzaObj.GetComponent<CharacterAI>().Patrol = false; //パトロールモードをFalse
			YakuzaObj.GetComponent<CharacterAI>().isMoveMode = CharacterAI.MoveMode.Defend; //追跡モードをDefendに
			// These settings go on the template so the clones copy them; MakeMob sets Patrol back
			// to true and the mode to Goto when it ends.
			YakuzaObj.GetComponent<CharacterAI>().NavMeshSwitch(true, true);

			StartCoroutine("MakeMob",Place.Hiroma);
		}
	}

	IEnumerator MakeMob(Place place) {
		Quaternion q = Quaternion.identity;
		YakuzaObj.SetActive(true);
		// One 0.05 s wait object is reused between clones, spreading the spawns over time.
		WaitForSeconds wait5 = new WaitForSeconds(0.05f);
		if (place == Place.Hiroma) {//広間の場合
			// Each Hiroma point gets five clones, so four points give up to 20 entries; all places
			// share the 50-slot DestroyObj array, and the office and boss room spawn no more once it
			// is full.
			for (int i=0; i<SpawnPointHiroma.GetLength(0); i++) {
				Vector3 Yposition = SpawnPointHiroma[i].position;
				// If CharacterEnemy is inactive, the whole Hiroma wave is skipped.
				if (SystemManager.Instance.CharacterEnemy.activeSelf) {
					for (int j=0; j<5; j++) {
						if (SystemManager.Instance.day == 0 && (i == 2 || i == 3)) {
							//広間出口以外２箇所に生成
						} else {
							// The offset builds up per clone: point 0 at x = 10 gives clones at 8,
							// 6, 4, 2 and 0, while points 1 and 3 move +2 each time. Indices above
							// 3 get no offset, so their clones share one position.
							if (i == 0 || i == 2) Yposition.x -= 2f;
							if (i == 1 || i == 3) Yposition.x += 2f;
							DestroyObj[ObjCnt] = Instantiate(YakuzaObj, Yposition, q);
							DestroyObj[ObjCnt].transform.parent = YakuzaParent;
							//生成後に戦闘モードにする
							DestroyObj[ObjCnt].GetComponent<CharacterAI>().ChangeMoveMode(CharacterAI.MoveMode.Attack);
							DestroyObj[ObjCnt].GetComponent<CharacterAI>().enabled = true;
							DestroyObj[ObjCnt].GetComponent<CharacterStatus>().m_IsRendered.enabled = true;
							DestroyObj[ObjCnt].SetActive(true);
							ObjCnt++;
							yield return wait5;
						}
					}
				}
			}
		}
		// This wave runs once until Reset, needs CharacterEnemy active, and stops early once
		// DestroyObj is full.
		if (place == Place.Jimusyo && !EnterJimusyo && SystemManager.Instance.CharacterEnemy.activeSelf) {//事務所に誰か入ったら事務所ザコ湧かせる
			EnterJimusyo = true;
			for (int i=0; i<SpawnPointJimusyo.GetLength(0) && ObjCnt < DestroyObj.GetLength(0); i++) {
				Vector3 Yposition = SpawnPointJimusyo[i].position;
				DestroyObj[ObjCnt] = Instantiate(YakuzaObj, Yposition, q);
				DestroyObj[ObjCnt].transform.parent = YakuzaParent;
				DestroyObj[ObjCnt].GetComponent<CharacterStatus>().m_IsRendered.enabled = true;
				DestroyObj[ObjCnt].SetActive(true);
				CharacterAI enemyAI = DestroyObj[ObjCnt].GetComponent<CharacterAI>();
				// The target is set to the player character before switching to Attack, so the
				// clones head straight for the player.
				enemyAI.Agent_Target = SystemManager.Instance.m_Character.transform;
				enemyAI.ChangeMoveMode(CharacterAI.MoveMode.Attack);
				enemyAI.enabled = true;
				ObjCnt++;
				yield return wait5;
			}
		}
		// The weapon check runs on every Jimusyo call, even when the office wave itself is
		// skipped.
		if (place == Place.Jimusyo) {//武器配置
			WeaponYakuzaRespawn();
		}
		if (place == Place.Kumityo && !EnterKumityoShitsu) {//組長室に入ったときの武器配置
			EnterKumityoShitsu = true;
			// A boss with zero or less health is first respawned at its start position, then
			// shown.
			if (m_HealthKumityo.CurrentHealth <= 0) {
				KumityouObj.GetComponent<CharacterRespawner>().SpawnStartPosition();
			}
			KumityouObj.SetActive(true);
			CharacterAI kumityoAI = KumityouObj.GetComponent<CharacterAI>();
			kumityoAI.Agent_Target = SystemManager.Instance.m_Character.transform;
			kumityoAI.ChangeMoveMode(CharacterAI.MoveMode.Attack);
			kumityoAI.NavMeshSwitch(true, true);

			for (int i=0; i<SpawnPointKumityouShitsu.GetLength(0) && ObjCnt < DestroyObj.GetLength(0); i++) {
				Vector3 Yposition = SpawnPointKumityouShitsu[i].position;
				DestroyObj[ObjCnt] = Instantiate(YakuzaObj, Yposition, q);
				DestroyObj[ObjCnt].transform.parent = YakuzaParent;
				DestroyObj[ObjCnt].GetComponent<CharacterStatus>().m_IsRendered.enabled = true;
				DestroyObj[ObjCnt].SetActive(true);
				CharacterAI enemyAI = DestroyObj[ObjCnt].GetComponent<CharacterAI>();
				enemyAI.Agent_Target = SystemManager.Instance.m_Character.transform;
				enemyAI.ChangeMoveMode(CharacterAI.MoveMode.Attack);
				enemyAI.enabled = true;
				ObjCnt++;
				yield return wait5;
			}
		}
		// Puts the template back into patrol with Goto and hides it; this runs even when no place
		// branch matched.
		YakuzaObj.GetComponent<CharacterAI>().Patrol = true;
		YakuzaObj.GetComponent<CharacterAI>().ChangeMoveMode(CharacterAI.MoveMode.Goto);
		YakuzaObj.SetActive(false);
		yield break;
	}

	/// <summary>
	/// Ignored while a pass is already running.
	/// </summary>
	public void WeaponYakuzaRespawn() {
		if (WeaponRespawnBegin) {//WeaponYakuzaRespawnStart動き中
			return;
		}
		StartCoroutine(WeaponYakuzaRespawnStart());
	}
	IEnumerator WeaponYakuzaRespawnStart() {
		WeaponRespawnBegin = true;
		WaitForSeconds wait = new WaitForSeconds(0.1f);
		// Each weapon's type comes from a substring of its object name, and ownership comes from
		// the matching SaveGameManager array at index m_CharaNum, where a negative value means not
		// owned. An inactive weapon that is not owned is respawned, and an active one that is
		// owned is hidden. For example, an inactive weapon named with "Pistol" whose HasPistol
		// value is -1 gets Spawn(). A name with none of the keywords is left alone.
		for (int i=0; i<YakuzaWeapons.GetLength(0); i++) {
			if (!YakuzaWeapons[i].activeSelf) {
				if ((YakuzaWeapons[i].name.IndexOf("Katana") >= 0 && SaveGameManager.Instance.HasKatana[SystemManager.Instance.m_CharaNum] < 0) ||
					(YakuzaWeapons[i].name.IndexOf("Pistol") >= 0 && SaveGameManager.Instance.HasPistol[SystemManager.Instance.m_CharaNum] < 0) ||
					(YakuzaWeapons[i].name.IndexOf("Rocket") >= 0 && SaveGameManager.Instance.HasRocketLauncher[SystemManager.Instance.m_CharaNum] < 0) ||
					(YakuzaWeapons[i].name.IndexOf("Shotgun") >= 0 && SaveGameManager.Instance.HasShotGun[SystemManager.Instance.m_CharaNum] < 0) ||
					(YakuzaWeapons[i].name.IndexOf("Assault") >= 0 && SaveGameManager.Instance.HasAssaultRifle[SystemManager.Instance.m_CharaNum] < 0) ||
					(YakuzaWeapons[i].name.IndexOf("Sniper") >= 0 && SaveGameManager.Instance.HasSniperRifle[SystemManager.Instance.m_CharaNum] < 0)
				) { //まだ持ってない銃は復活させる
					YakuzaWeapons[i].GetComponent<Respawner>().Spawn();
				}
			} else {
				if ((YakuzaWeapons[i].name.IndexOf("Katana") >= 0 && SaveGameManager.Instance.HasKatana[SystemManager.Instance.m_CharaNum] >= 0) ||
					(YakuzaWeapons[i].name.IndexOf("Pistol") >= 0 && SaveGameManager.Instance.HasPistol[SystemManager.Instance.m_CharaNum] >= 0) ||
					(YakuzaWeapons[i].name.IndexOf("Rocket") >= 0 && SaveGameManager.Instance.HasRocketLauncher[SystemManager.Instance.m_CharaNum] >= 0) ||
					(YakuzaWeapons[i].name.IndexOf("Shotgun") >= 0 && SaveGameManager.Instance.HasShotGun[SystemManager.Instance.m_CharaNum] >= 0) ||
					(YakuzaWeapons[i].name.IndexOf("Assault") >= 0 && SaveGameManager.Instance.HasAssaultRifle[SystemManager.Instance.m_CharaNum] >= 0) ||
					(YakuzaWeapons[i].name.IndexOf("Sniper") >= 0 && SaveGameManager.Instance.HasSniperRifle[SystemManager.Instance.m_CharaNum] >= 0)
				) { //持っている銃は消す
					YakuzaWeapons[i].SetActive(false);
				}
			}
			// Waits 0.1 s per weapon, so six weapons take about 0.6 s, and during that time
			// WeaponYakuzaRespawn returns at once.
			yield return wait;
		}
		WeaponRespawnBegin = false;
		yield break;
	}

	public void Yakuza_SetActive(Place place) {//Placeで場所を選択してザコ湧き
		// Patrol is turned off on the template before cloning; MakeMob turns it back on at the
		// end.
		YakuzaObj.GetComponent<CharacterAI>().Patrol = false; //パトロールを止める
		StartCoroutine("MakeMob",place);
	}

	//ケマリ組長宅の襲撃
	public void YakuzaRouya_SetActive(bool active){
		for(int i=0; i<YakuzaObj_Rouya.GetLength(0); i++){
			YakuzaObj_Rouya[i].SetActive(active);
		}
	}
//動作終了後敵を破棄する用のScript
	public void DestroyMob() {
		// The entries are not set to null, but once destroyed they compare equal to null, so the
		// OnTriggerEnter check can pass again.
		ObjCnt = 0;
		for (int i=0; i<DestroyObj.GetLength(0); i++) {
			if (DestroyObj[i] != null) {
				// SetActive(false) hides the clone at once; Destroy with a 0 delay removes it
				// later in the same frame.
				DestroyObj[i].SetActive(false);
				GameObject.Destroy(DestroyObj[i],0f);
			}
		}
	}
	/// <summary>
	/// Freezes clones rather than removing them: it sets loopWait to 5000, turns off the Animator
	/// and turns off every child SphereCollider, stopping at the first null entry.
	/// </summary>
	public void DestroyAI() {
		for (int i=0; i<DestroyObj.GetLength(0); i++) {
			if (DestroyObj[i] == null) {
				Debug.Log("DestroyAI="+i);
				break;
			}
			DestroyObj[i].GetComponent<CharacterAI>().loopWait = 5000;
			DestroyObj[i].GetComponent<Animator>().enabled = false;
			SphereCollider[] colliders = DestroyObj[i].GetComponentsInChildren<SphereCollider>();
			foreach (SphereCollider sphere in colliders) {
				sphere.enabled = false;
			}
		}
	}
	public void YakuzaAIChangeToAttackerStart() {
		StartCoroutine("YakuzaAIChangeToAttacker");	
	}

	IEnumerator YakuzaAIChangeToAttacker() {
		WaitForSeconds wait = new WaitForSeconds(0.05f);
		for (int i=0; i<DestroyObj.GetLength(0); i++) {
			if (DestroyObj[i] == null) break;
			
			CharacterAI enemyAI = DestroyObj[i].GetComponent<CharacterAI>();
			// The break ends the whole pass at the first clone that is in Chase or dead, so any
			// clones after it are left unchanged.
			if (enemyAI.isMoveMode == CharacterAI.MoveMode.Chase || enemyAI.gameObject.GetComponent<CharacterHealth>().CurrentHealth <= 0) break;

			enemyAI.Agent_Target = SystemManager.Instance.m_Character.transform;
			enemyAI.ChangeMoveMode(CharacterAI.MoveMode.Attack);
			enemyAI.NavMeshSwitch(true, true);

			yield return wait;
		}
		yield break;
	}
	//ザコ初期化
	public void Reset() {
		// Unity also calls a method with this name in the editor when the component is reset.
		EnterKumityoShitsu = false;
		EnterJimusyo = false;
		Instance.KumityouObj.SetActive(false);
	}

}
