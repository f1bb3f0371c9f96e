/*
 * Knocks down characters that enter the trigger. Any Segway ride is ended first. A target that is
 * not a ragdoll is then damaged on behalf of an attacker or, with no attacker, thrown into ragdoll
 * by an explosion force. The attacker comes from a CarAttack in a parent when there is one,
 * otherwise from the serialized field.
 */
using UnityEngine;
using Opsive.ThirdPersonController.Abilities;
using Opsive.ThirdPersonController;

public class ImpulseTrigger : MonoBehaviour
{
    [SerializeField] bool isCar;
    [SerializeField] GameObject Attacker;

    private Vector3 apos;
    [SerializeField] private Vector3 power = new Vector3(300, 300, 300);//力加算
    [SerializeField] private float DamageAmount = 0.01f;

    void OnTriggerEnter(Collider other)
    {
        //転んで引っかかるため、歩行禁止
        if (other.CompareTag("Character 1")
            || other.CompareTag("Player")
            || other.CompareTag("Enemy"))
        {
            SegwayRide segwayRide = other.GetComponent<Opsive.ThirdPersonController.Abilities.SegwayRide>();
            if (segwayRide != null)
            {
                segwayRide.StopAbility();
            }


            // A CarAttack parent overrides the serialized Attacker on every entry, even if it
            // returns null.
            CarAttack carAttack = GetComponentInParent<CarAttack>();
            if (carAttack != null)
            {
                Attacker = carAttack.GetAttacker();
            }

            //斜め方向に引っ張る
            Vector3 attackerPos = Attacker != null ? Attacker.transform.position : transform.position;
            // The force point is halfway between target and attacker, at the target's height:
            // target (0, 1, 0) and attacker (4, 0, 2) give (2, 0.5, 1), then y = 1 gives (2, 1,
            // 1).
            apos = (other.transform.position + attackerPos) / 2;
            apos.y = other.transform.position.y;


            RagdollGenerater ragdoll = other.GetComponent<RagdollGenerater>();
            if (ragdoll != null)
            {
                //遺体なら何もしない
                if (ragdoll.isRagDoll) { return; }
            }

            // With neither an attacker nor a RagdollGenerater, the target is only taken off the
            // Segway.
            if (Attacker != null)
            {
                other.GetComponent<CharacterHealth>().Damage(DamageAmount,//ダメージ 
                apos, //場所
                power,//方向
                20f, //半径
                Attacker, //攻撃者
                this.gameObject);//車
            }
            else if(ragdoll != null)
            {
                other.GetComponent<RagdollGenerater>().RagdollON(5.0f);
                other.GetComponent<RagdollGenerater>().AddExplosionForceRigidbodies(400, apos, 10);

                other.GetComponent<CharacterHealth>().SoundPlay();//ダメージSound
            }
        }
    }

    //アッタクスパーク置き(アイテム)
    void AttackSparkMake(Vector3 pos)
    {
        //パーティクル
        GameObject Obj = ParticleManager.Instance.AttackSpark;
        if (Obj != null)
        {
            GameObject DissObj =
                ObjectPool.Instantiate(Obj,//アクティブのもの
                pos, Obj.transform.rotation *
                                            Quaternion.LookRotation(new
                                                                Vector3(0.0f, 0.0f, 0.0f)));
        }

    }
}
