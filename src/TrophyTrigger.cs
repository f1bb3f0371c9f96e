/*
 * Clears its inspector-chosen trophy when a non-trigger player collider enters, under rules
 * specific to the marathon and ballet trophies.
 */
using System;
using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.Abilities;
using Opsive.ThirdPersonController.Integrations.EVP;
using UnityEngine;

public class TrophyTrigger : MonoBehaviour
{
	private void OnTriggerEnter(Collider other)
	{
		// Trigger colliders on the player are ignored, so only non-trigger colliders run the
		// checks.
		if (other.isTrigger)
		{
			return;
		}
		if (other.CompareTag("Player"))
		{
			// The marathon counts only when none of the fly, segway, ride or drive abilities is
			// active, GameTime is at least 30600, and the entering object's name contains "Jaji"
			// or "Gym".
			if (this.m_trophy == Trophy.ID.Jugyou_Taiiku_Marathon && !other.GetComponent<Fly>().IsActive && !other.GetComponent<SegwayRide>().IsActive && !other.GetComponent<Ride>().IsActive && !other.GetComponent<DriveEdyVehicle>().IsActive && SystemManager.Instance.GameTime >= 30600f && (other.gameObject.name.IndexOf("Jaji") >= 0 || other.gameObject.name.IndexOf("Gym") >= 0))
			{
				TrophyManager.Instance.MissionClear(this.m_trophy);
			}
			if (this.m_trophy == Trophy.ID.Jugyou_Taiiku_Ballet && !other.GetComponent<SegwayRide>().IsActive && !other.GetComponent<Ride>().IsActive && !other.GetComponent<DriveEdyVehicle>().IsActive && other.gameObject.name.IndexOf("Hakutyo") >= 0)
			{
				// Entering while the generic animation plays stops it and returns. Entries
				// therefore alternate between stopping the dance and clearing the trophy plus
				// starting "DanceRotate".
				if (other.GetComponent<GenericAnime>().IsActive)
				{
					other.GetComponent<RigidbodyCharacterController>().TryStopGenericAnime();
					return;
				}
				TrophyManager.Instance.MissionClear(this.m_trophy);
				other.GetComponent<RigidbodyCharacterController>().TryStartGenericAnime("DanceRotate", "DanceRotate", false, true, false);
			}
		}
	}

	[SerializeField]
	private Trophy.ID m_trophy;
}
