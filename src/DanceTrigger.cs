/*
 * Dance zone for non-player characters. Each character that enters is taken off AI control and
 * made to play the dance motion, and the first entry shows a notice and starts the BGM. DanceEnd
 * stops the music, restores the main BGM outside battle and destroys the zone.
 */
using UnityEngine;
using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.Abilities;

public class DanceTrigger : MonoBehaviour
{
    /// <summary>
    /// Each Awake sets this, so with several zones it refers to the last one loaded.
    /// </summary>
    public static DanceTrigger Instance;
    [SerializeField]private string BGMfilename="Unite In The Sky (short)";
    [SerializeField]private bool Started;
    [SerializeField]private string motion="003_NOT01_Final_Short";

    private void Awake(){
        Instance = this;
    }

    void OnTriggerEnter(Collider other){
        // Trigger colliders and the player are rejected. Other colliders without a
        // RigidbodyCharacterController skip the setup but still start the BGM.
        if(other.isTrigger || other.CompareTag("Player")){
            return;
        }
        var rbCc = other.GetComponent<RigidbodyCharacterController>();
        if(rbCc!=null){
            var cAI = other.GetComponent<CharacterAI>();
            cAI.BackUpAI();
            cAI.StopMove();
            rbCc.TryStopAllAbilities();
            cAI.enabled = false;
            rbCc.TryStartGenericAnime(motion, motion);
            var animator = other.GetComponent<Animator>();
            animator.enabled = true;
            CharacterIK ik = other.GetComponent<CharacterIK>();
            if(ik != null){
                ik.enabled = false;
            }
            // Visibility is read before the component is disabled, so CharaView runs only for
            // characters that were not rendered.
            var rendered = other.GetComponent<CharacterStatus>().m_IsRendered;
            if (!rendered._isRendered){
                cAI.CharaView(true);
            }
            cAI.SetDanceTriggerID(this.gameObject.GetInstanceID());
            rendered.enabled = false;
        }
        // Started stays true until DanceEnd, so the notice and the music start once per zone.
        if(!Started){
            Started = true;
            SystemManager.Instance.ShowEventNotice("- Unite In The Sky -\n(C) UTJ/UCL");
            Invoke("BGMStart",0.01f);
        }
    }

    private void BGMStart(){
        SoundManager.Instance.PlayBgm(BGMfilename);
    }

    public void BGMPause(){
        SoundManager.Instance.PauseBgm(BGMfilename);
    }

    public void BGMResume(){
        SoundManager.Instance.ResumeBgm(BGMfilename);
    }

    public void DanceEnd(){
        if(!Started){
            return;
        }
        SoundManager.Instance.StopBgm();
        SystemManager.Instance.BattleCheckBGM();
        if(!SystemManager.Instance.BattleMode){
            SystemManager.Instance.Play_BGM_Main();
        }
        Started=false;
        GetComponent<Collider>().enabled = false;
        gameObject.SetActive(false);
        Destroy(this.gameObject);
    }

}
