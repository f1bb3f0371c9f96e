/*
 * Saves and restores which money objects have been collected, per save slot, through ES3. A true
 * flag means collected, and a collected object is shown as inactive. Update runs only once: if the
 * save manager is loading and a key exists, it applies the saved flags and then turns itself off.
 */
using UnityEngine;

public class MoneyActiveManager : MonoBehaviour
{
    public static MoneyActiveManager Instance;
    [SerializeField] GameObject[] Moneys;
    bool[] MoneyFlag;

    void Awake()
    {
        Instance = this;
        MoneyFlag = new bool[Moneys.GetLength(0)];
        for (int i = 0; i< MoneyFlag.GetLength(0); i++)
        {
            MoneyFlag[i] = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (SaveGameManager.Instance.LoadFlag)
        {
            if (Load())
            {
                CheckMoneyVisible();
                
            }
        }
        // Turns itself off even when nothing is loaded, so the restore is tried only on the first
        // frame.
        enabled = false;
    }

    public void Save()
    {
        for (int i = 0; i < Moneys.GetLength(0); i++)
        {
            // The flag is rebuilt from whether each object is currently active.
            MoneyFlag[i] = !(Moneys[i].activeSelf);
        }
        ES3.Save<bool[]>("MoneyFlag" + SaveGameManager.Instance.SlotStr(), MoneyFlag);
    }
    public bool Load()
    {
        bool ret = false;
        var key = "MoneyFlag" + SaveGameManager.Instance.SlotStr();
        if (ES3.KeyExists(key))
        {
            bool[] saved = ES3.Load<bool[]>(key);
            ret = true;
            // Copies only as many flags as both the save and Moneys hold; extra saved flags are
            // skipped.
            for (int i = 0; i < saved.GetLength(0) && i < MoneyFlag.GetLength(0); i++)
            {                
                MoneyFlag[i] = saved[i];
            }
        }
        return ret;
    }
    public void CheckMoneyVisible()
    {
        for (int i = 0; i < Moneys.GetLength(0); i++)
        {
            // The object's state is changed only when it disagrees with its flag. A flag of true
            // on an active object hides it, and a flag of false on an inactive object shows it.
            if (Moneys[i].activeSelf == MoneyFlag[i])
            {
                Moneys[i].SetActive(!(MoneyFlag[i]));
            }
        }
    }
}
