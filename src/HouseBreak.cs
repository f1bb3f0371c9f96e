/*
 * Breaks a house when something hits it hard enough. The intact house and its ruined model are
 * hidden, and a debris object is shown, then hidden again after m_ClearTime. If enemies are
 * enabled, groups are spawned at each enemy point after 4 s through BuildingBreakManager, with the
 * object that hit passed as attacker.
 */
using UnityEngine;
using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.Abilities;
using UnityEngine.UI;
using DG.Tweening;

public class HouseBreak : MonoBehaviour
{

    //オブジェクト関連
    [SerializeField] private GameObject ObjRigidbody;

    /// <summary>
    /// Compared against the squared relative speed, so 20 means a hit faster than about 4.47 units
    /// per second.
    /// </summary>
    [SerializeField] private float m_Velocity = 20.0f;//この値を超えたら

    [SerializeField] private float m_ClearTime = 60.0f;//オブジェクト削除時間

    [SerializeField] private bool EnemyON = true;//スケルトンあり？

    //敵湧き地点
    [SerializeField] private GameObject DissObj;
    [SerializeField] private Transform[] EnemyPoint;

    //近接攻撃キャラの数
    [SerializeField] private bool[] isSniper;
    [SerializeField] private int[] CharaNum;


    //攻撃者
    GameObject attacker;

    [SerializeField] private bool MomogumiShow;

    void OnCollisionEnter(Collision collision)//当たったオブジェクトから情報取得
    {
        if (collision.relativeVelocity.sqrMagnitude > m_Velocity)//指定の速度差があれば
        {
            //役所家破壊SE
            SoundManager.Instance.PlaySe("HouseBreak");


            this.gameObject.SetActive(false);//家を崩す 8-C

            if (DissObj != null)
                DissObj.SetActive(false);//ボロぼろな家

            ObjRigidbody.SetActive(true);//破片表示

            // Invoke finds the method by its name string, so renaming DestroyRigidObj, EnemyMake
            // or MomogumiShowON means updating these strings too.
            Invoke("DestroyRigidObj", m_ClearTime);//間接参照



            attacker = collision.gameObject;

            if (EnemyON)
            {
                Invoke("EnemyMake", 4.0f);//敵湧く
            }
        }
    }


    void EnemyMake()//スケルトン敵出現
    {

        //炎燃え尽きは湧かない
        if (MomogumiShow && BuildingBreakManager.Instance.KumityoObj != null
             && BuildingBreakManager.Instance.KumityoObj.
            GetComponent<Health>().CurrentHealth <= 0)
        {

            return;
        }

        // isSniper and CharaNum are read at the same index as EnemyPoint, so each needs at least
        // as many entries.
        for (int i = 0; i < EnemyPoint.GetLength(0); i++)
        {
            BuildingBreakManager.Instance.StartEvent(attacker, EnemyPoint[i], isSniper[i], CharaNum[i]);
        }


        if (MomogumiShow)
        {
            Invoke("MomogumiShowON", 1.0f);//紅秋戦が起きる可能性あり
        }
    }

    void MomogumiShowON()//紅秋戦SHOWスタート
    {
        BuildingBreakManager.Instance.MomogumiVisible();//燃えてる姿表示＆サイレン
    }

    void DestroyRigidObj()
    {
        ObjRigidbody.SetActive(false);//破片消す
    }
}
