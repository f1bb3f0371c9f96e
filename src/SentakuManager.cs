using UnityEngine;

/// <summary>
/// Routes the answer of a choice dialog to the event that opened it. The 5-argument
/// SystemManager.ShowSentakusi hands the kind and its two objects to SetSentaku; the pick then
/// arrives in SystemManager.ChoiceSentakusi (-1 waiting, 0 none, k = row k) and goes to the
/// handler once.
/// </summary>
public class SentakuManager : MonoBehaviour
{
    public enum Sentaku
    {
        BijuuMikeScrubCollect,
        SpeedUpDown,
        None
    }

    private static SentakuManager instance;

    private Sentaku waiting = Sentaku.None;
    // The switch object that opened the dialog.
    private GameObject switchObj;

    // Made on first use when no scene holds one (it has nothing the scene must fill).
    public static SentakuManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SentakuManager>();
                if (instance == null)
                {
                    instance = new GameObject("SentakuManager").AddComponent<SentakuManager>();
                }
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    public void SetSentaku(Sentaku sentaku, GameObject talk, GameObject sw)
    {
        waiting = sentaku;
        switchObj = sw;
        // Waits for a fresh pick, not one left from an earlier dialog.
        SystemManager.Instance.ChoiceSentakusi = -1;
    }

    void Update()
    {
        if (waiting == Sentaku.None || SystemManager.Instance == null)
        {
            return;
        }
        int choice = SystemManager.Instance.ChoiceSentakusi;
        if (choice >= 0)
        {
            Decide(choice);
        }
    }

    public void Decide(int choice)
    {
        Sentaku sentaku = waiting;
        waiting = Sentaku.None;
        switch (sentaku)
        {
            case Sentaku.BijuuMikeScrubCollect:
                // "OK": the scrub hunt starts.
                if (choice == 1)
                {
                    ScrubManager.Instance.StartCollect();
                }
                break;
            case Sentaku.SpeedUpDown:
                YuenchiSwitchSpeedTrigger sw = switchObj != null ? switchObj.GetComponent<YuenchiSwitchSpeedTrigger>() : null;
                if (sw != null)
                {
                    if (choice == 1) sw.SpeedUp();
                    if (choice == 2) sw.SpeedDown();
                }
                break;
        }
    }
}
