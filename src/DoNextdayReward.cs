using UnityEngine;

public class DoNextdayReward : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The flag is set only by Nextdayreward.GetRewardBtn, so the unlocks run on the next scene
        // start after the gift is claimed.
        if (PlayerPrefs.GetInt("PermitGiveReward", 0) == 1)
        {
            CharaMakeManager.Instance.UnlockCloth(16);
            CharaMakeManager.Instance.UnlockHair(16);
            CharaMakeManager.Instance.UnlockGlasses(8);
            CharaMakeManager.Instance.UnlockAcce(3);
            // Clearing the flag after unlocking keeps the reward from being granted again on later
            // loads.
            PlayerPrefs.SetInt("PermitGiveReward", 0);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
