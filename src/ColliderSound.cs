/*
 * Plays a sound effect when a hard collision happens within 500 of the player, then disables the
 * object 180 seconds later.
 */
using UnityEngine;

public class ColliderSound : MonoBehaviour
{
    [SerializeField]
    private string soundfile;

    private void Awake() {
        if(string.IsNullOrEmpty(soundfile)) {
            soundfile = "hit1";
        }
    }
    private void OnCollisionEnter(Collision collision)
    {
        // A sqrMagnitude above 20 means a relative speed above about 4.47. Every such hit
        // schedules another disable.
        if(collision.relativeVelocity.sqrMagnitude > 20f){//大きく動いたときのみ
            if(SystemManager.Instance.GetDistancePlayer(this.transform.position) < 500){
                SoundManager.Instance.PlaySe(soundfile);
                Invoke("DestroyObj",180);
            }
        }
    }

    private void DestroyObj(){
        this.gameObject.SetActive(false);
    }
}
