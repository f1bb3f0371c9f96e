/*
 * Keeps the inspector-set trophys array and awards trophies. MissionClear marks a matching
 * uncleared entry, shows a localized message, plays a sound, applies the reward, and saves both
 * the trophies and the character status. SitAreaCheckAll tests the player's position, seat and
 * nearby teachers against fixed areas. Save and Load persist the array per slot under an ES3 key,
 * and Load restores only the cleared flags.
 */
using System;
using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.Abilities;
using UnityEngine;

public class TrophyManager : MonoBehaviour
{
	public static TrophyManager Instance;

	[SerializeField]
	public Trophy[] trophys;

	public bool ScrubCollectRunning;

	private void Awake()
	{
		TrophyManager.Instance = this;
	}

	public void MissionClear(Trophy.ID tid)
	{
		// Every entry is scanned, so duplicate IDs would each be cleared and rewarded. An entry
		// that is already cleared is skipped, so repeat calls do nothing.
		int count = this.trophys.GetLength(0);
		for (int i = 0; i < count; i++)
		{
			if (this.trophys[i].tID == tid && !this.trophys[i].Clear)
			{
				CanvasTrophyMessageManager.Instance.Show(SingletonMonoBehaviour<Localize>.Instance.FindKey("Trophy ") + SingletonMonoBehaviour<Localize>.Instance.FindKey(this.trophys[i].tID.ToString()) + " ] " + SingletonMonoBehaviour<Localize>.Instance.FindKey("Complete!"), 3f);
				SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("bukimiC");
				// Clear is set before Save so the stored array holds the new flag, and the status
				// is saved after the reward.
				this.trophys[i].Clear = true;
				this.TrophyReward(tid);
				this.Save();
				SaveGameManager.Instance.SaveStatus(SystemManager.Instance.m_CharacterStatus);
			}
		}
	}

	/// <summary>
	/// Returns the Clear flag of the first entry with this ID, or false if no entry has it.
	/// </summary>
	public bool MissionCheck(Trophy.ID tid)
	{
		int count = this.trophys.GetLength(0);
		for (int i = 0; i < count; i++)
		{
			if (this.trophys[i].tID == tid)
			{
				return this.trophys[i].Clear;
			}
		}
		return false;
	}

	/// <summary>
	/// Rewards are fixed per ID, and only the listed IDs give one. For example, Jugyou_Taiiku_Swim
	/// adds 5 leg strength and Event_LostPerson adds 3000 money.
	/// </summary>
	public void TrophyReward(Trophy.ID tID)
	{
		if (tID == Trophy.ID.Jugyou_Eigo)
		{
			SystemManager.Instance.m_CharacterStatus.AddIntelligence(1f, true);
		}
		if (tID == Trophy.ID.Jugyou_Kokugo)
		{
			SystemManager.Instance.m_CharacterStatus.AddIntelligence(1f, true);
		}
		if (tID == Trophy.ID.Jugyou_PC)
		{
			SystemManager.Instance.m_CharacterStatus.AddIntelligence(1f, true);
		}
		if (tID == Trophy.ID.Jugyou_Kateika_Ankou)
		{
			SystemManager.Instance.m_CharacterStatus.AddIntelligence(1f, true);
		}
		if (tID == Trophy.ID.Jugyou_Taiiku_Ballet)
		{
			SystemManager.Instance.m_CharacterStatus.AddLegStrength(5f, true);
		}
		if (tID == Trophy.ID.Jugyou_Taiiku_Marathon)
		{
			SystemManager.Instance.m_CharacterStatus.AddLegStrength(5f, true);
		}
		if (tID == Trophy.ID.Jugyou_Taiiku_Swim)
		{
			SystemManager.Instance.m_CharacterStatus.AddLegStrength(5f, true);
		}
		if (tID == Trophy.ID.Event_Ga)
		{
			SystemManager.Instance.MoneyAddPay(2000, true);
		}
		if (tID == Trophy.ID.Event_LostPerson)
		{
			SystemManager.Instance.MoneyAddPay(3000, true);
		}
		if (tID == Trophy.ID.Event_Yakuza)
		{
			SystemManager.Instance.m_CharacterStatus.AddArmStrength(3f, true);
		}
		if (tID == Trophy.ID.Event_Gaikotu)
		{
			SystemManager.Instance.m_CharacterStatus.AddArmStrength(2f, true);
		}
		if (tID == Trophy.ID.Event_Zou)
		{
			SystemManager.Instance.m_CharacterStatus.AddArmStrength(3f, true);
		}
	}

	public void SitAreaCheckAll(SitObject sitObject = null)
	{
		// Nothing is checked unless a seat is passed in or the character is already sitting;
		// passing sitObject skips the sitting test.
		if (sitObject == null && !SystemManager.Instance.isCharacterSitting)
		{
			return;
		}
		if (SystemManager.Instance.m_CharaPlace == SystemManager.PlaceID.SchoolIn)
		{
			// A class counts when the teacher stands within 2 units of the player's height, is
			// rendered, and has an AI title containing "Teach".
			if (Mathf.Abs(StudentManager.Instance.Teacher_Kokugo.transform.position.y - SystemManager.Instance.My) < 2f && StudentManager.Instance.Teacher_Kokugo.GetComponent<CharacterStatus>().m_IsRendered._isRendered && StudentManager.Instance.Teacher_Kokugo.GetComponent<CharacterAI>().AItitle.IndexOf("Teach") >= 0)
			{
				this.MissionClear(Trophy.ID.Jugyou_Kokugo);
			}
			if (SystemManager.Instance.m_CharaPlace == SystemManager.PlaceID.SchoolIn && Mathf.Abs(StudentManager.Instance.Teacher_Eigo.transform.position.y - SystemManager.Instance.My) < 2f && StudentManager.Instance.Teacher_Eigo.GetComponent<CharacterStatus>().m_IsRendered._isRendered && StudentManager.Instance.Teacher_Eigo.GetComponent<CharacterAI>().AItitle.IndexOf("Teach") >= 0)
			{
				this.MissionClear(Trophy.ID.Jugyou_Eigo);
			}
			// Here the player must also be inside a fixed box: x 19.6 to 35.23, y 4 to 7.174, z 88
			// to 97.73. The teacher must also be either rendered or within 40 units at a height
			// between 3 and 6.
			if (SystemManager.Instance.m_CharaPlace == SystemManager.PlaceID.SchoolIn && SystemManager.Instance.Mx > 19.6f && SystemManager.Instance.My > 4f && SystemManager.Instance.Mz > 88f && SystemManager.Instance.Mx < 35.23f && SystemManager.Instance.My < 7.174f && SystemManager.Instance.Mz < 97.73 && StudentManager.Instance.Teacher_Kateika.GetComponent<CharacterAI>().AItitle.IndexOf("Teach") >= 0 && (StudentManager.Instance.Teacher_Kateika.GetComponent<CharacterStatus>().m_IsRendered._isRendered || (SystemManager.Instance.GetDistancePlayer(StudentManager.Instance.Teacher_Kateika.transform.position) <= 40f && StudentManager.Instance.Teacher_Kateika.transform.position.y > 3f && StudentManager.Instance.Teacher_Kateika.transform.position.y < 6f)))
			{
				this.MissionClear(Trophy.ID.Jugyou_Kateika_Ankou);
			}
		}
		// Park areas test x and z only, so any height inside the rectangle counts. For example, Mx
		// -110 and Mz -150 lie in this one.
		if (SystemManager.Instance.Mx > -120f && SystemManager.Instance.Mz > -161f && SystemManager.Instance.Mx < -102f && SystemManager.Instance.Mz < -145f)
		{
			this.MissionClear(Trophy.ID.Yuenchi_CoffeeCup);
		}
		if (SystemManager.Instance.Mx > -148f && SystemManager.Instance.Mz > -152f && SystemManager.Instance.Mx < -137f && SystemManager.Instance.Mz < -85f)
		{
			this.MissionClear(Trophy.ID.Yuenchi_Kanransya);
		}
		if (SystemManager.Instance.Mx > -227f && SystemManager.Instance.Mz > -141f && SystemManager.Instance.Mx < -179f && SystemManager.Instance.Mz < -85f)
		{
			this.MissionClear(Trophy.ID.Yuenchi_SwanBoat);
		}
		if (SystemManager.Instance.Mx > -240f && SystemManager.Instance.Mz > -191f && SystemManager.Instance.Mx < -108f && SystemManager.Instance.Mz < -179f)
		{
			this.MissionClear(Trophy.ID.Yuenchi_FreeFall);
		}
		// The coaster trophy depends on the seat held by the character's Sit ability, not on
		// position.
		if (SystemManager.Instance.m_Character.GetComponent<Sit>().m_SitObject.name.IndexOf("coaster") >= 0)
		{
			this.MissionClear(Trophy.ID.Yuenchi_JetCoaster);
		}
		if (SystemManager.Instance.Mx > -120f && SystemManager.Instance.Mz > -88f && SystemManager.Instance.Mx < -87f && SystemManager.Instance.Mz < -46f)
		{
			this.MissionClear(Trophy.ID.Yuenchi_Teddy);
		}
		if (sitObject != null)
		{
			// These four trophies come only from a passed seat, matched by exact object name.
			if (sitObject.name == "GoumonDenkiIsu")
			{
				this.MissionClear(Trophy.ID.GoumonDenkiIsu);
			}
			if (sitObject.name == "GoumonHarituke")
			{
				this.MissionClear(Trophy.ID.GoumonHarituke);
			}
			if (sitObject.name == "GoumonKousoku")
			{
				this.MissionClear(Trophy.ID.GoumonKousoku);
			}
			if (sitObject.name == "GoumonSankakuMokuba")
			{
				this.MissionClear(Trophy.ID.GoumonSankakuMokuba);
			}
		}
	}

	public void Save()
	{
		// The current slot string is appended to the key, so each slot keeps its own trophy array.
		ES3.Save<Trophy[]>("trophys" + SaveGameManager.Instance.SlotStr(), this.trophys);
	}

	public void Load()
	{
		string key = "trophys" + SaveGameManager.Instance.SlotStr();
		Trophy[] saved = null;
		if (ES3.KeyExists(key))
		{
			saved = ES3.Load<Trophy[]>(key);
		}
		if (saved != null)
		{
			this.ClearCopy(saved);
		}
		// This runs even when nothing was loaded, in which case TrophyCar230Clear follows the
		// inspector defaults.
		if (this.MissionCheck(Trophy.ID.Car230kmh))
		{
			SystemManager.Instance.TrophyCar230Clear = true;
		}
	}

	/// <summary>
	/// Copies only Clear, matched by array position rather than by ID, so the order of trophys must
	/// match the saved order. For example, 40 saved entries against 46 current ones leave the last
	/// 6 unchanged.
	/// </summary>
	public void ClearCopy(Trophy[] saved)
	{
		int count = this.trophys.GetLength(0);
		for (int i = 0; i < count; i++)
		{
			if (i >= saved.GetLength(0))
			{
				break;
			}
			this.trophys[i].Clear = saved[i].Clear;
		}
	}

	/// <summary>
	/// The Conditional attributes drop calls to this method from builds that define neither
	/// UNITY_EDITOR nor DEVELOPMENT_BUILD.
	/// </summary>
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	[System.Diagnostics.Conditional("DEVELOPMENT_BUILD")]
	private void DebugLog(object message)
	{
		Debug.Log(message);
	}

	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	[System.Diagnostics.Conditional("DEVELOPMENT_BUILD")]
	private void DebugLogError(object message)
	{
		Debug.LogError(message);
	}

	public enum AreaName
	{
		None,
		cup,
		kanran,
		swan,
		freefall,
		jetcoaster,
		teddy
	}
}
