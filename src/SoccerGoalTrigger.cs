/*
 * Calls OodamaManager's Goal with this goal's index (A=0, B=1) when a Player or Character 1
 * collider enters.
 */
using UnityEngine;

public class SoccerGoalTrigger : MonoBehaviour
{
	public enum GoalAB
	{
		A = 0,
		B = 1
	}

	[SerializeField]
	private GoalAB goal;

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player" || other.tag == "Character 1")
		{
			if (OodamaManager.Instance != null)
			{
				OodamaManager.Instance.Goal((int)goal);
			}
		}
	}
}
