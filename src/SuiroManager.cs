/*
 * Counts the gates passed in one direction through a waterway and clears a mission after four in a
 * row.
 */
using UnityEngine;

public class SuiroManager : MonoBehaviour
{
    public static SuiroManager Instance;
    [SerializeField] int SuiroTuka;
    void Awake()
    {
        Instance = this;
    }
    public void SuiroEnter(int gate)
    {
        // Only the next gate in sequence moves the count: gates 1, 2, 3, 4 raise it to 4, and
        // gates 4, 3, 2, 1 from zero lower it to -4; any other gate leaves it unchanged.
        if(SuiroTuka == 0 && gate == 1)
        {
            SuiroTuka++;
        }
        if(SuiroTuka == 1 && gate == 2)
        {
            SuiroTuka++;
        }
        if (SuiroTuka == 2 && gate == 3)
        {
            SuiroTuka++;
        }
        if (SuiroTuka == 3 && gate == 4)
        {
            SuiroTuka++;
        }
        if (SuiroTuka == 0 && gate == 4)
        {
            SuiroTuka--;
        }
        if (SuiroTuka == -1 && gate == 3)
        {
            SuiroTuka--;
        }
        if (SuiroTuka == -2 && gate == 2)
        {
            SuiroTuka--;
        }
        if (SuiroTuka == -3 && gate == 1)
        {
            SuiroTuka--;
        }
        // Once the count is 4 or -4, every later entry calls MissionClear again.
        if (SuiroTuka >= 4 || SuiroTuka <= -4)
        {
            TrophyManager.Instance.MissionClear(Trophy.ID.Suiro);
        }
    }
}
public class SuiroTukaTrigger : MonoBehaviour
{
    [SerializeField] int num;
    void OnTriggerEnter(Collider other)
    {
        SuiroManager.Instance.SuiroEnter(num);
    }
}
