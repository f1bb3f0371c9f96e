/*
 * Keeps the student characters of six classes, 1-1 through 3-2, and gives each one a daily
 * schedule taken from sets indexed by SystemManager's week. Awake fills a per-class exclusion
 * table that decides which student indices are hidden at each density level. Start can destroy
 * every listed student, then schedules each class in turn through Invoke and a coroutine that also
 * applies the current density. StudentsMinus, StudentsPlus and RefreshNumberOfStudents change or
 * recount that density and write it to a label. AddWakeUpObj queues characters that Update later
 * revives or moves back, one per tenth of a second, before restarting their schedules.
 */
using Opsive.ThirdPersonController;
using Sirenix.OdinInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StudentManager : MonoBehaviour
{
	/// <summary>
	/// Density levels ordered from most to fewest students; the numeric value (Max 0 up to
	/// VeryLittle 4) is the last Outc row consulted, so a higher level hides more, and the five
	/// levels match the tables' five rows.
	/// </summary>
	public enum HowMany
	{
		Max,
		Many,
		Normal,
		Few,
		VeryLittle
	}

	/// <summary>
	/// Round-robin position in WakeUp that Update examines next; it wraps back to 0 whenever it
	/// reaches the list's count.
	/// </summary>
	private int count;

	/// <summary>
	/// Student objects of class 1-1; an element's index is the number stored in Outc1_1.
	/// DestroyStudent nulls destroyed slots, so every loop over these arrays skips nulls. The other
	/// five arrays follow the same pattern for their class.
	/// </summary>
	[SerializeField]
	public GameObject[] Students1_1;

	[SerializeField]
	public GameObject[] Students1_2;

	[SerializeField]
	public GameObject[] Students2_1;

	[SerializeField]
	public GameObject[] Students2_2;

	[SerializeField]
	public GameObject[] Students3_1;

	[SerializeField]
	public GameObject[] Students3_2;

	/// <summary>
	/// Schedule sets for class 1-1, indexed by SystemManager.Instance.week; every lookup into the
	/// six class AISet arrays uses that index, so each array needs an entry for every value week
	/// can take.
	/// </summary>
	[SerializeField]
	private CharacterAI_Set[] AISet1_1;

	[SerializeField]
	private CharacterAI_Set[] AISet1_2;

	[SerializeField]
	private CharacterAI_Set[] AISet2_1;

	[SerializeField]
	private CharacterAI_Set[] AISet2_2;

	[SerializeField]
	private CharacterAI_Set[] AISet3_1;

	[SerializeField]
	private CharacterAI_Set[] AISet3_2;

	[SerializeField]
	private CharacterAI_Set[] AISet_Lunch;

	/// <summary>
	/// Fallback schedule that GetAI_Club returns for any club other than the seven it matches.
	/// </summary>
	[SerializeField]
	private CharacterAI_Set AISet_AfterSchool_GotoHome;

	[SerializeField]
	private CharacterAI_Set AISet_AfterSchool_GotoConveni;

	[SerializeField]
	private CharacterAI_Set AISet_AfterSchool_GotoCafe;

	[SerializeField]
	private CharacterAI_Set AISet_Club_BaseBall;

	[SerializeField]
	private CharacterAI_Set AISet_Club_Baske;

	[SerializeField]
	private CharacterAI_Set AISet_Club_Rikujo;

	[SerializeField]
	private CharacterAI_Set AISet_Club_Swim;

	[SerializeField]
	private CharacterAI_Set AISet_Club_Ride;

	[SerializeField]
	private CharacterAI_Set AISet_Club_Book;

	[SerializeField]
	private CharacterAI_Set AISet_Club_StudentCouncil;

	[SerializeField]
	private CharacterAI_Set[] AISet_Holiday;

	public GameObject Teacher_Kokugo;

	public GameObject Teacher_Rika;

	public GameObject Teacher_Sugaku;

	public GameObject Teacher_Ongaku;

	public GameObject Teacher_Kateika;

	public GameObject Teacher_PC;

	public GameObject Teacher_TaiikuMan1;

	public GameObject Teacher_TaiikuMan2;

	public GameObject Teacher_TaiikuWoMan1;

	public GameObject Teacher_Kyoto;

	public GameObject Teacher_Eigo;

	public GameObject Teacher_Kokugo2;

	/// <summary>
	/// Reallocated with teacherMax slots in Awake and filled in Start, so anything assigned here in
	/// the inspector is replaced; SetAISkip walks it.
	/// </summary>
	[ListDrawerSettings(ShowIndexLabels = true)]
	public GameObject[] Teachers;

	/// <summary>
	/// Element 4 is the clerk that the weapon-shop methods show, hide and read.
	/// </summary>
	[ListDrawerSettings(ShowIndexLabels = true)]
	public GameObject[] Clerks;

	[ListDrawerSettings(ShowIndexLabels = true)]
	public GameObject[] Polices;

	[ListDrawerSettings(ShowIndexLabels = true)]
	public GameObject[] MobOthers;

	public GameObject[] EnemysTunnel;

	[SerializeField]
	private Text textNumberOfStudents;

	/// <summary>
	/// Set in Awake; with more than one instance, the one whose Awake ran last is kept.
	/// </summary>
	public static StudentManager Instance;

	/// <summary>
	/// Seconds left before Update handles the next WakeUp entry; each handled step sets it back to
	/// 0.1.
	/// </summary>
	private float WakeupLoopWait;

	/// <summary>
	/// Replaced in Start by SystemManager.Instance.MaxCharacter.
	/// </summary>
	private int MaxCnt = 150;

	/// <summary>
	/// Class most recently scheduled by the staggered start-up calls: it starts at 11, and each
	/// SetAI method from 1-2 onward overwrites it, so it is 32 once all have run. ReStartAI_School
	/// reads it.
	/// </summary>
	private int NowClass = 11;

	private CharacterAI_Set[] AISet_GotoSchool = new CharacterAI_Set[150];

	public List<GameObject> Student1_1Cloth = new List<GameObject>();

	public List<GameObject> Student1_2Cloth = new List<GameObject>();

	public List<GameObject> Student2_1Cloth = new List<GameObject>();

	public List<GameObject> Student2_2Cloth = new List<GameObject>();

	public List<GameObject> Student3_1Cloth = new List<GameObject>();

	public List<GameObject> Student3_2Cloth = new List<GameObject>();

	/// <summary>
	/// Current density level; StudentsMinus and StudentsPlus step it, and SetAICor reads it when
	/// first showing students.
	/// </summary>
	public HowMany NumberOfStudents = HowMany.Many;

	/// <summary>
	/// Size of Teachers; Start fills exactly this many slots, so adding a teacher there needs this
	/// raised.
	/// </summary>
	private int teacherMax = 9;

	/// <summary>
	/// Per-class cap in SetAICor on how many students reach the visibility step.
	/// </summary>
	private int Max = 16;

	/// <summary>
	/// Exclusion table for class 1-1: row r lists the student indices hidden at density level r and
	/// above, and -1 marks an empty cell. Awake fills it. The other five tables use the same layout
	/// for their class.
	/// </summary>
	private int[,] Outc1_1 = new int[5, 5];

	private int[,] Outc1_2 = new int[5, 5];

	private int[,] Outc2_1 = new int[5, 5];

	private int[,] Outc2_2 = new int[5, 5];

	private int[,] Outc3_1 = new int[5, 5];

	private int[,] Outc3_2 = new int[5, 5];

	/// <summary>
	/// Characters waiting to be revived or returned to their wake position; AddWakeUpObj fills it
	/// and Update drains it one entry at a time.
	/// </summary>
	[SerializeField]
	private List<CharacterAI> WakeUp = new List<CharacterAI>();

	/// <summary>
	/// Runs before Start: sets the singleton, allocates Teachers and fills the six exclusion
	/// tables, first with -1 in every cell and then with the hidden indices row by row.
	/// DestroyStudent stops reading a row at its first -1, so each row's entries must stay packed
	/// from column 0 without gaps.
	/// </summary>
	private void Awake()
	{
		Instance = this;
		Teachers = new GameObject[teacherMax];
		for (int row = 0; row < Outc1_1.GetLength(0); row++)
		{
			for (int col = 0; col < Outc1_1.GetLength(1); col++)
			{
				Outc1_1[row, col] = -1;
			}
		}
		for (int row = 0; row < Outc1_2.GetLength(0); row++)
		{
			for (int col = 0; col < Outc1_2.GetLength(1); col++)
			{
				Outc1_2[row, col] = -1;
			}
		}
		for (int row = 0; row < Outc2_1.GetLength(0); row++)
		{
			for (int col = 0; col < Outc2_1.GetLength(1); col++)
			{
				Outc2_1[row, col] = -1;
			}
		}
		for (int row = 0; row < Outc2_2.GetLength(0); row++)
		{
			for (int col = 0; col < Outc2_2.GetLength(1); col++)
			{
				Outc2_2[row, col] = -1;
			}
		}
		for (int row = 0; row < Outc3_1.GetLength(0); row++)
		{
			for (int col = 0; col < Outc3_1.GetLength(1); col++)
			{
				Outc3_1[row, col] = -1;
			}
		}
		for (int row = 0; row < Outc3_2.GetLength(0); row++)
		{
			for (int col = 0; col < Outc3_2.GetLength(1); col++)
			{
				Outc3_2[row, col] = -1;
			}
		}
		// Worked example for 1-1: at Max only index 14 is hidden; Normal adds rows 1 and 2, which
		// are empty, so still only 14; Few hides 14, 1 and 3; VeryLittle also hides 5, 7, 11 and
		// 13, seven in all.
		Outc1_1[0, 0] = 14;
		Outc1_1[3, 0] = 1;
		Outc1_1[3, 1] = 3;
		Outc1_1[4, 0] = 5;
		Outc1_1[4, 1] = 7;
		Outc1_1[4, 2] = 11;
		Outc1_1[4, 3] = 13;
		Outc1_2[0, 0] = 4;
		Outc1_2[0, 1] = 6;
		Outc1_2[0, 2] = 11;
		Outc1_2[0, 3] = 13;
		Outc1_2[1, 0] = 2;
		Outc1_2[1, 2] = 9;
		Outc1_2[1, 1] = 14;
		Outc1_2[2, 0] = 0;
		Outc1_2[2, 1] = 8;
		Outc1_2[3, 0] = 5;
		Outc1_2[3, 1] = 12;
		Outc1_2[4, 0] = 1;
		Outc1_2[4, 1] = 7;
		Outc2_1[0, 0] = 4;
		Outc2_1[0, 1] = 6;
		Outc2_1[0, 2] = 8;
		Outc2_1[1, 0] = 7;
		Outc2_1[1, 1] = 9;
		Outc2_1[2, 0] = 2;
		Outc2_1[2, 1] = 11;
		Outc2_1[3, 0] = 3;
		Outc2_1[3, 1] = 10;
		Outc2_1[4, 0] = 5;
		Outc2_1[4, 1] = 15;
		Outc2_2[0, 0] = 0;
		Outc2_2[0, 1] = 2;
		Outc2_2[0, 2] = 9;
		Outc2_2[1, 0] = 7;
		Outc2_2[1, 1] = 14;
		Outc2_2[2, 0] = 4;
		Outc2_2[2, 1] = 13;
		Outc2_2[3, 2] = 12;
		Outc2_2[3, 0] = 3;
		Outc2_2[3, 1] = 11;
		Outc2_2[4, 0] = 6;
		Outc2_2[4, 1] = 8;
		Outc2_2[4, 2] = 10;
		Outc3_1[0, 0] = 5;
		Outc3_1[0, 1] = 7;
		Outc3_1[0, 2] = 9;
		Outc3_1[0, 3] = 11;
		Outc3_1[0, 4] = 13;
		Outc3_1[1, 0] = 3;
		Outc3_1[1, 1] = 8;
		Outc3_1[2, 0] = 1;
		Outc3_1[2, 1] = 14;
		Outc3_1[3, 0] = 2;
		Outc3_1[3, 1] = 9;
		Outc3_1[4, 0] = 4;
		Outc3_1[4, 1] = 12;
		Outc3_2[0, 0] = 1;
		Outc3_2[0, 1] = 3;
		Outc3_2[0, 2] = 5;
		Outc3_2[0, 3] = 12;
		Outc3_2[1, 0] = 4;
		Outc3_2[1, 1] = 8;
		Outc3_2[2, 0] = 7;
		Outc3_2[2, 1] = 13;
		Outc3_2[3, 0] = 2;
		Outc3_2[3, 1] = 14;
		Outc3_2[4, 0] = 11;
		Outc3_2[4, 1] = 9;
		Outc3_2[4, 2] = 0;
	}

	/// <summary>
	/// Fills the nine teacher slots in a fixed order. When the memory-save setting is on, it
	/// destroys every listed student before any schedule is set, so the schedule pass sees those
	/// slots as null. Scheduling runs only when the system is not flagged as low memory: class 1-1
	/// at once and the other five 1.5 seconds apart, which spreads the coroutine work and fixes the
	/// order in which NowClass is overwritten.
	/// </summary>
	private void Start()
	{
		int num = 0;
		// Teacher_TaiikuMan2, Teacher_Eigo and Teacher_Kokugo2 are not placed in this array.
		Teachers[num] = Teacher_Kokugo;
		num++;
		Teachers[num] = Teacher_Rika;
		num++;
		Teachers[num] = Teacher_Sugaku;
		num++;
		Teachers[num] = Teacher_Ongaku;
		num++;
		Teachers[num] = Teacher_Kateika;
		num++;
		Teachers[num] = Teacher_PC;
		num++;
		Teachers[num] = Teacher_TaiikuMan1;
		num++;
		Teachers[num] = Teacher_TaiikuWoMan1;
		num++;
		Teachers[num] = Teacher_Kyoto;
		num++;
		Debug.Log("MemorySave=" + SettingManager.Instance.MemorySave);
		if (SettingManager.Instance.MemorySave)
		{
			DestroyStudent();
		}
		if (!SystemManager.Instance.isLowMemory)
		{
			SetAI1_1();
		}
		if (!SystemManager.Instance.isLowMemory)
		{
			Invoke("SetAI1_2", 1.5f);
		}
		if (!SystemManager.Instance.isLowMemory)
		{
			Invoke("SetAI2_1", 3f);
		}
		if (!SystemManager.Instance.isLowMemory)
		{
			Invoke("SetAI2_2", 4.5f);
		}
		if (!SystemManager.Instance.isLowMemory)
		{
			Invoke("SetAI3_1", 6f);
		}
		if (!SystemManager.Instance.isLowMemory)
		{
			Invoke("SetAI3_2", 7.5f);
		}
		MaxCnt = SystemManager.Instance.MaxCharacter;
	}

	/// <summary>
	/// For every class, destroys each student whose index appears anywhere in that class's table,
	/// across all five rows whatever the current density, and nulls the slot so later loops skip
	/// it. Slots that are already null are passed over, and each row is read from column 0 up to
	/// its first -1. A garbage collection and an unload of unused assets follow the pass.
	/// </summary>
	private void DestroyStudent()
	{
		for (int i = 0; i < 5; i++)
		{
			for (int j = 0; j < Outc1_1.GetLength(1) && Outc1_1[i, j] != -1; j++)
			{
				if (Students1_1[Outc1_1[i, j]] != null)
				{
					UnityEngine.Object.Destroy(Students1_1[Outc1_1[i, j]]);
					Students1_1[Outc1_1[i, j]] = null;
					Debug.Log("Destroy:1-1:" + Outc1_1[i, j]);
				}
			}
			for (int k = 0; k < Outc1_2.GetLength(1) && Outc1_2[i, k] != -1; k++)
			{
				if (Students1_2[Outc1_2[i, k]] != null)
				{
					UnityEngine.Object.Destroy(Students1_2[Outc1_2[i, k]]);
					Students1_2[Outc1_2[i, k]] = null;
					Debug.Log("Destroy:1-2:" + Outc1_2[i, k]);
				}
			}
			for (int l = 0; l < Outc2_1.GetLength(1) && Outc2_1[i, l] != -1; l++)
			{
				if (Students2_1[Outc2_1[i, l]] != null)
				{
					UnityEngine.Object.Destroy(Students2_1[Outc2_1[i, l]]);
					Students2_1[Outc2_1[i, l]] = null;
					Debug.Log("Destroy:2-1:" + Outc2_1[i, l]);
				}
			}
			for (int m = 0; m < Outc2_2.GetLength(1) && Outc2_2[i, m] != -1; m++)
			{
				if (Students2_2[Outc2_2[i, m]] != null)
				{
					UnityEngine.Object.Destroy(Students2_2[Outc2_2[i, m]]);
					Students2_2[Outc2_2[i, m]] = null;
					Debug.Log("Destroy:2-2:" + Outc2_2[i, m]);
				}
			}
			for (int n = 0; n < Outc3_1.GetLength(1) && Outc3_1[i, n] != -1; n++)
			{
				if (Students3_1[Outc3_1[i, n]] != null)
				{
					UnityEngine.Object.Destroy(Students3_1[Outc3_1[i, n]]);
					Students3_1[Outc3_1[i, n]] = null;
					Debug.Log("Destroy:3-1:" + Outc3_1[i, n]);
				}
			}
			for (int num = 0; num < Outc3_2.GetLength(1) && Outc3_2[i, num] != -1; num++)
			{
				if (Students3_2[Outc3_2[i, num]] != null)
				{
					UnityEngine.Object.Destroy(Students3_2[Outc3_2[i, num]]);
					Students3_2[Outc3_2[i, num]] = null;
					Debug.Log("Destroy:3-2:" + Outc3_2[i, num]);
				}
			}
		}
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Queries SaveGameManager twice: once for the return value and once to show or hide clerk 4.
	/// </summary>
	public bool WeaponShopCheck()
	{
		bool result = SaveGameManager.Instance.CheckWeaponShop();
		Clerks[4].SetActive(SaveGameManager.Instance.CheckWeaponShop());
		return result;
	}

	/// <summary>
	/// Reflects whatever WeaponShopCheck last set, or the clerk's inspector state if it has not
	/// run.
	/// </summary>
	public bool isVisibleWeaponShop()
	{
		return Clerks[4].activeSelf;
	}

	/// <summary>
	/// Each SetAI method picks its class's set for the current week; the methods from 1-2 onward
	/// record their class in NowClass first.
	/// </summary>
	private void SetAI1_1()
	{
		SetAI(Students1_1, AISet1_1[SystemManager.Instance.week]);
	}

	private void SetAI1_2()
	{
		NowClass = 12;
		SetAI(Students1_2, AISet1_2[SystemManager.Instance.week]);
	}

	private void SetAI2_1()
	{
		NowClass = 21;
		SetAI(Students2_1, AISet2_1[SystemManager.Instance.week]);
	}

	private void SetAI2_2()
	{
		NowClass = 22;
		SetAI(Students2_2, AISet2_2[SystemManager.Instance.week]);
	}

	private void SetAI3_1()
	{
		NowClass = 31;
		SetAI(Students3_1, AISet3_1[SystemManager.Instance.week]);
	}

	private void SetAI3_2()
	{
		NowClass = 32;
		SetAI(Students3_2, AISet3_2[SystemManager.Instance.week]);
	}

	/// <summary>
	/// Starts the per-class coroutine; runs for different classes are separate coroutines and can
	/// overlap.
	/// </summary>
	private void SetAI(GameObject[] students, CharacterAI_Set aiset)
	{
		StartCoroutine(SetAICor(students, aiset));
	}

	/// <summary>
	/// Sets up each student's schedule and then shows it or leaves it alone according to the
	/// current density. It pauses 0.1 s after each shown student and 0.01 s after each other one,
	/// so the work is spread across frames.
	/// </summary>
	private IEnumerator SetAICor(GameObject[] students, CharacterAI_Set aiset)
	{
		int max = Max;
		int make = 0;
		int classid = 0;
		// classid ends as the class of the last non-null student, which ShouldVisibleStudent needs
		// to choose the matching table; if every slot is null it stays 0 and the loop below does
		// nothing.
		for (int j = 0; j < students.GetLength(0); j++)
		{
			if (!(students[j] == null))
			{
				classid = GetClassroomFromID(students[j].GetComponent<CharacterStatus>().ID);
			}
		}
		WaitForSeconds waitVisible = new WaitForSeconds(0.1f);
		WaitForSeconds waitHidden = new WaitForSeconds(0.01f);
		for (int i = 0; i < students.GetLength(0); i++)
		{
			if (!(students[i] == null))
			{
				CharacterAI_Time characterAI_Time = students[i].GetComponent<CharacterAI_Time>();
				if (characterAI_Time == null)
				{
					characterAI_Time = students[i].AddComponent<CharacterAI_Time>();
				}
				GotoSchoolAIset gotoSchool = students[i].GetComponent<GotoSchoolAIset>();
				// Students with a commute set get it first, unless the day's set has "Yuenchi" in
				// its name. Their wake time becomes the commute's first begin time, the commute's
				// last move is retimed from there to the class set's first end time, and the class
				// moves are appended.
				if (gotoSchool != null && gotoSchool.GotoSchoolAI != null && aiset.name.IndexOf("Yuenchi") == -1)
				{
					characterAI_Time.SetNextMove(gotoSchool.GotoSchoolAI.GetNextMove());
					CharacterAI_Time.Times beginTimeE = gotoSchool.GotoSchoolAI.AItime[0].BeginTimeE;
					students[i].GetComponent<CharacterAI>().WakeupTime = beginTimeE.Getfloat();
					characterAI_Time.SetTimeNextMove(characterAI_Time.GetNextMoveCnt() - 1, beginTimeE, aiset.GetEndTime(0));
					characterAI_Time.SetAddNextMove(aiset.GetNextMove());
				}
				else
				{
					characterAI_Time.SetNextMove(aiset.GetNextMove());
				}
				CanvasInfoManager.Instance.MessageProcessingShow(true);
				// make counts configured students; with Max at 16, the seventeenth is configured
				// above, but the loop ends before it is shown, so at most sixteen per class reach
				// the visibility step.
				make++;
				if (max < make)
				{
					break;
				}
				// Students that fail the test are not deactivated here; they keep their current
				// active state.
				if (ShouldVisibleStudent(i, classid, NumberOfStudents))
				{
					students[i].SetActive(value: true);
					// Resets NowState to -1 and forces a Next so the student acts on the schedule
					// just set.
					characterAI_Time.NowState = -1;
					characterAI_Time.Next(forceMode: true);
					yield return waitVisible;
				}
				else
				{
					yield return waitHidden;
				}
			}
		}
	}

	/// <summary>
	/// Returns the current week's class schedule for a character ID, using the same ID ranges as
	/// GetClassroomFromID; IDs outside 1 to 96 give null.
	/// </summary>
	public CharacterAI_Time.NextMove[] GetAI_School(int ID)
	{
		int classroomFromID = GetClassroomFromID(ID);
		if (classroomFromID == 11)
		{
			return AISet1_1[SystemManager.Instance.week].GetNextMove();
		}
		if (classroomFromID == 12)
		{
			return AISet1_2[SystemManager.Instance.week].GetNextMove();
		}
		if (classroomFromID == 21)
		{
			return AISet2_1[SystemManager.Instance.week].GetNextMove();
		}
		if (classroomFromID == 22)
		{
			return AISet2_2[SystemManager.Instance.week].GetNextMove();
		}
		if (classroomFromID == 31)
		{
			return AISet3_1[SystemManager.Instance.week].GetNextMove();
		}
		if (classroomFromID == 32)
		{
			return AISet3_2[SystemManager.Instance.week].GetNextMove();
		}
		return null;
	}

	/// <summary>
	/// Compares the club with seven values; any other club gets the go-home schedule.
	/// </summary>
	public CharacterAI_Time.NextMove[] GetAI_Club(CharacterStatus.Club ClubName)
	{
		if (ClubName == CharacterStatus.Club.BaseBall)
		{
			return AISet_Club_BaseBall.GetNextMove();
		}
		if (ClubName == CharacterStatus.Club.Basket)
		{
			return AISet_Club_Baske.GetNextMove();
		}
		if (ClubName == CharacterStatus.Club.Rikujo)
		{
			return AISet_Club_Rikujo.GetNextMove();
		}
		if (ClubName == CharacterStatus.Club.Swim)
		{
			return AISet_Club_Swim.GetNextMove();
		}
		if (ClubName == CharacterStatus.Club.Ride)
		{
			return AISet_Club_Ride.GetNextMove();
		}
		if (ClubName == CharacterStatus.Club.Book)
		{
			return AISet_Club_Book.GetNextMove();
		}
		if (ClubName == CharacterStatus.Club.StudentCouncil)
		{
			return AISet_Club_StudentCouncil.GetNextMove();
		}
		return AISet_AfterSchool_GotoHome.GetNextMove();
	}

	/// <summary>
	/// For example, (2, 1) returns Students2_1; any pair outside the six listed gives null.
	/// </summary>
	public GameObject[] GetStudentsObj(int c, int r)
	{
		if (c == 1 && r == 1)
		{
			return Students1_1;
		}
		if (c == 1 && r == 2)
		{
			return Students1_2;
		}
		if (c == 2 && r == 1)
		{
			return Students2_1;
		}
		if (c == 2 && r == 2)
		{
			return Students2_2;
		}
		if (c == 3 && r == 1)
		{
			return Students3_1;
		}
		if (c == 3 && r == 2)
		{
			return Students3_2;
		}
		return null;
	}

	/// <summary>
	/// Queues only characters that have a CharacterRespawner; others are ignored. The wake day is
	/// today if GameTime has not yet reached the character's WakeupTime, otherwise tomorrow:
	/// registering on day 3 after that time sets day 4.
	/// </summary>
	public void AddWakeUpObj(CharacterAI gAI)
	{
		if (!(gAI.gameObject.GetComponent<CharacterRespawner>() == null))
		{
			if (SystemManager.Instance.GameTime < gAI.WakeupTime)
			{
				gAI.WakeupDay = SystemManager.Instance.day;
			}
			else
			{
				gAI.WakeupDay = SystemManager.Instance.day + 1;
			}
			WakeUp.Add(gAI);
		}
	}

	/// <summary>
	/// Handles at most one WakeUp entry per 0.1 seconds. Once the countdown expires, it checks the
	/// entry at count; if that entry is due, it revives or repositions it, resets its state and
	/// removes it. In every case count then advances and wraps.
	/// </summary>
	private void Update()
	{
		if (WakeUp == null || WakeUp.Count == 0)
		{
			return;
		}
		if (WakeupLoopWait > 0f)
		{
			WakeupLoopWait -= Time.deltaTime;
			if (WakeupLoopWait > 0f)
			{
				return;
			}
			WakeupLoopWait = 0f;
		}
		// Both conditions must hold, so even an entry from an earlier day waits until GameTime
		// passes its WakeupTime.
		if (WakeUp[count].WakeupDay <= SystemManager.Instance.day && WakeUp[count].WakeupTime < SystemManager.Instance.GameTime)
		{
			// Entries whose character has been destroyed are dropped here.
			if (WakeUp[count] == null)
			{
				WakeUp.Remove(WakeUp[count]);
				count++;
				if (count >= WakeUp.Count)
				{
					count = 0;
				}
				return;
			}
			CharacterAI ai = WakeUp[count].GetComponent<CharacterAI>();
			CharacterAI_Time aiTime = WakeUp[count].GetComponent<CharacterAI_Time>();
			Health health = WakeUp[count].GetComponent<Health>();
			// Dead characters are respawned at WakeupPos with zero rotation, and their AI,
			// controller, mesh and root are switched back on; living ones are only moved to
			// WakeupPos and activated.
			if (!health.IsAlive())
			{
				WakeUp[count].GetComponent<CharacterRespawner>().SpawnLocal(WakeUp[count].WakeupPos, Quaternion.Euler(0f, 0f, 0f));
				ai.enabled = true;
				WakeUp[count].GetComponent<RigidbodyCharacterController>().enabled = true;
				ai.Mesh.SetActive(value: true);
				// updateWhenOffscreen is on while the object is activated and is turned off again
				// right after.
				ai.Mesh.GetComponentInChildren<SkinnedMeshRenderer>().updateWhenOffscreen = true;
				ai.Root.SetActive(value: true);
				WakeUp[count].gameObject.SetActive(value: true);
				ai.Mesh.GetComponentInChildren<SkinnedMeshRenderer>().updateWhenOffscreen = false;
				RagdollGenerater ragdoll = WakeUp[count].GetComponent<RagdollGenerater>();
				if (ragdoll != null)
				{
					ragdoll.ResetRootPosition();
				}
			}
			else
			{
				WakeUp[count].gameObject.transform.localPosition = WakeUp[count].WakeupPos;
				WakeUp[count].gameObject.SetActive(value: true);
			}
			// Both branches then stop any running abilities and reset the chat event.
			WakeUp[count].GetComponent<RigidbodyCharacterController>().TryStopAllAbilities();
			WakeUp[count].GetComponent<ChatEvent>().Reset();
			// Characters whose ID maps to a class are restarted on the class schedule; others only
			// get their AI reset and, when present, their timer state.
			int classroomFromID = GetClassroomFromID(WakeUp[count].GetComponent<CharacterStatus>().ID);
			if (classroomFromID != -1)
			{
				ai.ResetAI();
				aiTime.ResetState();
				ReStartAI_School(WakeUp[count].gameObject);
			}
			else
			{
				ai.ResetAI();
				if (aiTime != null)
				{
					aiTime.ResetState();
				}
			}
			// Removing shifts the next entry into this index, and the increment below moves past
			// it, so that entry is checked on a later pass.
			WakeUp.Remove(WakeUp[count]);
		}
		count++;
		if (count >= WakeUp.Count)
		{
			count = 0;
		}
		// Set after every step that gets this far, so the next entry is checked 0.1 s later.
		WakeupLoopWait = 0.1f;
	}

	/// <summary>
	/// IDs come in blocks of sixteen per class: 1-16 gives 11, 17-32 gives 12, and so on up to
	/// 81-96 for 32; anything else, including 0 and negatives, gives -1. Example: ID 40 falls in
	/// 33-48 and gives 21.
	/// </summary>
	public int GetClassroomFromID(int IDnum)
	{
		int result = -1;
		if (IDnum >= 1 && IDnum < 17)
		{
			result = 11;
		}
		else if (IDnum >= 17 && IDnum < 33)
		{
			result = 12;
		}
		else if (IDnum >= 33 && IDnum < 49)
		{
			result = 21;
		}
		else if (IDnum >= 49 && IDnum < 65)
		{
			result = 22;
		}
		else if (IDnum >= 65 && IDnum < 81)
		{
			result = 31;
		}
		else if (IDnum >= 81 && IDnum < 97)
		{
			result = 32;
		}
		return result;
	}

	/// <summary>
	/// Turns a class number from GetClassroomFromID into its label, so 31 becomes "3-1"; -1 or any
	/// other value gives an empty string.
	/// </summary>
	public string GetClassroomStringFromClassNum(int ClassNum)
	{
		if (ClassNum == 11)
		{
			return "1-1";
		}
		if (ClassNum == 12)
		{
			return "1-2";
		}
		if (ClassNum == 21)
		{
			return "2-1";
		}
		if (ClassNum == 22)
		{
			return "2-2";
		}
		if (ClassNum == 31)
		{
			return "3-1";
		}
		if (ClassNum == 32)
		{
			return "3-2";
		}
		return string.Empty;
	}

	/// <summary>
	/// Picks the current week's set from CharacterStatus.ClassRoom rather than the ID, and every
	/// value other than 11, 12, 21, 22 and 31 falls to class 3-2. Commuters get the commute first,
	/// with its last move retimed to end at the class set's first begin time, where SetAICor uses
	/// the first end time. The class moves follow, and the student is then activated and forced to
	/// its next move.
	/// </summary>
	public void ReStartAI_School(GameObject student)
	{
		int classRoom = student.GetComponent<CharacterStatus>().ClassRoom;
		CharacterAI_Set characterAI_Set;
		if (classRoom == 11)
		{
			characterAI_Set = AISet1_1[SystemManager.Instance.week];
		}
		else if (classRoom == 12)
		{
			characterAI_Set = AISet1_2[SystemManager.Instance.week];
		}
		else if (classRoom == 21)
		{
			characterAI_Set = AISet2_1[SystemManager.Instance.week];
		}
		else if (classRoom == 22)
		{
			characterAI_Set = AISet2_2[SystemManager.Instance.week];
		}
		else if (classRoom == 31)
		{
			characterAI_Set = AISet3_1[SystemManager.Instance.week];
		}
		else
		{
			characterAI_Set = AISet3_2[SystemManager.Instance.week];
		}
		CharacterAI_Time aiTime = student.GetComponent<CharacterAI_Time>();
		GotoSchoolAIset gotoSchool = student.GetComponent<GotoSchoolAIset>();
		if (gotoSchool != null && gotoSchool.GotoSchoolAI != null && characterAI_Set.name.IndexOf("Yuenchi") == -1)
		{
			aiTime.SetNextMove(gotoSchool.GotoSchoolAI.GetNextMove());
			CharacterAI_Time.Times begin = new CharacterAI_Time.Times(7, 20, 0);
			// The commute start time depends on NowClass, which holds the class most recently
			// scheduled at start-up, not the class of student: 3-2 at 6:00, then ten minutes later per
			// class, down to 1-2 at 6:40; anything else, including 1-1, gets 7:20.
			if (NowClass == 32)
			{
				begin = new CharacterAI_Time.Times(6, 0, 0);
			}
			else if (NowClass == 31)
			{
				begin = new CharacterAI_Time.Times(6, 10, 0);
			}
			else if (NowClass == 22)
			{
				begin = new CharacterAI_Time.Times(6, 20, 0);
			}
			else if (NowClass == 21)
			{
				begin = new CharacterAI_Time.Times(6, 30, 0);
			}
			else if (NowClass == 12)
			{
				begin = new CharacterAI_Time.Times(6, 40, 0);
			}
			aiTime.SetTimeNextMove(aiTime.GetNextMoveCnt() - 1, begin, characterAI_Set.GetBeginTime(0));
			aiTime.SetAddNextMove(characterAI_Set.GetNextMove());
		}
		else
		{
			aiTime.SetNextMove(characterAI_Set.GetNextMove());
		}
		student.SetActive(value: true);
		aiTime.Next(forceMode: true);
	}

	/// <summary>
	/// Steps the level toward fewer students, applies it and shows the resulting count in
	/// parentheses; the enum increment can go past VeryLittle, hence the clamp.
	/// </summary>
	public void StudentsMinus()
	{
		NumberOfStudents++;
		if (NumberOfStudents > HowMany.VeryLittle)
		{
			NumberOfStudents = HowMany.VeryLittle;
		}
		int visibleCount = SetNumberOfStudents(NumberOfStudents);
		textNumberOfStudents.text = "(" + visibleCount + ")";
	}

	/// <summary>
	/// Steps the level toward more students, clamped at Max; the label gets an extra prefix only
	/// once Max is reached.
	/// </summary>
	public void StudentsPlus()
	{
		NumberOfStudents--;
		if (NumberOfStudents < HowMany.Max)
		{
			NumberOfStudents = HowMany.Max;
		}
		string prefix = string.Empty;
		int visibleCount = SetNumberOfStudents(NumberOfStudents);
		if (NumberOfStudents == HowMany.Max)
		{
			prefix = "最大" + prefix;
		}
		textNumberOfStudents.text = prefix + "(" + visibleCount + ")";
	}

	/// <summary>
	/// Applies the same visibility test as SetNumberOfStudents to one index: false for a null slot
	/// or an index listed in rows 0 through howmany of the class's table, true otherwise, including
	/// for any classid other than the six known ones. Example: class 2-1 at Normal (2) hides 4, 6,
	/// 8, 7, 9, 2 and 11.
	/// </summary>
	private bool ShouldVisibleStudent(int i, int classid, HowMany howmany)
	{
		if (classid == 11)
		{
			if (Students1_1[i] == null)
			{
				return false;
			}
			// The -1 cells never match, because i is never negative here.
			for (int row = 0; row <= (int)howmany; row++)
			{
				for (int col = 0; col < Outc1_1.GetLength(1); col++)
				{
					if (i == Outc1_1[row, col])
					{
						return false;
					}
				}
			}
		}
		if (classid == 12)
		{
			if (Students1_2[i] == null)
			{
				return false;
			}
			for (int row = 0; row <= (int)howmany; row++)
			{
				for (int col = 0; col < Outc1_2.GetLength(1); col++)
				{
					if (i == Outc1_2[row, col])
					{
						return false;
					}
				}
			}
		}
		if (classid == 21)
		{
			if (Students2_1[i] == null)
			{
				return false;
			}
			for (int row = 0; row <= (int)howmany; row++)
			{
				for (int col = 0; col < Outc2_1.GetLength(1); col++)
				{
					if (i == Outc2_1[row, col])
					{
						return false;
					}
				}
			}
		}
		if (classid == 22)
		{
			if (Students2_2[i] == null)
			{
				return false;
			}
			for (int row = 0; row <= (int)howmany; row++)
			{
				for (int col = 0; col < Outc2_2.GetLength(1); col++)
				{
					if (i == Outc2_2[row, col])
					{
						return false;
					}
				}
			}
		}
		if (classid == 31)
		{
			if (Students3_1[i] == null)
			{
				return false;
			}
			for (int row = 0; row <= (int)howmany; row++)
			{
				for (int col = 0; col < Outc3_1.GetLength(1); col++)
				{
					if (i == Outc3_1[row, col])
					{
						return false;
					}
				}
			}
		}
		if (classid == 32)
		{
			if (Students3_2[i] == null)
			{
				return false;
			}
			for (int row = 0; row <= (int)howmany; row++)
			{
				for (int col = 0; col < Outc3_2.GetLength(1); col++)
				{
					if (i == Outc3_2[row, col])
					{
						return false;
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Recounts for the current level with Run false, so no object is switched, and labels the
	/// result the same way StudentsPlus does.
	/// </summary>
	public void RefreshNumberOfStudents()
	{
		string prefix = string.Empty;
		int visibleCount = SetNumberOfStudents(NumberOfStudents, Run: false);
		if (NumberOfStudents == HowMany.Max)
		{
			prefix = "最大" + prefix;
		}
		textNumberOfStudents.text = prefix + "(" + visibleCount + ")";
	}

	/// <summary>
	/// In each class, a non-null student counts as visible unless its index is in rows 0 through
	/// howMany of the class table. With Run true, hidden students are deactivated and visible ones
	/// activated, except that a visible student whose CharacterAI has isSleepDiss set is left
	/// inactive. The count includes every visible student whether or not it was activated, so it
	/// can differ from HowManyStudent; a 1-1 array of 16 non-null students at Few contributes 13.
	/// </summary>
	public int SetNumberOfStudents(HowMany howMany = HowMany.Max, bool Run = true)
	{
		int visibleCount = 0;
		for (int i = 0; i < Students1_1.GetLength(0); i++)
		{
			if (Students1_1[i] == null)
			{
				continue;
			}
			bool visible = true;
			for (int row = 0; row <= (int)howMany; row++)
			{
				for (int col = 0; col < Outc1_1.GetLength(1); col++)
				{
					if (i == Outc1_1[row, col])
					{
						visible = false;
						break;
					}
				}
				if (!visible)
				{
					break;
				}
			}
			// Switches only when the state differs: turning a student off always goes through,
			// turning one on is skipped for isSleepDiss.
			if (Run && Students1_1[i].activeSelf != visible && (!visible || !Students1_1[i].GetComponent<CharacterAI>().isSleepDiss))
			{
				Students1_1[i].SetActive(visible);
			}
			if (visible)
			{
				visibleCount++;
			}
		}
		for (int i = 0; i < Students1_2.GetLength(0); i++)
		{
			if (Students1_2[i] == null)
			{
				continue;
			}
			bool visible = true;
			for (int row = 0; row <= (int)howMany; row++)
			{
				for (int col = 0; col < Outc1_2.GetLength(1); col++)
				{
					if (i == Outc1_2[row, col])
					{
						visible = false;
						break;
					}
				}
				if (!visible)
				{
					break;
				}
			}
			if (Run && Students1_2[i].activeSelf != visible && (!visible || !Students1_2[i].GetComponent<CharacterAI>().isSleepDiss))
			{
				Students1_2[i].SetActive(visible);
			}
			if (visible)
			{
				visibleCount++;
			}
		}
		for (int i = 0; i < Students2_1.GetLength(0); i++)
		{
			if (Students2_1[i] == null)
			{
				continue;
			}
			bool visible = true;
			for (int row = 0; row <= (int)howMany; row++)
			{
				for (int col = 0; col < Outc2_1.GetLength(1); col++)
				{
					if (i == Outc2_1[row, col])
					{
						visible = false;
						break;
					}
				}
				if (!visible)
				{
					break;
				}
			}
			if (Run && Students2_1[i].activeSelf != visible && (!visible || !Students2_1[i].GetComponent<CharacterAI>().isSleepDiss))
			{
				Students2_1[i].SetActive(visible);
			}
			if (visible)
			{
				visibleCount++;
			}
		}
		for (int i = 0; i < Students2_2.GetLength(0); i++)
		{
			if (Students2_2[i] == null)
			{
				continue;
			}
			bool visible = true;
			for (int row = 0; row <= (int)howMany; row++)
			{
				for (int col = 0; col < Outc2_2.GetLength(1); col++)
				{
					if (i == Outc2_2[row, col])
					{
						visible = false;
						break;
					}
				}
				if (!visible)
				{
					break;
				}
			}
			if (Run && Students2_2[i].activeSelf != visible && (!visible || !Students2_2[i].GetComponent<CharacterAI>().isSleepDiss))
			{
				Students2_2[i].SetActive(visible);
			}
			if (visible)
			{
				visibleCount++;
			}
		}
		for (int i = 0; i < Students3_1.GetLength(0); i++)
		{
			if (Students3_1[i] == null)
			{
				continue;
			}
			bool visible = true;
			for (int row = 0; row <= (int)howMany; row++)
			{
				for (int col = 0; col < Outc3_1.GetLength(1); col++)
				{
					if (i == Outc3_1[row, col])
					{
						visible = false;
						break;
					}
				}
				if (!visible)
				{
					break;
				}
			}
			if (Run && Students3_1[i].activeSelf != visible && (!visible || !Students3_1[i].GetComponent<CharacterAI>().isSleepDiss))
			{
				Students3_1[i].SetActive(visible);
			}
			if (visible)
			{
				visibleCount++;
			}
		}
		for (int i = 0; i < Students3_2.GetLength(0); i++)
		{
			if (Students3_2[i] == null)
			{
				continue;
			}
			bool visible = true;
			for (int row = 0; row <= (int)howMany; row++)
			{
				for (int col = 0; col < Outc3_2.GetLength(1); col++)
				{
					if (i == Outc3_2[row, col])
					{
						visible = false;
						break;
					}
				}
				if (!visible)
				{
					break;
				}
			}
			if (Run && Students3_2[i].activeSelf != visible && (!visible || !Students3_2[i].GetComponent<CharacterAI>().isSleepDiss))
			{
				Students3_2[i].SetActive(visible);
			}
			if (visible)
			{
				visibleCount++;
			}
		}
		return visibleCount;
	}

	/// <summary>
	/// Counts students whose objects are active right now, rather than those the density level
	/// would show, and writes that count to the label.
	/// </summary>
	public int HowManyStudent()
	{
		int activeCount = 0;
		for (int i = 0; i < Students1_1.GetLength(0); i++)
		{
			if (Students1_1[i] != null && Students1_1[i].activeSelf)
			{
				activeCount++;
			}
		}
		for (int j = 0; j < Students1_2.GetLength(0); j++)
		{
			if (Students1_2[j] != null && Students1_2[j].activeSelf)
			{
				activeCount++;
			}
		}
		for (int k = 0; k < Students2_1.GetLength(0); k++)
		{
			if (Students2_1[k] != null && Students2_1[k].activeSelf)
			{
				activeCount++;
			}
		}
		for (int l = 0; l < Students2_2.GetLength(0); l++)
		{
			if (Students2_2[l] != null && Students2_2[l].activeSelf)
			{
				activeCount++;
			}
		}
		for (int m = 0; m < Students3_1.GetLength(0); m++)
		{
			if (Students3_1[m] != null && Students3_1[m].activeSelf)
			{
				activeCount++;
			}
		}
		for (int n = 0; n < Students3_2.GetLength(0); n++)
		{
			if (Students3_2[n] != null && Students3_2[n].activeSelf)
			{
				activeCount++;
			}
		}
		textNumberOfStudents.text = "(" + activeCount + ")";
		return activeCount;
	}

	/// <summary>
	/// The Conditional attributes remove calls to this method, argument evaluation included, from
	/// builds that define neither UNITY_EDITOR nor DEVELOPMENT_BUILD.
	/// </summary>
	[System.Diagnostics.Conditional("DEVELOPMENT_BUILD")]
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	private void DebugLog(object message)
	{
		Debug.Log(message);
	}

	/// <summary>
	/// Same rule as DebugLog, for error messages.
	/// </summary>
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	[System.Diagnostics.Conditional("DEVELOPMENT_BUILD")]
	private void DebugLogError(object message)
	{
		Debug.LogError(message);
	}

	/// <summary>
	/// For every non-null student and teacher whose CharacterStatus has an m_IsRendered object
	/// reporting _isRendered as false, calls CharaView with view false; characters without an
	/// m_IsRendered object are left alone.
	/// </summary>
	public void SetAISkip()
	{
		int length = Students1_1.GetLength(0);
		for (int i = 0; i < length; i++)
		{
			if (!(Students1_1[i] == null) && !(Students1_1[i].GetComponent<CharacterStatus>().m_IsRendered == null) && !Students1_1[i].GetComponent<CharacterStatus>().m_IsRendered._isRendered)
			{
				Students1_1[i].GetComponent<CharacterAI>().CharaView(view: false);
			}
		}
		length = Students1_2.GetLength(0);
		for (int j = 0; j < length; j++)
		{
			if (!(Students1_2[j] == null) && !(Students1_2[j].GetComponent<CharacterStatus>().m_IsRendered == null) && !Students1_2[j].GetComponent<CharacterStatus>().m_IsRendered._isRendered)
			{
				Students1_2[j].GetComponent<CharacterAI>().CharaView(view: false);
			}
		}
		length = Students2_1.GetLength(0);
		for (int k = 0; k < length; k++)
		{
			if (!(Students2_1[k] == null) && !(Students2_1[k].GetComponent<CharacterStatus>().m_IsRendered == null) && !Students2_1[k].GetComponent<CharacterStatus>().m_IsRendered._isRendered)
			{
				Students2_1[k].GetComponent<CharacterAI>().CharaView(view: false);
			}
		}
		length = Students2_2.GetLength(0);
		for (int l = 0; l < length; l++)
		{
			if (!(Students2_2[l] == null) && !(Students2_2[l].GetComponent<CharacterStatus>().m_IsRendered == null) && !Students2_2[l].GetComponent<CharacterStatus>().m_IsRendered._isRendered)
			{
				Students2_2[l].GetComponent<CharacterAI>().CharaView(view: false);
			}
		}
		length = Students3_1.GetLength(0);
		for (int m = 0; m < length; m++)
		{
			if (!(Students3_1[m] == null) && !(Students3_1[m].GetComponent<CharacterStatus>().m_IsRendered == null) && !Students3_1[m].GetComponent<CharacterStatus>().m_IsRendered._isRendered)
			{
				Students3_1[m].GetComponent<CharacterAI>().CharaView(view: false);
			}
		}
		length = Students3_2.GetLength(0);
		for (int n = 0; n < length; n++)
		{
			if (!(Students3_2[n] == null) && !(Students3_2[n].GetComponent<CharacterStatus>().m_IsRendered == null) && !Students3_2[n].GetComponent<CharacterStatus>().m_IsRendered._isRendered)
			{
				Students3_2[n].GetComponent<CharacterAI>().CharaView(view: false);
			}
		}
		length = Teachers.GetLength(0);
		for (int num = 0; num < length; num++)
		{
			if (!(Teachers[num] == null) && !(Teachers[num].GetComponent<CharacterStatus>().m_IsRendered == null) && !Teachers[num].GetComponent<CharacterStatus>().m_IsRendered._isRendered)
			{
				Teachers[num].GetComponent<CharacterAI>().CharaView(view: false);
			}
		}
	}
}
