using UnityEngine;

/// <summary>
/// Ragdoll templates for Mixamo bodies, handed to RagdollGenerater.RagdollCopy of characters that
/// events spawn.
/// </summary>
public class RagdollManager : MonoBehaviour
{
    private static RagdollManager instance;

    public GameObject RagdollGirlMixamo;
    public GameObject RagdollBoyMixamo;

    public static RagdollManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<RagdollManager>();
                if (instance == null)
                {
                    Debug.LogError(typeof(RagdollManager) + " is nothing");
                }
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }
}
