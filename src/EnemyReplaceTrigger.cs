/*
 * Once ON is set, the player's entry swaps this object for ReplaceEnemy by hiding itself and
 * activating the replacement.
 */
using UnityEngine;

//通常の敵の項目にあるフラグが鈍く、一個でもRigidbodyに負荷がかかると全部まとめて負荷のかかった場所にいってしまうため作成しました


public class EnemyReplaceTrigger : MonoBehaviour
{

    public GameObject ReplaceEnemy;
    public bool ON = false; //最初から待機状態ならフラグを最初に書き換えておくことで回避できるが楽しようと思い足しました
    public bool RigidbodyReset; //足で押したり置き換わった時Rigidbodyが吹っ飛ぶ場合のみ使う
    void OnTriggerEnter(Collider other)
    {
        if (!ON) { return; }

        if (other.tag == "Player")
        {
            gameObject.SetActive(false);
            ReplaceEnemy.SetActive(true);

            if (RigidbodyReset)
            {
            }
        }
    }

    /// <summary>
    /// Reverses the swap, moves the replacement back to this object's position and local rotation,
    /// and clears ON so the trigger waits to be armed again.
    /// </summary>
    public void Reset()
    {
        ON = false;
        ReplaceEnemy.SetActive(false);
        gameObject.SetActive(true);

        ReplaceEnemy.transform.position = gameObject.transform.position;
        ReplaceEnemy.transform.localRotation = gameObject.transform.localRotation;
    }
}
