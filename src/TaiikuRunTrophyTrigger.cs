/*
 * Clears the serialized trophy when the player's own solid collider enters this trigger. The
 * player must be on foot and have a matching object name. m_trophy chooses which of three checks
 * runs, and each check has the same vehicle test but its own name substrings. Nothing here stops
 * the same trophy from being cleared again on a later entry.
 */
using System;
using UnityEngine;

using Opsive.ThirdPersonController.Abilities;
using Opsive.ThirdPersonController.Integrations.EVP;

public class TaiikuRunTrophyTrigger : MonoBehaviour
{

    /// <summary>
    /// Only the Marathon, Ballet and Swim IDs lead to a MissionClear call; any other value makes
    /// the trigger do nothing.
    /// </summary>
    [SerializeField] Trophy.ID m_trophy;

    //体育館



    private void OnTriggerEnter(Collider other)
    {
        //あたり
        if (!other.isTrigger && other.CompareTag("Player"))
        {
            if (m_trophy == Trophy.ID.Jugyou_Taiiku_Marathon)
            {
                // The collider's object must carry Fly, SegwayRide, Ride and DriveEdyVehicle. If
                // any of them is active, the entry is ignored.
                if (other.GetComponent<Fly>().IsActive || other.GetComponent<SegwayRide>().IsActive || other.GetComponent<Ride>().IsActive || other.GetComponent<DriveEdyVehicle>().IsActive)
                {
                }
                else
                {
                    // IndexOf is case-sensitive, so the name must contain "Jaji" or "Gym" exactly
                    // as written.
                    if (other.gameObject.name.IndexOf("Jaji") >= 0 || other.gameObject.name.IndexOf("Gym") >= 0)
                    {
                        TrophyManager.Instance.MissionClear(m_trophy);
                    }
                }
            }

            if (m_trophy == Trophy.ID.Jugyou_Taiiku_Ballet)
            {
                if (other.GetComponent<Fly>().IsActive || other.GetComponent<SegwayRide>().IsActive || other.GetComponent<Ride>().IsActive || other.GetComponent<DriveEdyVehicle>().IsActive)
                {
                }
                else
                {
                    if (other.gameObject.name.IndexOf("Hakutyo") >= 0)
                    {
                        TrophyManager.Instance.MissionClear(m_trophy);
                    }
                }
            }

            if (m_trophy == Trophy.ID.Jugyou_Taiiku_Swim)
            {
                if (other.GetComponent<Fly>().IsActive || other.GetComponent<SegwayRide>().IsActive || other.GetComponent<Ride>().IsActive || other.GetComponent<DriveEdyVehicle>().IsActive)
                {
                }
                else
                {
                    // Both "Swim" and "swim" are tested because the substring match is
                    // case-sensitive.
                    if (other.gameObject.name.IndexOf("Swim") >= 0 || other.gameObject.name.IndexOf("swim") >= 0)
                    {
                        TrophyManager.Instance.MissionClear(m_trophy);
                    }
                }
            }
        }
    }
}
