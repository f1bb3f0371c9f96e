/*
 * Keeps a single LoadGameManager alive across scene loads. It holds a load flag and a slot number
 * that other code can read.
 */
using UnityEngine;

public class LoadGameManager : SingletonMonoBehaviour<LoadGameManager>
{
    public bool LoadFlag = false;
    /// <summary>
    /// -1 until other code assigns a slot.
    /// </summary>
    public int LoadSlot = -1;

    private void Awake()
    {
        // A duplicate destroys only this component, not its GameObject, so anything else on that
        // object stays.
        if (this != SingletonMonoBehaviour<LoadGameManager>.Instance)
        {
            Destroy(this);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }


    private void Start()
    {

    }
}
