/*
 * Activates the ActiveCharacters entries one per frame in array order, then disables itself; Awake
 * turns it off at once when the array is null or empty.
 */
using UnityEngine;

public class CharacterActiveManager : MonoBehaviour
{
    [SerializeField]
    private GameObject[] ActiveCharacters;
    private int Cnt;
    private int Max;

    private void Awake()
    {
        Max = ActiveCharacters != null ? ActiveCharacters.GetLength(0) : 0;
        if(ActiveCharacters == null || Max <= 0)
        {
            this.enabled = false;
        }
    }

    private void Update()
    {
        ActiveCharacters[Cnt].SetActive(true);
        Cnt++;
        if(Max <= Cnt)
        {
            this.enabled = false;
        }
    }
}
