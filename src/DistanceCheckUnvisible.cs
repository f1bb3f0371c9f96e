/*
 * Deactivates its GameObject if its distance to the player is at least dis on the frame where
 * SystemManager.FrameCnt equals 2; nothing here reactivates it.
 */
using UnityEngine;


public class DistanceCheckUnvisible : MonoBehaviour
{

    [SerializeField] float dis = 500;

    // Update is called once per frame
    void Update()
    {

        //敵の距離がdis以上ならオフする
        if (SystemManager.FrameCnt == 2) //recttransform.positionは最初のフレームがずれるのでn+2まで動かないフレームを作成
        {
            if (SystemManager.Instance.GetDistancePlayer(transform.position) >= dis)
            {
                this.gameObject.SetActive(false);
            }
        }

    }
}
