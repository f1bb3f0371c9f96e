/*
 * Lets the player change the speed of an AnimeRotate and a set of Animators through a choice
 * prompt. SpeedUp and SpeedDown step Speed by Value, clamp it to Min..Max, and write it to all of
 * them.
 */
using UnityEngine;

public class YuenchiSwitchSpeedTrigger : MonoBehaviour {

	//ドームの早さ
	[SerializeField] AnimeRotate m_AnimeRotate;
	[SerializeField] Animator[] Aclips;
	public float Speed;
	public float Min;
	public float Value = 5;
	public float Max = 100;
	string[] choices = {"SPEED UP","SPEED DOWN"};

	void Start () {
		if (m_AnimeRotate != null) Speed = m_AnimeRotate.speed;
		// If both are set, the first Animator's speed wins.
		if (Aclips != null && Aclips.GetLength(0) > 0) Speed = Aclips[0].speed;
	}

	void OnTriggerEnter(Collider other) {
		// Trigger colliders and anything not tagged Player are ignored.
		if (other.isTrigger || other.tag != "Player")return;
		SystemManager.Instance.ShowSentakusi(Min + "   /      [ SPEED  " + Speed + " ]     /   " + Max, choices, null, gameObject, SentakuManager.Sentaku.SpeedUpDown);
	}

	public void SpeedUp() {
		Speed += Value;
		//６と１１と５１は抜いてしまう
		if (Speed == 6f || Speed == 11f || Speed == 51f) Speed--;
		if (Speed == 5.3f) Speed = 5f;
		if (Speed > Max) Speed = Max;
		SpeedEnter();
	}
	public void SpeedDown() {
		Speed -= Value;
		if (Speed < Min) Speed = Min;
		SpeedEnter();
	}
	void SpeedEnter() {
		if (m_AnimeRotate != null) m_AnimeRotate.speed = Speed;
		if (Aclips != null) {
			for (int i=0; i<Aclips.GetLength(0); i++) {
				Aclips[i].speed = Speed;
			}
		}
	}
}
