/*
 * Publishes itself as the static Instance in Start and holds a YuenchiWayPointEvent reference.
 */
using UnityEngine;
using DG.Tweening;
using RootMotion.FinalIK;
using Opsive.ThirdPersonController;

public class YuenchiManager : MonoBehaviour {

	public static YuenchiManager Instance;
	[SerializeField] public YuenchiWayPointEvent m_YuenchiWayPointEvent;

	void Start () {
		Instance = this;
	}
}
