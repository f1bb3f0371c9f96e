/*
 * Tracks which scene items are picked up, treating an inactive item as taken, and stores those
 * flags through ES3 under a key suffixed with the current save slot. On its first Update it
 * applies saved flags only if a load is pending and a save exists, then disables itself, so that
 * check runs a single time. Save and Load use the same key string, and Awake sizes the flag array
 * to Items before either can run.
 */
using UnityEngine;

public class PickupItemActiveManager : MonoBehaviour
{
    public static PickupItemActiveManager Instance;
    [SerializeField] GameObject[] Items;
    bool[] IGetFlag;
    private void Awake()
    {
        Instance = this;
        IGetFlag = new bool[Items.GetLength(0)];
        for (int i = 0; i < IGetFlag.GetLength(0); i++)
        {
            IGetFlag[i] = false;
        }
    }
    void Update()
    {
        if (SaveGameManager.Instance.LoadFlag && Load())
        {
            CheckItemVisible();

        }
        enabled = false;
    }

    public void Save()
    {
        for (int i = 0; i < Items.GetLength(0); i++)
        {
            // An item counts as picked up exactly when it is inactive, so anything else that
            // deactivates an item also marks it taken at the next Save.
            IGetFlag[i] = !Items[i].activeSelf;
        }


        ES3.Save<bool[]>("IGetFlag" + SaveGameManager.Instance.SlotStr(), IGetFlag);
    }
    public bool Load()
    {
        bool found = false;

        string key_str = "IGetFlag" + SaveGameManager.Instance.SlotStr();

        if (ES3.KeyExists(key_str))
        {
            bool[] loadIGetFlag = ES3.Load<bool[]>(key_str);
            found = true;
            // Copies by the saved array's length, so a shorter save leaves the remaining flags
            // false and those items visible; the save must not be longer than Items.
            for (int i = 0; i < loadIGetFlag.GetLength(0); i++)
            {
                IGetFlag[i] = loadIGetFlag[i];
            }

        }

        return found;


    }
    public void CheckItemVisible()
    {
        for (int i = 0; i < Items.GetLength(0); i++)
        {


            // Only items whose active state differs from the flag are toggled: a taken item is
            // hidden and any other item is shown.
            if (Items[i].activeSelf != !(IGetFlag[i]))
            {
                Items[i].SetActive(!(IGetFlag[i]));
            }

        }
    }
}
