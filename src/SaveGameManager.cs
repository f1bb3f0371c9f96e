/*
 * Saves and restores a Unity game session through ES3 key-value storage, with most keys given a
 * per-slot "_Slot" suffix. On Start it copies a load flag from LoadGameManager and runs Load when
 * the flag is set, then always runs LoadSystem to apply stored settings. Save runs as a coroutine:
 * it gathers character statuses into CStatusList, one per ID, and writes each status and its item
 * list. It also writes the ID list that Load later walks to find them again, then has other
 * managers save and stores weapons, settings, unlocks and the day. Weapon ownership is kept in six
 * per-character int arrays, where -1 means not owned, and these arrays are shared by the save,
 * load, reflect and pickup methods.
 */
using UnityEngine;
using Opsive.ThirdPersonController;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
public class SaveGameManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the instance that woke most recently, and LoadSystem and SaveSystem read the
	/// camera speeds back through it.
	/// </summary>
	public static SaveGameManager Instance;

	public int SaveDataVer=2;
	public int SaveDataVerNow;

	[SerializeField]
	private ItemType[] itemtypes;

	[SerializeField]
	private ItemType[] itemtypesConsumable;

	[SerializeField]
	private GameObject[] HomeWeaponsGirl;

	[SerializeField]
	private GameObject[] HomeWeaponsBoy;

	/// <summary>
	/// Starts with six entries and only the first two true. LoadUnlockChara replaces the whole
	/// array, so after a load its length follows the saved data.
	/// </summary>
	public bool[] Unlock_Chara= new bool[]{true,true,false,false,false,false};
	public bool Unlock_MyCar1WhiteRepair;
	public bool Unlock_MyCar2SportsRepair;

	public float ViewDistance = 140f;
	public int Day = 1;
	public StudentManager.HowMany NumStudent;

	public int KillCnt;
	public bool SkipAI;

	public bool FriendlyFire = true;
	public bool MidnightFog = true;
	public float CameraSpeedX =  0.14f;
	public float CameraSpeedY  =  0.1f;
	public bool EventNotice = true;
	public bool CarInsult = true;

	public bool WeaponColorChange = true;
	public bool ZZZVisible = true;
	public bool LoadFlag;


	/// <summary>
	/// Per-slot "has been saved" flags indexed by Slot, stored under the single key "Saved" with no
	/// slot suffix so all slots share it. With two entries, SaveStart only works for Slot 0 or 1.
	/// </summary>
	public bool[] Saved =new bool[2];

	/// <summary>
	/// Appended to nearly every storage key by SlotStr, so changing it before a call switches which
	/// slot is read or written.
	/// </summary>
	public int Slot;

	/// <summary>
	/// Each array is indexed by character number and holds -1 for not owned, otherwise the amount
	/// from CheckHasWeapon. The katana is stored as 1 when owned.
	/// </summary>
	public int[] HasAssaultRifle; public int[] HasPistol; public int[] HasKatana; public int[] HasShotGun; public int[] HasSniperRifle; public int[] HasRocketLauncher;
	/// <summary>
	/// Awake is the only place these are cleared, and CheckHasWeapon only ever sets them to true.
	/// </summary>
	public bool[] EquipAssaultRifle; public bool[] EquipPistol; public bool[] EquipKatana; public bool[] EquipShotGun; public bool[] EquipSniperRifle; public bool[] EquipRocketLauncher;

	/// <summary>
	/// Five entries per array, one for each ChangeCharacter index 0 to 4 that SaveStart touches.
	/// The loop runs over HasAssaultRifle's length, so all twelve arrays must keep that size.
	/// </summary>
	public void Awake()
	{
		Instance = this;
		HasAssaultRifle		= new int[5]; HasPistol	= new int[5];	HasKatana = new int[5]; HasShotGun = new int[5]; HasSniperRifle = new int[5]; HasRocketLauncher = new int[5];
		EquipAssaultRifle	= new bool[5]; EquipPistol = new bool[5]; EquipKatana = new bool[5]; EquipShotGun = new bool[5]; EquipSniperRifle = new bool[5]; EquipRocketLauncher = new bool[5];
		for(int i=0;i<HasAssaultRifle.GetLength(0);i++)
		{
			HasAssaultRifle[i] = -1; HasPistol[i] = -1; HasKatana[i] = -1; HasShotGun[i] = -1; HasSniperRifle[i] = -1; HasRocketLauncher[i]=-1;
			EquipAssaultRifle[i] = false; EquipPistol[i] = false; EquipKatana[i] = false; EquipShotGun[i] = false; EquipSniperRifle[i] = false; EquipRocketLauncher[i] = false;
		}

	}
	/// <summary>
	/// Start runs after every Awake in the scene, so this and the other managers' Instance fields
	/// are already set here.
	/// </summary>
	void Start()
	{
		if(SettingManager.Instance.JoystickSetFlag && SystemManager.Instance!=null && SettingManager.Instance.JoystickON)
			SystemManager.Instance.CF2_LookJoySickONOFF(true);
		SaveDataVerNow=1;
		// The copied flag decides whether per-slot character data is restored before the settings
		// that LoadSystem always applies.
		LoadFlag=LoadGameManager.Instance.LoadFlag;
		if(LoadFlag) Load ( );
		LoadSystem();

		// Invoke finds the method by its name, so renaming MesWeaponHimawariInvoke silently stops
		// the hint. The one-second delay is skipped on iPhone, where no hint is scheduled.
		if(Application.platform!=RuntimePlatform.IPhonePlayer)
			Invoke("MesWeaponHimawariInvoke", 1f);

		SkipAI=true;
	}
	private void MesWeaponHimawariInvoke()
	{
		// The hint is posted only when StudentManager's WeaponShopCheck returns false and the
		// active character's PickupItem ability is enabled, and it then stays on screen for 3
		// extra seconds.
		if(StudentManager.Instance!=null && !StudentManager.Instance.WeaponShopCheck() && SystemManager.Instance!=null && SystemManager.Instance.m_Character.GetComponent<Opsive.ThirdPersonController.Abilities.PickupItem>().enabled)
			{
				SystemManager.Instance.MessageAdd(Localize.Instance.FindKey("想要获得武器就去【山口组】吧！  [菜单]→[场景传送]"));
				SystemManager.Instance.MessageTimePlus(3f);
			}
	}

	/// <summary>
	/// Returns at once while the coroutine does the work. Pass TimeReturn as true when time was
	/// paused, so that timeScale goes back to 1 once saving is done.
	/// </summary>
	public void Save(bool TimeReturn=false)
	{
		StartCoroutine (this.SaveStart(TimeReturn));
	}

	IEnumerator SaveStart(bool TimeReturn=false)
	{
		CanvasSystemMassageManager.Instance.Show(Localize.Instance.FindKey("セーブ中"),10f);
		// Waiting one frame lets the in-progress message draw before the writes below, which all
		// run in the same frame.
		yield return null;

		Saved[Slot]=true;
		// Slots 0 and 1 are used without a null check, so both must exist. Slots 2 to 4 are
		// optional.
		AddWaitSaveStatus(SystemManager.Instance.ChangeCharacter[0].GetComponent<CharacterStatus>());
		AddWaitSaveStatus(SystemManager.Instance.ChangeCharacter[1].GetComponent<CharacterStatus>());
		if(SystemManager.Instance.ChangeCharacter[2]!=null) AddWaitSaveStatus(SystemManager.Instance.ChangeCharacter[2].GetComponent<CharacterStatus>());
		if(SystemManager.Instance.ChangeCharacter[3]!=null) AddWaitSaveStatus(SystemManager.Instance.ChangeCharacter[3].GetComponent<CharacterStatus>());
		if(SystemManager.Instance.ChangeCharacter[4]!=null) AddWaitSaveStatus(SystemManager.Instance.ChangeCharacter[4].GetComponent<CharacterStatus>());


		// StatusIDs[i] mirrors CStatusList[i]. Load reads this array back to learn which
		// characters have a saved status in this slot.
		int[] StatusIDs=new int[CStatusList.Count];
		string DebugStr="SavedStatus Log ";
		if(CStatusList!=null && CStatusList.Count>0)
			for(int i=0;i<CStatusList.Count;i++)
			{
				SaveStatus(CStatusList[i]);

				StatusIDs[i]=CStatusList[i].ID;

				DebugStr+=StatusIDs[i]+"  ";
			}
		Debug.Log(DebugStr);

		ES3.Save<bool[]> ("Saved",Saved);
		// Written after every status, so each ID in the list already has its own "CharacterStatus"
		// key.
		ES3.Save<int[]> ("SavedStatus"+SlotStr(),StatusIDs);



		// These managers save under keys of their own.
		MoneyActiveManager.Instance.Save() ;
		PickupItemActiveManager.Instance.Save();
		TrophyManager.Instance.Save();
		// Only the active character's weapons are written, at the index GetPlayerNum returns. The
		// other characters' weapon keys keep whatever was stored before.
		SaveHasWeapon (SystemManager.Instance.m_Character.GetComponent<Opsive.ThirdPersonController.Inventory>(), SystemManager.Instance.GetPlayerNum(SystemManager.Instance.m_Character));

		// Nothing yields after this, so the settings and day writes below still finish in the same
		// frame as this message.
		CanvasSystemMassageManager.Instance.Show(Localize.Instance.FindKey("セーブ完了"),1f);
		SaveSystem();

		SaveGameStatus();
		if(TimeReturn)
			Time.timeScale=1f;

		yield break;


	}

	/// <summary>
	/// Restores in two passes. The first applies saved values to each live ChangeCharacter by its
	/// own ID. The second walks the stored ID list, matches each ID to a scene character and
	/// restores it too. Each character found in the second pass joins CStatusList, so the next Save
	/// writes it again. Trophies and the day are loaded last.
	/// </summary>
	public void Load()
	{
		Debug.Log("セーブデータロード");
		string strKey="Saved";
		if(ES3.KeyExists(strKey))
			Saved = ES3.Load<bool[]> (strKey);

		for(int i=0;i<SystemManager.Instance.ChangeCharacter.GetLength(0);i++)
		{
			if(SystemManager.Instance.ChangeCharacter[i]==null)
				continue;

			CharacterStatus cst = SystemManager.Instance.ChangeCharacter[i].GetComponent<CharacterStatus> ();
			int ID = cst.ID;

			// LoadStatus returns a separate deserialized CharacterStatus. Its values go onto the
			// live component through DeepCopy, and its GameObject is destroyed at the end of the
			// loop so it does not stay in the scene.
			CharacterStatus savedStatus = LoadStatus (ID);

			if (savedStatus != null) cst.DeepCopy (savedStatus);

			List<ItemSub> its=LoadStatusItems(ID);
			// A null result means the key is missing, and the scene's items are then kept.
			if(its!=null) cst.items = its;

			// Only a shield above 100 is pushed into Health and CharacterHealth. At 100 or below
			// those components keep their values.
			if(cst.SieldMax>100)
			{
				cst.GetComponent<Health> ().SetShieldAmount ( cst.SieldMax);
				cst.GetComponent<CharacterHealth> ().SetMaxShield ( cst.SieldMax);
			}
			if(savedStatus!=null)Destroy(savedStatus.gameObject);
		}

		int[] SavedStatusIDs=null;
		strKey="SavedStatus"+SlotStr ();
		if(ES3.KeyExists(strKey))
			SavedStatusIDs = ES3.Load<int[]> (strKey);

		// The first pass already restored these two characters, so the second pass skips their
		// IDs.
		int[] PlayerIDs=new int[]{SystemManager.Instance.ChangeCharacter[0].GetComponent<CharacterStatus>().ID, SystemManager.Instance.ChangeCharacter[1].GetComponent<CharacterStatus>().ID };
		bool PlayerIDsCheck=false;
		if(SavedStatusIDs!=null)
		{
			for(int i=0;i<SavedStatusIDs.GetLength(0);i++)
			{
				Debug.Log("0 SavedStatus["+i+"]="+SavedStatusIDs[i]);
				CharacterStatus cst=null;
				// IDs of 100 and above name single characters through this fixed table. An ID the
				// table does not list, such as 102, leaves cst null and is skipped below. IDs 113,
				// 114, 119 and 131 set Sex to 1 before the saved values are applied.
				if(SavedStatusIDs[i]>=100)
				{
					if(SavedStatusIDs[i]==100)
						cst=SystemManager.Instance.ChangeCharacter[2].GetComponent<CharacterStatus>();
					else if(SavedStatusIDs[i]==101)
						cst=StudentManager.Instance.MobOthers[3].GetComponent<CharacterStatus>();
					else if(SavedStatusIDs[i]==105)
						cst=StudentManager.Instance.MobOthers[4].GetComponent<CharacterStatus>();

					else if(SavedStatusIDs[i]==111)
						cst=StudentManager.Instance.Teacher_Kyoto.GetComponent<CharacterStatus>();
					else if(SavedStatusIDs[i]==112)
						cst=StudentManager.Instance.Teacher_Kokugo.GetComponent<CharacterStatus>();
					else if(SavedStatusIDs[i]==113)
					{
						cst=StudentManager.Instance.Teacher_Eigo.GetComponent<CharacterStatus>();
						cst.Sex=1;
					}
					else if(SavedStatusIDs[i]==114)
					{
						cst=StudentManager.Instance.Teacher_Sugaku.GetComponent<CharacterStatus>();
						cst.Sex=1;
					}
					else if(SavedStatusIDs[i]==115)
					{
						cst=StudentManager.Instance.Teacher_Rika.GetComponent<CharacterStatus>();
					}
					else if(SavedStatusIDs[i]==116)
					{
						cst=StudentManager.Instance.Teacher_Kateika.GetComponent<CharacterStatus>();
					}
					else if(SavedStatusIDs[i]==118)
					{
						cst=StudentManager.Instance.Teacher_PC.GetComponent<CharacterStatus>();
					}
					else if(SavedStatusIDs[i]==119)
					{
						cst=StudentManager.Instance.Teacher_Ongaku.GetComponent<CharacterStatus>();
						cst.Sex=1;
					}
					else if(SavedStatusIDs[i]==120)
					{
						cst=StudentManager.Instance.Teacher_TaiikuMan1.GetComponent<CharacterStatus>();
					}
					else if(SavedStatusIDs[i]==122)
					{
						cst=StudentManager.Instance.Teacher_TaiikuWoMan1.GetComponent<CharacterStatus>();
					}
					else if(SavedStatusIDs[i]==124)
					{
						cst=StudentManager.Instance.Teacher_Kokugo2.GetComponent<CharacterStatus>();
					}


					else if(SavedStatusIDs[i]==127)
						cst=StudentManager.Instance.MobOthers[6].GetComponent<CharacterStatus>();


					else if(SavedStatusIDs[i]==128)
						cst=StudentManager.Instance.Clerks[12].GetComponent<CharacterStatus>();



					else if(SavedStatusIDs[i]==130)
						cst=StudentManager.Instance.MobOthers[0].GetComponent<CharacterStatus>();
					else if(SavedStatusIDs[i]==131)
					{
						cst=StudentManager.Instance.MobOthers[1].GetComponent<CharacterStatus>();
						cst.Sex=1;
					}
					else if(SavedStatusIDs[i]==134)
						cst=StudentManager.Instance.Clerks[11].GetComponent<CharacterStatus>();
					else if(SavedStatusIDs[i]==135)
						cst=StudentManager.Instance.Polices[0].GetComponent<CharacterStatus>();
					else if(SavedStatusIDs[i]==136)
						cst=StudentManager.Instance.Polices[1].GetComponent<CharacterStatus>();
					else if(SavedStatusIDs[i]==138)
						cst=StudentManager.Instance.Clerks[3].GetComponent<CharacterStatus>();
					else if(SavedStatusIDs[i]==140)
						cst=StudentManager.Instance.MobOthers[5].GetComponent<CharacterStatus>();
					else if(SavedStatusIDs[i]==141)
						cst=StudentManager.Instance.Clerks[7].GetComponent<CharacterStatus>();
					else if(SavedStatusIDs[i]==142)
						cst=StudentManager.Instance.Clerks[9].GetComponent<CharacterStatus>();
					else if(SavedStatusIDs[i]==143)
						cst=StudentManager.Instance.Clerks[6].GetComponent<CharacterStatus>();
					else if(SavedStatusIDs[i]==144)
						cst=SystemManager.Instance.ChangeCharacter[4].GetComponent<CharacterStatus>();
					else if(SavedStatusIDs[i]==145)
						cst=StudentManager.Instance.Clerks[2].GetComponent<CharacterStatus>();
					else if(SavedStatusIDs[i]==146)
						cst=StudentManager.Instance.Clerks[0].GetComponent<CharacterStatus>();
					else if(SavedStatusIDs[i]==147)
						cst=StudentManager.Instance.Clerks[1].GetComponent<CharacterStatus>();
					else if(SavedStatusIDs[i]==148)
						cst=StudentManager.Instance.Clerks[5].GetComponent<CharacterStatus>();
					else if(SavedStatusIDs[i]==149)
						cst=StudentManager.Instance.Clerks[8].GetComponent<CharacterStatus>();
				}
				else 
				{
					// IDs below 100 are students, unless they match a player ID.
					for(int k=0;k<PlayerIDs.GetLength(0);k++)
					{
						if(SavedStatusIDs[i]==PlayerIDs[k])
						{
							PlayerIDsCheck=true;
							break;
						}
					}
					if(!PlayerIDsCheck)
					{
						// Each class holds 16 IDs in order, and the offsets reflect that. If
						// GetClassroomFromID returns 21 for ID 35, the index is 35-1-32 = 2. A
						// class number not listed here leaves cst null.
						int classN=StudentManager.Instance.GetClassroomFromID(SavedStatusIDs[i]);
						if(classN==11)
							cst=StudentManager.Instance.Students1_1[SavedStatusIDs[i]-1].GetComponent<CharacterStatus>();
						if(classN==12)
							cst=StudentManager.Instance.Students1_2[SavedStatusIDs[i]-1-16].GetComponent<CharacterStatus>();
						if(classN==21)
							cst=StudentManager.Instance.Students2_1[SavedStatusIDs[i]-1-32].GetComponent<CharacterStatus>();
						if(classN==22)
							cst=StudentManager.Instance.Students2_2[SavedStatusIDs[i]-1-48].GetComponent<CharacterStatus>();
						if(classN==31)
							cst=StudentManager.Instance.Students3_1[SavedStatusIDs[i]-1-64].GetComponent<CharacterStatus>();
						if(classN==32)
							cst=StudentManager.Instance.Students3_2[SavedStatusIDs[i]-1-80].GetComponent<CharacterStatus>();

					}
					else
					{
						// The flag is reset before moving on, so the next ID starts the player
						// check fresh.
						PlayerIDsCheck=false;
						continue;
					}
				}
				// Reached for table gaps, unmatched class numbers and any ID with no scene
				// character.
				if(cst==null)
				{
					Debug.Log("SaveGameManager Load Status該当がありません");
					continue;
				}


				Debug.Log("SavedStatus["+i+"]="+SavedStatusIDs[i]+cst.Name);
				CharacterStatus savedStatus = LoadStatus (cst.ID);
				if (savedStatus != null) {
					cst.DeepCopy (savedStatus);
				}
				List<ItemSub> its=LoadStatusItems(cst.ID);
				if(its!=null) cst.items = its;

				// Adding the character here lets a later Save write its status and ID again, even
				// if AddWaitSaveStatus never saw it.
				CStatusList.Add(cst);

				if(savedStatus!=null)Destroy(savedStatus.gameObject);
			}
		}

		// Trophies and the day load after the characters. LoadSystem runs separately from Start.
		TrophyManager.Instance.Load();
		LoadGameStatus();
	}

	/// <summary>
	/// Slot 1 gives "_Slot1", the suffix added to slot-specific keys.
	/// </summary>
	public string SlotStr()
	{
		return "_Slot"+Slot;
	}
	/// <summary>
	/// Character 2 in slot 1 gives "_Chara2_Slot1", so weapon keys are separate per character and
	/// per slot.
	/// </summary>
	private string GetKeyOption(int Cnum)
	{
		return "_Chara"+Cnum+SlotStr();
	}
	/// <summary>
	/// Refreshes the arrays from the live inventory first, so the six stored ints match what the
	/// character holds now. Equip flags are not stored.
	/// </summary>
	public void SaveHasWeapon(Inventory inv ,int CharaNum)
	{
		string strKey = GetKeyOption (CharaNum);

		CheckHasWeapon (inv , CharaNum);

		ES3.Save<int> ("HasAssaultRifle"+strKey,HasAssaultRifle[CharaNum]);
		ES3.Save<int> ("HasPistol"+strKey,HasPistol[CharaNum]);
		ES3.Save<int> ("HasKatana"+strKey,HasKatana[CharaNum]);
		ES3.Save<int> ("HasShotGun"+strKey,HasShotGun[CharaNum]);
		ES3.Save<int> ("HasSniperRifle"+strKey,HasSniperRifle[CharaNum]);
		ES3.Save<int> ("HasRocketLauncher"+strKey,HasRocketLauncher[CharaNum]);

		Debug.Log("HasAssaultRifle["+CharaNum+"]"+HasAssaultRifle[CharaNum]+" SaveName=HasAssaultRifle"+strKey);
	}

	/// <summary>
	/// Finds weapons by substring in the item type's name. The amount is the sum of GetItemCount
	/// with false and with true, and the katana is fixed at 1. A weapon missing from the inventory
	/// keeps its earlier array value, because nothing here sets -1.
	/// </summary>
	public void CheckHasWeapon(Inventory inv,int CharaNum)
	{

		List<ItemType> itemtype = new List<ItemType>();
		// GetAvailableItems fills the list passed by ref.
		inv.GetAvailableItems(ref itemtype);
		for(int i=0;i<itemtype.Count;i++)
		{
			if(inv.GetItemCount(itemtype[i])>=0)
			{
				if(itemtype[i].name.IndexOf("AssaultRifle")>=0)
				{
					EquipAssaultRifle[CharaNum]=true;
					HasAssaultRifle[CharaNum]=inv.GetItemCount(itemtype[i],false)+inv.GetItemCount(itemtype[i],true);
				}
				if(itemtype[i].name.IndexOf("Pistol")>=0)
				{
					EquipPistol[CharaNum]=true;
					HasPistol[CharaNum]=inv.GetItemCount(itemtype[i],false)+inv.GetItemCount(itemtype[i],true);
				}
				if(itemtype[i].name.IndexOf("Katana")>=0)
				{
					EquipKatana[CharaNum]=true;
					HasKatana[CharaNum]=1;
				}
				// The match is case-sensitive, so the item name must contain "Shotgun" with a
				// lowercase g, unlike the field name.
				if(itemtype[i].name.IndexOf("Shotgun")>=0)
				{
					EquipShotGun[CharaNum]=true;
					HasShotGun[CharaNum]=inv.GetItemCount(itemtype[i],false)+inv.GetItemCount(itemtype[i],true);
				}
				if(itemtype[i].name.IndexOf("SniperRifle")>=0)
				{
					EquipSniperRifle[CharaNum]=true;
					HasSniperRifle[CharaNum]=inv.GetItemCount(itemtype[i],false)+inv.GetItemCount(itemtype[i],true);
				}
				if(itemtype[i].name.IndexOf("RocketLauncher")>=0)
				{
					EquipRocketLauncher[CharaNum]=true;
					HasRocketLauncher[CharaNum]=inv.GetItemCount(itemtype[i],false)+inv.GetItemCount(itemtype[i],true);
				}
			}
		}
	}

	//武器屋への道が開かれているか
	public bool CheckWeaponShop()
	{
		// True once any character owns any gun. The katana is not counted.
		for(int i=0;i<HasAssaultRifle.GetLength(0);i++)
			if(HasAssaultRifle[i]>=0||HasPistol[i]>=0||HasShotGun[i]>=0||HasSniperRifle[i]>=0||HasRocketLauncher[i]>=0) return true;
		return false;
	}



	/// <summary>
	/// A missing key keeps the current value, which is -1 from Awake on a fresh run. Each owned
	/// weapon and its ammo are then given to the inventory with the same count. After that,
	/// CheckHasWeapon reads the inventory back, which sets the Equip flags and can replace the
	/// loaded numbers with what the inventory reports.
	/// </summary>
	public void LoadHasWeapon(int CharaNum)
	{
		string strKey = GetKeyOption (CharaNum);
		string strKeyTemp="";

		strKeyTemp="HasAssaultRifle"+strKey;
		if(ES3.KeyExists(strKeyTemp))
			HasAssaultRifle[CharaNum] = ES3.Load<int>(strKeyTemp);
		strKeyTemp="HasPistol"+strKey;
		if(ES3.KeyExists(strKeyTemp))
			HasPistol[CharaNum]	= ES3.Load<int>(strKeyTemp);
		strKeyTemp="HasKatana"+strKey;
		if(ES3.KeyExists(strKeyTemp))
			HasKatana[CharaNum]	= ES3.Load<int>(strKeyTemp);
		strKeyTemp="HasShotGun"+strKey;
		if(ES3.KeyExists(strKeyTemp))
			HasShotGun[CharaNum]	= ES3.Load<int>(strKeyTemp);
		strKeyTemp="HasSniperRifle"+strKey;
		if(ES3.KeyExists(strKeyTemp))
			HasSniperRifle[CharaNum]= ES3.Load<int>(strKeyTemp);
		strKeyTemp="HasRocketLauncher"+strKey;
		if(ES3.KeyExists(strKeyTemp))
			HasRocketLauncher[CharaNum]	= ES3.Load<int>(strKeyTemp);

		// ChangeCharacter[CharaNum] must exist, because it is used without a null check.
		Inventory inv = SystemManager.Instance.ChangeCharacter[CharaNum].GetComponent<Inventory>();
		int amoCount = HasPistol[CharaNum];
		if(amoCount>=0)
		{
			inv.PickupItem (WeaponManager.Instance.Pistol.ID, amoCount,false,true);
			inv.PickupItem (WeaponManager.Instance.PistolBullet.ID, amoCount,false,true);
		}
		amoCount = HasAssaultRifle[CharaNum];
		if(amoCount>=0)
		{
			inv.PickupItem (WeaponManager.Instance.AssaultRifle.ID, amoCount,false,true);
			inv.PickupItem (WeaponManager.Instance.AssaultRifleBullet.ID, amoCount,false,true);
		}
		amoCount = HasShotGun[CharaNum];
		if(amoCount>=0)
		{
			inv.PickupItem (WeaponManager.Instance.Shotgun.ID, amoCount,false,true);
			inv.PickupItem (WeaponManager.Instance.ShotgunBullet.ID, amoCount,false,true);
		}
		amoCount = HasSniperRifle[CharaNum];
		if(amoCount>=0)
		{
			inv.PickupItem (WeaponManager.Instance.SniperRifle.ID, amoCount,false,true);
			inv.PickupItem (WeaponManager.Instance.SniperRifleBullet.ID, amoCount,false,true);
		}
		amoCount = HasRocketLauncher[CharaNum];
		if(amoCount>=0)
		{
			inv.PickupItem (WeaponManager.Instance.RocketLauncher.ID, amoCount,false,true);
			inv.PickupItem (WeaponManager.Instance.RocketLauncherBullet.ID, amoCount,false,true);
		}
		amoCount = HasKatana[CharaNum];
		if(amoCount>=0)
		{
			inv.PickupItem (WeaponManager.Instance.Katana.ID, amoCount,false,true);
		}
		CheckHasWeapon(inv,CharaNum);
		SystemSettingManager.Instance.SetWeaponColorMaterial(WeaponColorChange);
	}

	/// <summary>
	/// Schedules WeaponReflect one second later for whichever character is active at that moment.
	/// The call is found by method name.
	/// </summary>
	public void WeaponReflectAfter(float f)
	{
		Invoke("WeaponReflectInvoke",1f);
	}
	private void WeaponReflectInvoke()
	{
		// m_CharaNum is read when the Invoke fires, not when it was scheduled.
		WeaponReflect(SystemManager.Instance.m_CharaNum);
	}

	/// <summary>
	/// Hands the character the weapons and ammo the arrays already hold, without reading storage,
	/// then re-reads the inventory as LoadHasWeapon does.
	/// </summary>
	public void WeaponReflect(int CharaNum)
	{
		Inventory inv = SystemManager.Instance.ChangeCharacter[CharaNum].GetComponent<Inventory>();
		Debug.Log("WeaponReflect HasRocketLauncher["+CharaNum+"]"+HasRocketLauncher[CharaNum]+" name="+SystemManager.Instance.ChangeCharacter[CharaNum].name);
		int amoCount = HasPistol[CharaNum];
		if(amoCount>=0)
		{
			inv.PickupItem (WeaponManager.Instance.Pistol.ID, amoCount,false,true);
			inv.PickupItem (WeaponManager.Instance.PistolBullet.ID, amoCount,false,true);
		}
		amoCount = HasAssaultRifle[CharaNum];
		if(amoCount>=0)
		{
			inv.PickupItem (WeaponManager.Instance.AssaultRifle.ID, amoCount,false,true);
			inv.PickupItem (WeaponManager.Instance.AssaultRifleBullet.ID, amoCount,false,true);
		}
		amoCount = HasShotGun[CharaNum];
		if(amoCount>=0)
		{
			inv.PickupItem (WeaponManager.Instance.Shotgun.ID, amoCount,false,true);
			inv.PickupItem (WeaponManager.Instance.ShotgunBullet.ID, amoCount,false,true);
		}
		amoCount = HasSniperRifle[CharaNum];
		if(amoCount>=0)
		{
			inv.PickupItem (WeaponManager.Instance.SniperRifle.ID, amoCount,false,true);
			inv.PickupItem (WeaponManager.Instance.SniperRifleBullet.ID, amoCount,false,true);
		}
		amoCount = HasRocketLauncher[CharaNum];
		if(amoCount>=0)
		{
			inv.PickupItem (WeaponManager.Instance.RocketLauncher.ID, amoCount,false,true);
			inv.PickupItem (WeaponManager.Instance.RocketLauncherBullet.ID, amoCount,false,true);
		}
		amoCount = HasKatana[CharaNum];
		if(amoCount>=0)
		{
			inv.PickupItem (WeaponManager.Instance.Katana.ID, amoCount,false,true);
		}
		CheckHasWeapon(inv,CharaNum);
		if(SystemSettingManager.Instance!=null)
			SystemSettingManager.Instance.SetWeaponColorMaterial(WeaponColorChange);
	}
	/// <summary>
	/// Each object needs an ItemPickup with at least one item, and only its first item's type name
	/// is checked. An owned weapon sets the pickup amount to the stored count, while a weapon that
	/// is not owned hides the object. The katana is only hidden, never given an amount.
	/// </summary>
	private void HomeWeaponSet(GameObject[] obj,int CharaNum)
	{
		for(int i=0;i<obj.GetLength(0);i++)
		{
			ItemPickup ip = obj[i].GetComponent<ItemPickup>();
			if(ip.ItemList[0].ItemType.name.IndexOf("AssaultRifle")>=0)
			{
				Debug.Log("HasAssaultRifle["+CharaNum+"]="+HasAssaultRifle[CharaNum]);
				if(HasAssaultRifle[CharaNum]>=0)
				{
					ip.SetAmount(HasAssaultRifle[CharaNum]);
				}
				else
				{
					obj[i].SetActive(false);
					Debug.Log("HasAssaultRifle false "+CharaNum);
				}
			}
			if(ip.ItemList[0].ItemType.name.IndexOf("Pistol")>=0)
			{
				Debug.Log("HasPistol["+CharaNum+"]="+HasPistol[CharaNum]);
				if(HasPistol[CharaNum]>=0)
				{
					ip.SetAmount(HasPistol[CharaNum]);
				}
				else
				{
					obj[i].SetActive(false);
				}
			}
			if(ip.ItemList[0].ItemType.name.IndexOf("Shotgun")>=0)
			{
				if(HasShotGun[CharaNum]>=0)
				{
					ip.SetAmount(HasShotGun[CharaNum]);
				}
				else
				{
					obj[i].SetActive(false);
				}
			}
			if(ip.ItemList[0].ItemType.name.IndexOf("SniperRifle")>=0)
			{
				if(HasSniperRifle[CharaNum]>=0)
				{
					ip.SetAmount(HasSniperRifle[CharaNum]);
				}
				else
				{
					obj[i].SetActive(false);
				}
			}
			if(ip.ItemList[0].ItemType.name.IndexOf("RocketLauncher")>=0)
			{
				if(HasRocketLauncher[CharaNum]>=0)
				{
					ip.SetAmount(HasRocketLauncher[CharaNum]);
				}
				else
				{
					obj[i].SetActive(false);
				}
			}
			if(ip.ItemList[0].ItemType.name.IndexOf("Katana")>=0)
			{
				if(HasKatana[CharaNum]<0)
				{
					obj[i].SetActive(false);
				}
			}

		}
	}
	/// <summary>
	/// The characters SaveStart will write, filled by AddWaitSaveStatus and by Load. No code in
	/// this class clears it.
	/// </summary>
	List<CharacterStatus> CStatusList=new List<CharacterStatus>();
	/// <summary>
	/// Ignores ID -1. If a status with the same ID is already listed, the new one is dropped,
	/// unless the listed one has been destroyed. In that case the old entry is removed and the new
	/// one is added below.
	/// </summary>
	public void AddWaitSaveStatus(CharacterStatus cst)
	{
		if(cst.ID==-1)return;
		for(int i=0;i<CStatusList.Count;i++)
		{
			if(CStatusList[i].ID == cst.ID)
			{
				
				// && binds tighter than ||, so the entry is replaced when it is null, or when its
				// GameObject is gone while the incoming one still exists.
				if(CStatusList[i]==null || CStatusList[i].gameObject==null && cst.gameObject!=null)
				{
					CStatusList.RemoveAt(i);
					break;
				}
				return;
			}
		}
		CStatusList.Add(cst);
	}
	/// <summary>
	/// Writes two keys. For ID 35 in slot 0 they are "CharacterStatus35_Slot0" and
	/// "CharacterStatus_items35_Slot0", which LoadStatus and LoadStatusItems rebuild the same way.
	/// </summary>
	public void SaveStatus( CharacterStatus cstatus)
	{
		// Every ID -1 status would share one key, so such statuses are refused.
		if(cstatus.ID == -1)
		{
			Debug.LogError("ID=-1 キーの判別ができなくなるからセーブしません");
			return;
		}

		ES3.Save<CharacterStatus> ("CharacterStatus"+cstatus.ID+SlotStr(), cstatus);

		string str = "CharacterStatus_items"+cstatus.ID+SlotStr();
		ES3.Save<List < ItemSub >> ( str, cstatus.items);
		Debug.Log("EasySave2 Save CharacterStatus_items"+cstatus.ID+SlotStr()+" Arm "+cstatus.ArmStrength+" "+cstatus.Name+" gobj="+cstatus.gameObject.name+cstatus.tag);

	}
	/// <summary>
	/// Returns null for ID -1 or a missing key, and callers then keep the live component's values.
	/// </summary>
	public CharacterStatus LoadStatus(int cID)
	{

		if(cID == -1)
		{
			Debug.LogError("ID=-1 はセーブしてません");
			return null;
		}

		string strKey = "CharacterStatus"+cID + SlotStr ();
		Debug.Log("EasySave2 Load "+strKey);
		if(ES3.KeyExists(strKey))
			return ES3.Load<CharacterStatus>(strKey);
		else
			return null;


	}
	public List<ItemSub> LoadStatusItems(int cID)
	{
		if(cID == -1)
		{
			Debug.LogError("ID=-1 はセーブしてません");
			return null;
		}
		string str = "CharacterStatus_items"+cID + SlotStr ();
		Debug.Log("EasySave2 Load "+str);
		// A missing key returns null, so callers leave cst.items as the scene holds them.
		if(!ES3.KeyExists(str))
			return null;
		// Each saved item is swapped for a fresh instance of the ItemManager template with the
		// same Name. If several templates match, the last one wins. An item whose name matches no
		// template keeps its deserialized object.
		List<ItemSub> items= ES3.Load<List < ItemSub >>(str);
		for(int i=0;i<items.Count;i++)
		{

			for(int k=0;k<ItemManager.Instance.itemsubs.GetLength(0);k++)
				if(items[i].Name==ItemManager.Instance.itemsubs[k].Name)
					items[i]=(ItemSub)UnityEngine.Object.Instantiate(ItemManager.Instance.itemsubs[k]);
		}
		return items;

	}


	/// <summary>
	/// Settings are written only when SystemManager exists, but the unlock array is always saved.
	/// </summary>
	public void SaveSystem()
	{
		if(SystemManager.Instance!=null)
		{
			ES3.Save<float>( "DisplayDistance"+SlotStr(), SystemManager.DisplayDistance);
			ES3.Save<StudentManager.HowMany>( "NumberOfStudents"+SlotStr(), StudentManager.Instance.NumberOfStudents);

			ES3.Save<bool> ("CF2_LookJoyStickON"+SlotStr(),SystemManager.Instance.CF2_LookJoyStickON);
			Debug.Log("Save CF2_LookJoyStickON"+SystemManager.Instance.CF2_LookJoyStickON);
			ES3.Save<float>( "CameraSpeedX"+SlotStr(),Instance.CameraSpeedX);
			ES3.Save<float>( "CameraSpeedY"+SlotStr(),Instance.CameraSpeedY);
			ES3.Save<bool>( "FriendlyFire"+SlotStr(),FriendlyFire);
			ES3.Save<bool>( "EventNotice"+SlotStr(),EventNotice);
			ES3.Save<bool>( "WeaponColorChange"+SlotStr(),WeaponColorChange);

			ES3.Save<bool>( "ZZZVisible"+SlotStr(),ZZZVisible);
			ES3.Save<bool>( "CarInsult"+SlotStr(),CarInsult);
		}
		SaveUnlockChara();
	}

	/// <summary>
	/// systemMemorySize is in megabytes, so 2048 counts as low spec and 3072 does not. One listed
	/// device model also always counts as low spec.
	/// </summary>
	public bool isLowSpec()
	{
		string deviceModel = SystemInfo.deviceModel;

		Debug.Log("deviceModel="+deviceModel+" TotalMemory="+SystemInfo.systemMemorySize);
		
		if(deviceModel=="SHARP SH-01H")
			return true;
		if(SystemInfo.systemMemorySize<=2048)
			return true;
		return false;
	}

	public void LoadSystem()
	{

		if(SystemManager.Instance!=null)
		{
			// Low-spec defaults are set first, and saved keys below override them. A low-spec
			// device with a stored DisplayDistance uses the stored value.
			if(isLowSpec())
			{
				SystemManager.DisplayDistance=100;
				StudentManager.Instance.NumberOfStudents=StudentManager.HowMany.VeryLittle;
			}
			string strKey = "DisplayDistance"+SlotStr();
			if(ES3.KeyExists(strKey))
				SystemManager.DisplayDistance= ES3.Load<float>(strKey);

			strKey = "NumberOfStudents"+SlotStr();
			if(ES3.KeyExists(strKey))
				StudentManager.Instance.NumberOfStudents= ES3.Load<StudentManager.HowMany>(strKey);

			// The far clip is applied whether or not a stored distance was found.
			SystemSettingManager.Instance.SetFarClip(SystemManager.DisplayDistance);

			strKey = "CF2_LookJoyStickON"+SlotStr();
			if(ES3.KeyExists(strKey))
				SystemManager.Instance.CF2_LookJoyStickON = ES3.Load<bool>(strKey);
			SystemManager.Instance.CF2_LookJoySickONOFF(SystemManager.Instance.CF2_LookJoyStickON);
			SystemSettingManager.Instance.SetLookJoyStick(SystemManager.Instance.CF2_LookJoyStickON);



			strKey = "CameraSpeedX"+SlotStr();
			if(ES3.KeyExists(strKey))
				Instance.CameraSpeedX=ES3.Load<float>(strKey);
			strKey = "CameraSpeedY"+SlotStr();
			// Speeds reach SystemManager and the settings text only when the Y key exists. An X
			// value loaded on its own is kept but not applied here.
			if(ES3.KeyExists(strKey))
			{
				Instance.CameraSpeedY=ES3.Load<float>(strKey);
				SystemManager.Instance.CameraSpeedSet(Instance.CameraSpeedX,Instance.CameraSpeedY);
				SystemSettingManager.Instance.SetCameraSpeedText(Instance.CameraSpeedX,Instance.CameraSpeedY);
			}
			strKey = "FriendlyFire"+SlotStr();
			if(ES3.KeyExists(strKey))
				FriendlyFire=ES3.Load<bool>(strKey);
			SystemSettingManager.Instance.SetFriendlyFire(FriendlyFire);

			strKey = "EventNotice"+SlotStr();
			if(ES3.KeyExists(strKey))
				EventNotice=ES3.Load<bool>(strKey);
			SystemSettingManager.Instance.SetEventNotice(EventNotice);
			strKey = "WeaponColorChange"+SlotStr();
			if(ES3.KeyExists(strKey))
			{
				WeaponColorChange=ES3.Load<bool>(strKey);
				Debug.Log("Load WeaponColorChange="+WeaponColorChange);
			}
			// On any platform other than iPhone, the stored value is overridden with true.
			if(Application.platform!=RuntimePlatform.IPhonePlayer)
				WeaponColorChange=true;
			SystemSettingManager.Instance.SetWeaponColoToggle(WeaponColorChange);

			strKey = "CarInsult"+SlotStr();
			if(ES3.KeyExists(strKey))
				CarInsult=ES3.Load<bool>(strKey);
			CanvasGameSettingManager.Instance.SetCarInsult(CarInsult);

		}
		LoadUnlockChara();

	}
	/// <summary>
	/// The day is written only when SystemManager exists, under a key with the slot suffix.
	/// </summary>
	public void SaveGameStatus()
	{
		if(SystemManager.Instance!=null)
		{
			ES3.Save<int>( "day"+SlotStr(), SystemManager.Instance.day);
		}
	}
	public void LoadGameStatus()
	{
		if(SystemManager.Instance!=null)
		{
			string strKey = "day"+SlotStr();
			// With no stored key, the day SystemManager already holds is kept.
			if(ES3.KeyExists(strKey))
				SystemManager.Instance.day=ES3.Load<int>(strKey);
		}
	}

	public void SaveUnlockChara()
	{
		ES3.Save<bool[]>("Unlock_Chara"+SlotStr(),Unlock_Chara);
	}
	/// <summary>
	/// With no stored key, the defaults declared on the field are kept.
	/// </summary>
	public void LoadUnlockChara()
	{
		string strKey = "Unlock_Chara"+SlotStr();
		if(ES3.KeyExists(strKey))
			Unlock_Chara = ES3.Load<bool[]>(strKey);
	}
}
