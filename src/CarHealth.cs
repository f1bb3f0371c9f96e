/*
 * Extends the controller's Health so a vehicle reacts to its own health. As health drops, smoke
 * and then fire play. At zero, a car with CarAttack freezes its physics, ejects or stops its
 * driver, turns off its AI and vehicle parts, and schedules itself to be hidden by Invoke. Heal
 * undoes the effects and the broken state. CarManager.CarRepair depends on this state: it shows
 * the car again, cancels the pending hide and heals it.
 */
using UnityEngine;
using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.Integrations.EVP;

public class CarHealth : Health
{
    /// <summary>
    /// Gates much more than effects: the wreck handling and the retargeting in Damage, and the
    /// effect stopping in Heal, all sit inside this check. With it false, Damage only applies the
    /// base damage.
    /// </summary>
    public bool DamagedEffectON;
    [SerializeField] ParticleSystem DamagedSmoke;   //被弾時の煙
    [SerializeField] ParticleSystem DamagedFire;    //弾けたら出る炎
    [SerializeField] ParticleSystem BrokenFire;     //大破した時の炎
    /// <summary>
    /// Cached in Awake and used only for retargeting the attacker; the wreck branch looks it up
    /// again into a local of the same name.
    /// </summary>
    AgentController m_AgentController;
    //空港のミニ飛行機用
    IsRendered m_IsRender;

    protected override void Awake()
    {
        base.Awake();
        m_AgentController = GetComponent<AgentController>();
        // Stays null when no child has IsRendered, and then damage is always applied.
        m_IsRender = GetComponentInChildren<IsRendered>();
    }

    //乗ったキャラや敵キャラにダメージ用
    public override void Damage(float amount, Vector3 position, Vector3 force, float radius, GameObject attacker, GameObject hitGameObject)
    {
        //空港のミニ飛行機用
        if (m_IsRender != null && m_IsRender._isRendered == false)
        {
            // Returns before base.Damage, so a car that is not being rendered loses no health at
            // all.
            return;
        }
        // Health is reduced first, so the thresholds below read the value after this hit.
        base.Damage(amount, position, force, radius, attacker, hitGameObject);
        //エフェクト表示
        if (DamagedEffectON)
        {
            if (DamagedSmoke != null)
            {
                // Skipped while playing, so a running smoke effect is not restarted on every hit.
                // The object is activated on any hit, but Play needs health under a third, e.g.
                // under 100 when MaxHealth is 300.
                if (!DamagedSmoke.isPlaying)
                {
                    if (!DamagedSmoke.gameObject.activeSelf) DamagedSmoke.gameObject.SetActive(true);
                    if (CurrentHealth < MaxHealth / 3f) DamagedSmoke.Play();
                }
            }

            if (DamagedFire != null)
            {
                if (!DamagedFire.isPlaying)
                {
                    if (!DamagedFire.gameObject.activeSelf) DamagedFire.gameObject.SetActive(true);
                    // Fire needs health under a tenth, e.g. under 30 of 300, so smoke always
                    // starts at a higher health than fire.
                    if (CurrentHealth < MaxHealth / 10f) DamagedFire.Play();
                }
            }


            //体力が0以下になった時の処理
            if (CurrentHealth <= 0f)
            {
                //大破したときの炎を表示
                if (BrokenFire != null)
                {
                    // Runs on every hit that finds health at or below zero, not only the first.
                    BrokenFire.gameObject.SetActive(true);
                    BrokenFire.Play();
                }

                // Only cars with CarAttack are frozen and cleaned up; without it, a wreck just
                // shows the broken fire.
                var m_CarAttack = GetComponent<CarAttack>();
                if (m_CarAttack != null)
                {
                    var m_VehicleController = GetComponent<EVP.VehicleController>();
                    if (m_VehicleController != null)
                    {
                        m_VehicleController.enabled = false;
                        // Heal clears this flag again but does not re-enable the controller;
                        // CarRepair does that.
                        m_VehicleController.BrokenFlag = true;
                    }

                    //Driveエディ
                    var m_DriveEdyVehicle = m_CarAttack.GetAttacker().GetComponent<DriveEdyVehicle>();
                    // The attacker held by CarAttack is the driver, since CarManager assigns
                    // Driver[i] through SetAttacker.
                    if (m_DriveEdyVehicle != null)
                    {
                        m_DriveEdyVehicle.StopAbility();
                    }
                    //Miniban Driveエディ以外だった場合
                    else if (m_CarAttack.GetAttacker().tag != "Car")
                    {
                        //運転手のturmアニメ解除
                        m_CarAttack.GetAttacker().transform.SetParent(null);

                        // Read once. A dead driver is still unparented and still chats, but is not
                        // re-enabled or sent running.
                        bool driverDead = m_CarAttack.GetAttacker().GetComponent<Health>().CurrentHealth <= 0;
                        if (!driverDead)
                        {
                            //対象LOD以外は事前にOFFにしていた物を戻す
                            m_CarAttack.GetAttacker().GetComponent<Animator>().enabled = true; //アニメON
                        }
                        if (!driverDead)
                        {
                            m_CarAttack.GetAttacker().GetComponent<Collider>().enabled = true;
                        }
                        if (!driverDead)
                        {
                            m_CarAttack.GetAttacker().GetComponent<Rigidbody>().isKinematic = false;
                        }
                        if (!driverDead)
                        {
                            m_CarAttack.GetAttacker().GetComponent<RigidbodyCharacterController>().enabled = true;
                        }
                        // Runs whether or not the driver is dead.
                        m_CarAttack.GetAttacker().GetComponent<ChatEvent>().Chat(Localize.Instance.FindChat("Oh!My car was broken!"), 4);
                        if (!driverDead)
                        {
                            m_CarAttack.GetAttacker().GetComponent<CharacterAI>().RunawayStart();
                        }
                    }

                    //AIドライバ用
                    var m_AgentController = GetComponent<AgentController>();

                    // AI cars lose their agent, driver and police behaviour and are hidden after
                    // 30 seconds.
                    if (m_AgentController != null)
                    {
                        m_AgentController.enabled = false;

                        var m_AICarDriver = GetComponent<AICarDriver>();
                        if (m_AICarDriver != null)
                        {
                            m_AICarDriver.enabled = false;
                        }
                        //パトロールの機動性OFF
                        var m_AgentPolice = GetComponent<AgentPolice>();
                        if (m_AgentPolice != null)
                        {
                            m_AgentPolice.StopSiren();
                            m_AgentPolice.enabled = false;
                        }

                        //30秒後にAICar消す
                        Invoke("HideAIPatoCar", 30f);
                    }
                    else
                    {
                        // Non-AI cars without IsMyCar are hidden after 60 seconds; cars marked
                        // IsMyCar stay in the scene. Invoke calls by method name, so renaming
                        // HideCar or HideAIPatoCar breaks these timers.
                        if (GetComponent<IsMyCar>() == null)
                        {
                            Invoke("HideCar", 60f);
                        }
                    }
                    //戦闘カウント-1
                    Debug.Log(name + " BattleCntAdd OnDeath" + gameObject.GetInstanceID());
                    SystemManager.Instance.BattleCntAdd(gameObject, false);

                    //AIカーの探知範囲
                    var m_USR_AICar = GetComponent<USR_AICar>();
                    if (m_USR_AICar != null)
                    {
                        m_USR_AICar.enabled = false;
                    }

                    //物理運動を無くす
                    m_CarAttack.enabled = false;
                    // A kinematic body stops responding to forces; for AI wrecks, CarRepair sets
                    // it back.
                    GetComponent<Rigidbody>().isKinematic = true;

                    var m_VehicleStandardInput = GetComponent<EVP.VehicleStandardInput>();
                    if (m_VehicleStandardInput != null)
                    {
                        m_VehicleStandardInput.enabled = false;
                    }

                    var m_VehicleAudio = GetComponent<EVP.VehicleAudio>();
                    if (m_VehicleAudio != null)
                    {
                        m_VehicleAudio.enabled = false;
                    }

                    var m_VehicleTireEffects = GetComponent<EVP.VehicleTireEffects>();
                    if (m_VehicleTireEffects != null)
                    {
                        m_VehicleTireEffects.enabled = false;
                    }
                }
            }

            //攻撃したキャラにタゲセット
            if (m_AgentController != null)
            {
                // Only attackers tagged Player become the AI target, and only on cars that have an
                // AgentController.
                if (attacker != null && attacker.tag == "Player")
                {
                    m_AgentController.target = attacker.transform;
                }
            }
        }
    }
    //Invokeで呼ぶ場合にこっち
    public void HideCar()
    {
        // Target of the 60-second Invoke; CarRepair's CancelInvoke drops it.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Same body as HideCar; it is the target of the 30-second Invoke for AI cars.
    /// </summary>
    public void HideAIPatoCar()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Stop thresholds mirror Damage but use strict greater-than. With MaxHealth 300 and health
    /// exactly 100, Damage never starts smoke and Heal never stops it.
    /// </summary>
    public override void Heal(float amount)
    {
        base.Heal(amount);  //回復する時

        if (DamagedEffectON)
        {
            if (DamagedSmoke != null)
            {
                if (DamagedSmoke.isPlaying)
                {
                    if (CurrentHealth > MaxHealth / 3f) DamagedSmoke.Stop();

                }
            }

            if (DamagedFire != null)
            {
                if (DamagedFire.isPlaying)
                {
                    if (CurrentHealth > MaxHealth / 10f) DamagedFire.Stop();
                }
            }

            if (BrokenFire != null)
            {
                if (BrokenFire.isPlaying)
                {
                    // Broken fire stops on any heal, whatever the amount.
                    BrokenFire.Stop();
                }
            }
        }
        // Outside the DamagedEffectON check, so every heal clears the broken flag.
        var m_VehicleController = GetComponent<EVP.VehicleController>();
        if (m_VehicleController != null)
        {
            m_VehicleController.BrokenFlag = false;
        }

        var m_VehicleAudio = GetComponent<EVP.VehicleAudio>();
        if (m_VehicleAudio != null)
        {
            // Audio comes back only if the controller is already enabled. CarRepair enables it
            // before healing; CarRepairTrigger does not touch it.
            if (m_VehicleController.enabled)
            {
                m_VehicleAudio.enabled = true;
            }
        }

        var m_VehicleTireEffects = GetComponent<EVP.VehicleTireEffects>();
        if (m_VehicleTireEffects != null)
        {
            // Tire effects are re-enabled on every heal without that condition.
            m_VehicleTireEffects.enabled = true;
        }
    }
}
