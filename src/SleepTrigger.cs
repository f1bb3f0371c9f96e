/*
 * Links the SleepObject component on this GameObject to a player's Sleep ability while the
 * player's collider is inside this trigger, and clears the link on exit unless the ability is
 * active. Only colliders tagged Player that are not triggers and whose name lacks "Dummy" count;
 * players without a Sleep component are ignored.
 */
using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.Abilities;
using UnityEngine;

public class SleepTrigger : MonoBehaviour
{
	public Opsive.ThirdPersonController.SleepObject m_SleepObject;

	private void Awake()
	{
		// Replaces any value set in the inspector, and is null when this GameObject has no
		// SleepObject component.
		m_SleepObject = GetComponent<Opsive.ThirdPersonController.SleepObject>();
	}
	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player") && !other.isTrigger && other.name.IndexOf("Dummy") == -1)
		{
			global::Opsive.ThirdPersonController.Abilities.Sleep sleep = other.GetComponent<global::Opsive.ThirdPersonController.Abilities.Sleep>();
			if (sleep == null)
			{
				return;
			}
			sleep.SetSleepObject(m_SleepObject);
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.CompareTag("Player") && !other.isTrigger && other.name.IndexOf("Dummy") == -1)
		{
			global::Opsive.ThirdPersonController.Abilities.Sleep sleep = other.GetComponent<global::Opsive.ThirdPersonController.Abilities.Sleep>();
			if (sleep == null)
			{
				return;
			}
			// A Sleep ability that is running keeps its sleep object after the player leaves; only
			// an inactive one has it cleared.
			if (!sleep.IsActive)
			{
				other.GetComponent<global::Opsive.ThirdPersonController.Abilities.Sleep>().SetSleepObject(null);
			}
		}
	}
}
