using UnityEngine;

public class Nextdayreward : MonoBehaviour
{
    public GameObject giftBtn;
    // Start is called before the first frame update
    void Start()
    {

    }

    public void GetRewardBtn()
    {
        // Any day other than the recorded first day counts as a later day. With no recorded day
        // the stored value is -1, which never equals DayOfYear, so the claim is allowed.
        if (System.DateTime.Now.DayOfYear != PlayerPrefs.GetInt("Firstday8784", -1))
        {
            PlayerPrefs.SetInt("PermitGiveReward", 1);
            PlayerPrefs.SetInt("GetNextdayrewarded", 1);
            giftBtn.SetActive(false);
            this.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
