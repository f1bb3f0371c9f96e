/*
 * Marks a character as available to talk to while the player is inside this trigger. Entering
 * shows the talk button and gives a 20-second talk count. Leaving clears the character and hides
 * the button.
 */
using UnityEngine;

public class TalkAreaTrigger : MonoBehaviour
{
    [SerializeField] GameObject TCharacter;

    void OnTriggerEnter(Collider other) {
        // Trigger colliders and objects not tagged Player are skipped, so only the player's solid
        // collider counts.
        if (other.isTrigger || other.tag != "Player") return;

        //トーク可能キャラの情報を設定
        SystemManager.Instance.m_CharacterStatus.GiveChara = TCharacter;

        //トーク可能エリア内に入ったら「話す」ボタンを表示
        SystemManager.Instance.CF2_ButtonTalk.SetActive(true);

        //トーク可能エリア内に入ったら一定時間後にエリアを離れていたとしてもボタンを消さない。
        SystemManager.Instance.SetTalkCnt(20f);
    }

    void OnTriggerExit(Collider other) {
        // Uses the same filter as entry, so only the player's solid collider clears the state.
        if (other.isTrigger || other.tag != "Player") return;

        //トーク可能キャラの情報をNullに
        SystemManager.Instance.m_CharacterStatus.GiveChara = null;

        //トーク可能エリアから離れたら「話す」ボタンを消す
        SystemManager.Instance.CF2_ButtonTalk.SetActive(false);

        //トーク可能エリアから離れたら念のため
        SystemManager.Instance.SetTalkCnt(0);

    }
}
