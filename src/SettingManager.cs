using UnityEngine;

/// <summary>
/// Settings that live across scenes: the save flags ("Saved", empty before the first save), the
/// first-run flag "Started", the memory-saving mode "MemorySave" (global ES3 keys), and the control
/// style chosen on the first new game (JoystickON, applied by SaveGameManager when JoystickSetFlag).
/// </summary>
public class SettingManager : MonoBehaviour
{
    private static SettingManager instance;

    public bool[] Saved = new bool[0];
    public bool Started;
    public bool JoystickSetFlag;
    public bool JoystickON;
    public bool MemorySave;

    private bool loaded;

    public static SettingManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SettingManager>();
                if (instance == null)
                {
                    Debug.LogError(typeof(SettingManager) + " is nothing");
                    return null;
                }
            }
            // Read before its Awake when another script asks first.
            if (!instance.loaded)
            {
                instance.Load();
            }
            return instance;
        }
    }

    void Awake()
    {
        // The first one is kept across scenes; a copy in a scene loaded later (the title again)
        // only refreshes it from the save and removes itself.
        if (this != Instance)
        {
            instance.Load();
            Destroy(this);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }

    public void Load()
    {
        loaded = true;
        if (ES3.KeyExists("Saved")) Saved = ES3.Load<bool[]>("Saved");
        if (ES3.KeyExists("Started")) Started = ES3.Load<bool>("Started");
        if (ES3.KeyExists("MemorySave")) MemorySave = ES3.Load<bool>("MemorySave");
    }
}
