using UnityEngine;

/// <summary>
/// Shows a money object and awards a trophy the first time a collider enters this trigger. With
/// CarOnly set, only a Car-tagged collider counts, and only while drive mode is on.
/// </summary>
public class MoneyActiveTrigger : MonoBehaviour
{
    [SerializeField] GameObject MoneyObj;
    [SerializeField] int MoneyNum;
    [SerializeField] bool CarOnly;
    [SerializeField] bool GotFlag;

    private void OnTriggerEnter(Collider other)
    {
        if (!GotFlag)
        {
            // The checks against the Player, Character 1 and Enemy tags return early just as the
            // final Car check would.
            if (CarOnly)
            {
                if (other.tag == "Player")
                {
                    return;
                }
                if (other.tag == "Character 1")
                {
                    return;
                }
                if (other.tag == "Enemy")
                {
                    return;
                }
                if (other.tag != "Car")
                {
                    return;
                }
                if (!SystemManager.Instance.DriveModeNow)
                {
                    return;
                }
            }
            // Once GotFlag is latched, every later entry is ignored.
            GotFlag = true;
            MoneyObj.SetActive(true);
            TrophyManager.Instance.MissionClear(Trophy.ID.CarSchoolRoof);
        }
    }
}
