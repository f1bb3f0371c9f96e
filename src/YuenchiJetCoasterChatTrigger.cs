using UnityEngine;
using RootMotion.FinalIK;
using Opsive.ThirdPersonController;

public class YuenchiJetCoasterChatTrigger : MonoBehaviour {
	
	[SerializeField] int Snum;
	[SerializeField] Type mType;
	public enum Type {
		JetCoaster,CoffeeCup,Balloon,FreeFall,SwanBoat
	}

	void OnTriggerEnter(Collider other) {
		// Non-balloon triggers react only to colliders on the "Sit" layer; the balloon accepts any
		// collider.
		if (LayerMask.LayerToName(other.gameObject.layer) != "Sit" && mType != Type.Balloon) return;
		SitObject mSitObject = other.GetComponent<SitObject>();
		// Non-balloon triggers need a seated SitObject; the balloon chats through ChatEvent
		// components on the collider itself.
		if ((mSitObject != null && mSitObject.isSitting()) || mType == Type.Balloon) {
			ChatEvent[] mChatEvent;
			if (mSitObject != null) {
				mChatEvent = mSitObject.GetComponentsInChildren<ChatEvent>();
			} else {
				mChatEvent = other.GetComponents<ChatEvent>();
			}
			if (mChatEvent == null) return;
			for (int i=0; i<mChatEvent.GetLength(0); i++) {
				// Sex 0 and 1 get different lines; other values get only the lines without a sex
				// check.
				int sex = mChatEvent[i].GetComponent<CharacterStatus>().Sex;
				//ジェットコースター
				if (mType == Type.JetCoaster) {
					if (Snum == 0) {
						if (sex == 0) mChatEvent[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("よし、行くぞ！"),5f);
						if (sex == 1) mChatEvent[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("しゅっぱつー！"),5f);
					}
					if (Snum == 1) {
						if (sex == 0) mChatEvent[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("ふはは！"),5f);
						if (sex == 1) mChatEvent[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("のぼるよー！"),5f);
					}
					if (Snum == 3) {
						if (sex == 0) mChatEvent[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("おぉうー！！"),5f);
						if (sex == 1) mChatEvent[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("くるーくるよー！！"),5f);
					}
					if (Snum == 4) {
						mChatEvent[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("ほんぎゃぇぃー！！"),5f);
						if (sex == 1) SingletonMonoBehaviour<SoundManager>.Instance.PlayVoice("hito_ge_himei01_Short_m");
					}
					// Lines without a sex check are said by every rider.
					if (Snum == 8) {
						mChatEvent[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("またのぼるー！？"),5f);
					}
					if (Snum == 9) {
						if (sex == 0) mChatEvent[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("うおぉー！"),5f);
						if (sex == 1) {
							mChatEvent[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("おそらがぎゃくになったよ！あはは！"),5f);
							CharacterStatus status = mChatEvent[i].GetComponent<CharacterStatus>();
							if (status != null) status.SetShapeSmile(0f);
						}
					}
					if (Snum == 10) {
						mChatEvent[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("ひっひっふー！"),5f);
					}
					if (Snum == 11) {
						if (sex == 0) mChatEvent[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("楽しかったな！"),5f);
						if (sex == 1) mChatEvent[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("あー、楽しかった！"),5f);
						CharacterStatus status = mChatEvent[i].GetComponent<CharacterStatus>();
						if (status != null) {
							status.SetShapeSmile(0f);
							status.AddMood(2);
						}
					}
				}
				//気球
				if (mType == Type.Balloon) {
					if (Snum == 0) {
						if (sex == 0) mChatEvent[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("おお、高いなー。"),5f);
						if (sex == 1) mChatEvent[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("たかーい！"),5f);
						//目線上
						LookAtIK mLook = mChatEvent[i].GetComponent<LookAtIK>();
						if (mLook != null) mLook.enabled = false;
					}
					// Snum 11 is the end of the ride and raises mood by 2.
					if (Snum == 11) {
						if (sex == 0) mChatEvent[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("楽しかったな！"),5f);
						if (sex == 1) mChatEvent[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("あー、楽しかった！"),5f);
						CharacterStatus status = mChatEvent[i].GetComponent<CharacterStatus>();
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
						if (sex == 0) mChatEvent[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("おお、高いなー。"),5f);
						if (sex == 1) mChatEvent[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("たかーい！"),5f);
						//目線上
						LookAtIK mLook = mChatEvent[i].GetComponent<LookAtIK>();
						if (mLook != null) mLook.enabled = false;
					}
					if (Snum == 1) {
						if (sex == 0) mChatEvent[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("うおぉーっ！"),5f);
						if (sex == 1) {
							mChatEvent[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("きゃーっ！！"),5f);
							SingletonMonoBehaviour<SoundManager>.Instance.PlayVoice("hito_ge_himei01_Short_m");
						}
						CharacterStatus status = mChatEvent[i].GetComponent<CharacterStatus>();
						if (status != null) {
							status.SetShapeSmile(0f);
							status.SetShapeMouthOpen(0f);
						}
					}
					if (Snum == 11) {
						if (sex == 0) mChatEvent[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("楽しかったな！"),5f);
						if (sex == 1) mChatEvent[i].Chat(SingletonMonoBehaviour<Localize>.Instance.FindChat("あー、楽しかった！"),5f);
						CharacterStatus status = mChatEvent[i].GetComponent<CharacterStatus>();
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
