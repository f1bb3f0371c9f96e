using UnityEngine;

/// <summary>
/// Holds every item asset of the game; a loaded item is swapped for a fresh copy of the asset with
/// the same Name (SaveGameManager.LoadStatusItems).
/// </summary>
public class ItemManager : MonoBehaviour
{
    private static ItemManager instance;

    public ItemSub[] itemsubs = new ItemSub[0];

    public static ItemManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ItemManager>();
                if (instance == null)
                {
                    Debug.LogError(typeof(ItemManager) + " is nothing");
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
