/*
 * Scripted talk for an NPC whose GameObject name contains "Bijuu". Chat steps through trophy
 * states and returns true when it handled the talk, otherwise false. The first talk shows a long
 * speech and clears FindBijuuMike. Later talks offer the scrub-collecting choice, and then pay the
 * reward once enough scrub is collected. After the reward, two delayed Invoke calls restart the
 * NPC's Sit ability.
 */
using Opsive.ThirdPersonController.Abilities;
using Opsive.ThirdPersonController.Wrappers;
using Opsive.ThirdPersonController;
using UnityEngine;
using CharacterHealth = Opsive.ThirdPersonController.CharacterHealth;

public class ChatLongSetting:MonoBehaviour{
    public bool Chat(){
        if(name.IndexOf("Bijuu") >= 0){
            if(!TrophyManager.Instance.MissionCheck(Trophy.ID.FindBijuuMike)){
                CanvasSerihuLongManager.Instance.Show(Localize.Instance.FindName("Bijuu Mike"),Localize.Instance.FindChat("You found me!I'm Bijuu Mike."));
                TrophyManager.Instance.MissionClear(Trophy.ID.FindBijuuMike);
                return true;
            }else if(!TrophyManager.Instance.MissionCheck(Trophy.ID.ScrubCollect) && !TrophyManager.Instance.ScrubCollectRunning){
                CanvasTrophyMessageManager.Instance.Hide();
                SystemManager.Instance.ShowSentakusi(Localize.Instance.FindChat("I'm missing my scrub-chan"),new string[] {"OK"},gameObject,null,SentakuManager.Sentaku.BijuuMikeScrubCollect);
                return true;
            }else if(!TrophyManager.Instance.MissionCheck(Trophy.ID.ScrubCollect) && TrophyManager.Instance.ScrubCollectRunning && ScrubManager.Instance.CollectedScrub >= ScrubManager.Instance.MaxScrub){
                GetComponent<ChatEvent>().str_Aisatu = "Hi.";
                GetComponent<ChatEvent>().Chat(Localize.Instance.FindChat("ありがとう。これはお礼だよ。"),5f);
                TalkManager.Instance.GiveAnime(GetComponent<CharacterStatus>(),SystemManager.Instance.m_CharacterStatus);
                TrophyManager.Instance.ScrubCollectRunning = false;
                SystemManager.Instance.MoneyAddPay(10000,true,SystemManager.Instance.m_Character);
                ScrubManager.Instance.ClearCheck();
                ScrubManager.Instance.ClearShowScrub();
                SystemManager.Instance.SousaCanvasActive(true);
                // This fires 5 seconds later, matching the 5-second duration of the thanks chat
                // above.
                Invoke("GenericAnimePCInvoke",5f);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// This acts only when no GenericAnime is active, the NPC is alive and it is already seated. It
    /// stops Sit here, and GenericAnimeSitInvoke starts Sit again 0.1 seconds later.
    /// </summary>
    private void GenericAnimePCInvoke(){
        if(!GetComponent<GenericAnime>().IsActive && GetComponent<CharacterHealth>().CurrentHealth > 0 && GetComponent<Sit>().IsActive){
            Debug.Log("SitInvoke1");
            GetComponent<Sit>().StopAbility();
            Invoke("GenericAnimeSitInvoke",0.1f);
        }
    }

    private void GenericAnimeSitInvoke(){
        if(!GetComponent<GenericAnime>().IsActive && GetComponent<CharacterHealth>().CurrentHealth > 0){
            Debug.Log("SitInvoke2");
            GetComponent<Sit>().StartAbility();
            GetComponent<CharacterAI>().isActionMode = CharacterAI.ActionMode.PC01;
        }
    }

}
