using UnityEngine;
using System;

public class GiftBtn : MonoBehaviour
{
    public GameObject GiftPanel;
    // Start is called before the first frame update
    void Start()
    {
        // The first launch shows the gift panel once and records the day of year for the next-day
        // check.
        if (PlayerPrefs.GetInt("FirstLoad498", 0) == 0)
        {
            GiftPanel.SetActive(true);
            // Only the day of year is kept, so a claim on the same calendar day of a later year is
            // refused.
            PlayerPrefs.SetInt("Firstday8784", System.DateTime.Now.DayOfYear);
            PlayerPrefs.SetInt("FirstLoad498", 1);
        }

        // Once the reward is claimed the button stays hidden for good.
        if (PlayerPrefs.GetInt("GetNextdayrewarded", 0) == 1)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            this.gameObject.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
