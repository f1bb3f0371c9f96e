/*
 * Opens and closes a sushi shop by switching its door trigger, its closed plate and a character;
 * Start leaves the shop closed.
 */
using UnityEngine;

public class SusiyaManager : MonoBehaviour
{
    public static SusiyaManager Instance;
    [SerializeField] GameObject IppeiObj;
    [SerializeField] Collider DoorTrigger;
    public bool Open;
    [SerializeField] GameObject ClosedPlate;

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        CloseShop();
    }
    public void OpenShop()
    {
        DoorTrigger.enabled = true;
        IppeiObj.SetActive(true);
        Open = true;
        ClosedPlate.SetActive(false);
        // The opening notice, with its hours, appears only until the Sushiya_Eat mission is
        // cleared.
        if (!TrophyManager.Instance.MissionCheck(Trophy.ID.Sushiya_Eat))
        {
            SystemManager.Instance.ShowEventNotice(SingletonMonoBehaviour<Localize>.Instance.FindEvent("寿司屋開店！") + "\n9:00-21:00");
        }
    }
    public void CloseShop()
    {
        // CloseShop leaves IppeiObj as it is.
        DoorTrigger.enabled = false;
        Open = false;
        ClosedPlate.SetActive(true);
    }
}
