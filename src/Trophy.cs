/*
 * Serializable record of one trophy: its ID, whether it is cleared, and Skip and Secret flags,
 * kept in arrays that are saved through ES3.
 */
using System;
using UnityEngine;

[Serializable]
public class Trophy
{
	/// <summary>
	/// Member names double as localization keys, via ToString in trophy messages, so renaming one
	/// changes the text it looks up.
	/// </summary>
	public enum ID
	{
		None,
		Jugyou_Kateika_Ankou,
		Jugyou_Kokugo,
		Jugyou_PC,
		Jugyou_Taiiku_Marathon,
		Jugyou_Taiiku_Ballet,
		Jugyou_Taiiku_Swim,
		Event_Ga,
		Event_Gaikotu,
		Event_Yakuza,
		Yuenchi_CoffeeCup,
		Yuenchi_FreeFall,
		Yuenchi_Kanransya,
		Yuenchi_JetCoaster,
		Yuenchi_SwanBoat,
		Yuenchi_Teddy,
		Sushiya_Eat,
		Car230kmh,
		SitMySeat,
		Event_Ankou,
		CarSchoolRoof,
		GoumonSankakuMokuba,
		GoumonKousoku,
		GoumonHarituke,
		GoumonDenkiIsu,
		Event_UFO,
		Event_Zou,
		Jugyou_Eigo,
		LikeMinus500,
		LikeMinus100,
		LikePlus100,
		LikePlus200,
		LikePlus300,
		LikePlus400,
		LikePlus500,
		Event_LostPerson,
		Kill_100over,
		Event_Momogumi,
		LikeMinus1000,
		Event_TeddyShowClear,
		Event_PartyPeople,
		Event_Wedding1,
		Suiro,
		JetAoiRun,
		FindBijuuMike,
		ScrubCollect,
		SuiroGaikotu
	}

	public Trophy.ID tID;

	public bool Clear;

	public bool Skip;

	public bool Secret;
}
