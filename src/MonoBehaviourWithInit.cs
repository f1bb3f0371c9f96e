using UnityEngine;

/// <summary>
/// Base of SingletonMonoBehaviour: Init runs once, either when the singleton is first found or
/// from Awake, whichever comes first.
/// </summary>
public abstract class MonoBehaviourWithInit : MonoBehaviour
{
    private bool isInitialized = false;

    protected virtual void Awake()
    {
        InitIfNeeded();
    }

    public void InitIfNeeded()
    {
        if (isInitialized)
        {
            return;
        }
        // Set before Init so a lookup of Instance inside Init does not run it again.
        isInitialized = true;
        Init();
    }

    // Setup of the derived class; runs once.
    protected virtual void Init()
    {
    }
}
