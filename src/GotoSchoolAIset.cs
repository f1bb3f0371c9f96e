using UnityEngine;

/// <summary>
/// The commute a student runs before the class schedule (StudentManager prepends it). Its first
/// entry's begin time is also the student's wake-up time.
/// </summary>
public class GotoSchoolAIset : MonoBehaviour
{
    public CharacterAI_Set GotoSchoolAI;
}
