using UnityEngine;

/// <summary>
/// Bijuu Mike's scrub quest. StartCollect (the "OK" of her request) shows the scrubs around town;
/// walking up to one picks it up and the "n/max" counter counts it. When all are found she pays
/// out (ChatLongSetting), ClearCheck awards the trophy and ClearShowScrub puts everything away.
/// </summary>
public class ScrubManager : MonoBehaviour
{
    private static ScrubManager instance;

    [SerializeField] private GameObject[] Scrubs = new GameObject[0];
    // How near (m) the player must come to pick one up.
    [SerializeField] private float PickDistance = 1.5f;

    public int CollectedScrub;
    public int MaxScrub;

    public static ScrubManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ScrubManager>();
                if (instance == null)
                {
                    Debug.LogError(typeof(ScrubManager) + " is nothing");
                }
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
        MaxScrub = Scrubs.Length;
        SetScrubsVisible(false);
    }

    public void StartCollect()
    {
        CollectedScrub = 0;
        MaxScrub = Scrubs.Length;
        SetScrubsVisible(true);
        TrophyManager.Instance.ScrubCollectRunning = true;
        ShowCount();
    }

    void Update()
    {
        if (TrophyManager.Instance == null || !TrophyManager.Instance.ScrubCollectRunning || SystemManager.Instance == null)
        {
            return;
        }
        for (int i = 0; i < Scrubs.Length; i++)
        {
            if (Scrubs[i] != null && Scrubs[i].activeSelf
                && SystemManager.Instance.GetDistancePlayer(Scrubs[i].transform.position) <= PickDistance)
            {
                Collect(Scrubs[i]);
            }
        }
    }

    public void Collect(GameObject scrub)
    {
        scrub.SetActive(false);
        CollectedScrub++;
        ShowCount();
    }

    void ShowCount()
    {
        if (CollectionManager.Instance != null)
        {
            CollectionManager.Instance.Show(string.Empty, CollectedScrub, MaxScrub);
        }
    }

    // Awards the quest trophy once every scrub was found.
    public void ClearCheck()
    {
        if (MaxScrub > 0 && CollectedScrub >= MaxScrub && !TrophyManager.Instance.MissionCheck(Trophy.ID.ScrubCollect))
        {
            TrophyManager.Instance.MissionClear(Trophy.ID.ScrubCollect);
        }
    }

    // Hides the scrubs still out and the counter.
    public void ClearShowScrub()
    {
        SetScrubsVisible(false);
        if (CollectionManager.Instance != null)
        {
            CollectionManager.Instance.Hide();
        }
    }

    void SetScrubsVisible(bool bl)
    {
        for (int i = 0; i < Scrubs.Length; i++)
        {
            if (Scrubs[i] != null)
            {
                Scrubs[i].SetActive(bl);
            }
        }
    }
}
