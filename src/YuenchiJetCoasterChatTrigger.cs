/*
 * Makes riders speak when a ride vehicle passes this trigger. mType names the ride and Snum the
 * point along it. For each ChatEvent on the entering seat, or for Balloon on the entering object
 * itself, it picks a localized line by the speaker's CharacterStatus.Sex, and may change face
 * shapes, mood or gaze or play a scream. CoffeeCup and SwanBoat have no branch, so their triggers
 * produce nothing.
 */
using UnityEngine;
using RootMotion.FinalIK;
using Opsive.ThirdPersonController;

public class YuenchiJetCoasterChatTrigger : MonoBehaviour {
	
	/// <summary>
	/// Compared against fixed values per ride; a value with no branch, such as 2, 5, 6 or 7 on
	/// JetCoaster, gives no line.
	/// </summary>
	[SerializeField] int Snum;
	[SerializeField] Type mType;
	public enum Type {
		JetCoaster,CoffeeCup,Balloon,FreeFall,SwanBoat
	}

	void OnTriggerEnter(Collider other) {
		// Other rides accept only colliders on the Sit layer; Balloon accepts any layer.
		if (LayerMask.LayerToName(other.gameObject.layer) != "Sit" && mType != Type.Balloon) return;
		SitObject seat = other.GetComponent<SitObject>();
		// Non-Balloon rides also need a SitObject whose isSitting() is true; Balloon carries on
		// even without one.
		if ((seat != null && seat.isSitting()) || mType == Type.Balloon) {
			ChatEvent[] chatEvents;
			if (seat != null) {
				// Collects ChatEvents from the seat and all its children, so every rider parented
				// under the seat speaks.
				chatEvents = seat.GetComponentsInChildren<ChatEvent>();
			} else {
				chatEvents = other.GetComponents<ChatEvent>();
			}
			// Unity's GetComponents returns an empty array rather than null when nothing is found,
			// so an empty result just skips the loop.
			if (chatEvents == null) return;
			for (int i=0; i<chatEvents.GetLength(0); i++) {
				// Sex 0 and 1 select the lines; any other value gets only the shared lines at Snum
				// 4, 8 and 10.
				int sex = chatEvents[i].GetComponent<CharacterStatus>().Sex;
				//ジェットコースター
				if (mType == Type.JetCoaster) {
					if (Snum == 0) {
						// Each line is looked up through Localize.FindChat and shown for 5
						// seconds.
						if (sex == 0) chatEvents[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("よし、行くぞ！"),5f);
						if (sex == 1) chatEvents[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("しゅっぱつー！"),5f);
					}
					if (Snum == 1) {
						if (sex == 0) chatEvents[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("ふはは！"),5f);
						if (sex == 1) chatEvents[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("のぼるよー！"),5f);
					}
					if (Snum == 3) {
						if (sex == 0) chatEvents[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("おぉうー！！"),5f);
						if (sex == 1) chatEvents[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("くるーくるよー！！"),5f);
					}
					if (Snum == 4) {
						// Every rider gets the same line here; only sex 1 also triggers the scream
						// voice.
						chatEvents[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("ほんぎゃぇぃー！！"),5f);
						if (sex == 1) SingletonMonoBehaviour<SoundManager>.Instance.PlayVoice("hito_ge_himei01_Short_m");
					}
					if (Snum == 8) {
						chatEvents[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("またのぼるー！？"),5f);
					}
					if (Snum == 9) {
						if (sex == 0) chatEvents[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("うおぉー！"),5f);
						if (sex == 1) {
							chatEvents[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("おそらがぎゃくになったよ！あはは！"),5f);
							CharacterStatus status = chatEvents[i].GetComponent<CharacterStatus>();
							if (status != null) status.SetShapeSmile(0f);
						}
					}
					if (Snum == 10) {
						chatEvents[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("ひっひっふー！"),5f);
					}
					if (Snum == 11) {
						if (sex == 0) chatEvents[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("楽しかったな！"),5f);
						if (sex == 1) chatEvents[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("あー、楽しかった！"),5f);
						// At the end of the ride each rider smiles and gains 2 mood.
						CharacterStatus status = chatEvents[i].GetComponent<CharacterStatus>();
						if (status != null) {
							status.SetShapeSmile(0f);
							status.AddMood(2);
						}
					}
				}
				//気球
				if (mType == Type.Balloon) {
					if (Snum == 0) {
						if (sex == 0) chatEvents[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("おお、高いなー。"),5f);
						if (sex == 1) chatEvents[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("たかーい！"),5f);
						//目線上
						LookAtIK lookAt = chatEvents[i].GetComponent<LookAtIK>();
						if (lookAt != null) lookAt.enabled = false;
					}
					if (Snum == 11) {
						if (sex == 0) chatEvents[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("楽しかったな！"),5f);
						if (sex == 1) chatEvents[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("あー、楽しかった！"),5f);
						CharacterStatus status = chatEvents[i].GetComponent<CharacterStatus>();
						if (status != null) {
							status.SetShapeReset();
							status.SetShapeSmile(0f);
							status.AddMood(2);
						}
					}
				}
				//FreeFall
				if (mType == Type.FreeFall) {
					if (Snum == 0) {
						if (sex == 0) chatEvents[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("おお、高いなー。"),5f);
						if (sex == 1) chatEvents[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("たかーい！"),5f);
						//目線上
						LookAtIK lookAt = chatEvents[i].GetComponent<LookAtIK>();
						if (lookAt != null) lookAt.enabled = false;
					}
					if (Snum == 1) {
						if (sex == 0) chatEvents[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("うおぉーっ！"),5f);
						if (sex == 1) {
							chatEvents[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("きゃーっ！！"),5f);
							SingletonMonoBehaviour<SoundManager>.Instance.PlayVoice("hito_ge_himei01_Short_m");
						}
						// On the drop, riders of both sexes get the smile and open-mouth shapes.
						CharacterStatus status = chatEvents[i].GetComponent<CharacterStatus>();
						if (status != null) {
							status.SetShapeSmile(0f);
							status.SetShapeMouthOpen(0f);
						}
					}
					if (Snum == 11) {
						if (sex == 0) chatEvents[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("楽しかったな！"),5f);
						if (sex == 1) chatEvents[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("あー、楽しかった！"),5f);
						CharacterStatus status = chatEvents[i].GetComponent<CharacterStatus>();
						if (status != null) {
							status.SetShapeReset();
							status.SetShapeSmile(0f);
							status.AddMood(2);
						}
					}
				}
			}
		}
	}
}
