/*
 * Calls YakuzaEventManager when a collider tagged Player or Car crosses this trigger, choosing the
 * call by Area. An Enter trigger starts the attacker change for Hiroma, turns the Rouya group on,
 * or activates Jimusyo or Kumityo. An Exit trigger may hide KumityouObj for Kumityo, or turns
 * Rouya off and clears EnterKumityoShitsu for Hiroma.
 */
using UnityEngine;

public class YakuzaEventAreaTrigger : MonoBehaviour
{
    public TriggerType triggerType;
    public YakuzaEventManager.Place Area;
    private void OnTriggerEnter(Collider other)
    {
        if ((other.CompareTag("Player") || other.CompareTag("Car")) && triggerType == TriggerType.Enter)
        {
            // Triggerエンター時の処理を記述
            //Triggerの中に入ったら
            if (Area == YakuzaEventManager.Place.Hiroma)
            {
                YakuzaEventManager.Instance.YakuzaAIChangeToAttackerStart();
            }
            if(Area == YakuzaEventManager.Place.Jimusyo)
            {
               
                    Debug.Log("入った！" + Area);
                    YakuzaEventManager.Instance.Yakuza_SetActive(Area);
            }
            if (Area == YakuzaEventManager.Place.Rouya)
            {

                    Debug.Log("入った！" + Area);
                    YakuzaEventManager.Instance.YakuzaRouya_SetActive(true);
            }
            if (Area == YakuzaEventManager.Place.Kumityo)
            {
                
                    Debug.Log("入った！" + Area);
                    YakuzaEventManager.Instance.Yakuza_SetActive(Area);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        Debug.Log("Yakuza Trigger Exit出た！");
        // Exits from any collider are logged, but only Exit-type triggers act.
        if ((other.CompareTag("Player") || other.CompareTag("Car")) && triggerType == TriggerType.Exit)
        {
           
           
            // KumityouObj is hidden only when the player is more than 50 units from it and
            // EnterKumityoShitsu is false, so at 40 units it stays active.
            if((Area == YakuzaEventManager.Place.Kumityo) && SystemManager.Instance.GetDistancePlayer(YakuzaEventManager.Instance.KumityouObj.transform.position) >50f && !YakuzaEventManager.Instance.EnterKumityoShitsu)
            {
                YakuzaEventManager.Instance.KumityouObj.SetActive(false);
            }
            if (Area == YakuzaEventManager.Place.Hiroma)
            {
                
                YakuzaEventManager.Instance.YakuzaRouya_SetActive(false);
                // Clearing the flag lets a later Kumityo exit hide KumityouObj again.
                YakuzaEventManager.Instance.EnterKumityoShitsu = false;
            }
        }
    }

    public enum TriggerType
    {
        Enter,
        Exit
    }
}
