using UnityEngine;

/// <summary>
/// A schedule asset (one class's weekday, a club, the commute...). AItime lists the entries in
/// time order; GetNextMove hands out copies so a character's changes never touch the asset.
/// </summary>
[CreateAssetMenu(menuName = "AI/CharacterAI_Set")]
public class CharacterAI_Set : ScriptableObject
{
    public CharacterAI_Time.NextMove[] AItime = new CharacterAI_Time.NextMove[0];

    public CharacterAI_Time.NextMove[] GetNextMove()
    {
        CharacterAI_Time.NextMove[] moves = new CharacterAI_Time.NextMove[AItime.Length];
        for (int i = 0; i < AItime.Length; i++)
        {
            moves[i] = AItime[i] != null ? AItime[i].Clone() : new CharacterAI_Time.NextMove();
        }
        return moves;
    }

    // Out-of-range indexes clamp to the first or last entry; an empty set gives 0:00:00.
    public CharacterAI_Time.Times GetBeginTime(int index)
    {
        CharacterAI_Time.NextMove m = Entry(index);
        return m != null && m.BeginTimeE != null ? m.BeginTimeE.Clone() : new CharacterAI_Time.Times();
    }

    public CharacterAI_Time.Times GetEndTime(int index)
    {
        CharacterAI_Time.NextMove m = Entry(index);
        return m != null && m.EndTimeE != null ? m.EndTimeE.Clone() : new CharacterAI_Time.Times();
    }

    private CharacterAI_Time.NextMove Entry(int index)
    {
        if (AItime == null || AItime.Length == 0)
        {
            return null;
        }
        return AItime[Mathf.Clamp(index, 0, AItime.Length - 1)];
    }
}
