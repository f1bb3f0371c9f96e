/*
 * Scene singleton that puts vehicles back into a usable state on load. ResetAll repairs patrol
 * cars in a coroutine, one per frame, and the player's cars at once. CarRepair does the actual
 * work. It calls VehicleDamage.Repair and warps the car to a fixed spawn point chosen by a
 * substring of its name. It then re-enables the controller, revives a wreck left by CarHealth and
 * heals it fully, clears its motion, and restores CarAttack and any AI parts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Opsive.ThirdPersonController.Integrations.EVP;

public class CarManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; if several instances exist, the last one to wake wins.
    /// </summary>
    public static CarManager Instance;

    /// <summary>
    /// Parallel to Driver by index: Driver[i] is set as the attacker of PatrolCars[i] on reset, so
    /// Driver must be at least as long.
    /// </summary>
    [SerializeField] GameObject[] PatrolCars;   //パトカー
    [SerializeField] GameObject[] Driver;
    Vector3[] DriverPos;
    [SerializeField] GameObject[] MyCars;       //乗れる車
    [SerializeField] GameObject[] MobCars;      //絡まれる車

    /// <summary>
    /// Must be assigned, since Awake reads its transform without a null check.
    /// </summary>
    [SerializeField] public GameObject SpotLight;      //スポットライト オブジェクトのリセット用
    public Vector3 SpotLightPos;
    public Quaternion SpotLightRotate;

    void Awake()
    {
        Instance = this;
        // Local pose, relative to the spotlight's parent, captured once at startup.
        SpotLightPos = SpotLight.transform.localPosition;
        SpotLightRotate = SpotLight.transform.localRotation;
    }

    //ロードの時に実行
    public void ResetAll()
    {
        ResetPatrolCars();  //パトロールカー
        ResetMyCars();      //所持車
        ResetMobCars();     //可変車
    }

    //ミニバンのON表示 0:Easy bool=ON bool=Hard ON
    public void VisibleMinibanObj(bool visible)
    {
        // Acts only on the PatrolCars entry at index 2.
        PatrolCars[2].SetActive(visible);
    }

    //ミニバンの破壊 0:Easy bool=Destroy bool=Hard Destroy
    public void DestroyMinibanObj(bool bl)
    {
        Destroy(PatrolCars[2]);
        // The slot is cleared at once, so the reset coroutine's null check skips it from now on.
        PatrolCars[2] = null;
    }

    //パトロールカーのリセット
    public void ResetPatrolCars()
    {
        // Runs as a coroutine so the repairs are spread across frames.
        StartCoroutine(ResetPatrolCarsStart());
    }

    IEnumerator ResetPatrolCarsStart()
    {
        for (int i = 0; i < PatrolCars.GetLength(0); i++)
        {
            // The minivan's entry is null once DestroyMinibanObj has removed it.
            if (PatrolCars[i] == null) continue;
            var m_CarAttack = PatrolCars[i].GetComponent<CarAttack>();

            // Cars whose CarAttack holds no attacker are neither reassigned nor repaired, and they
            // cost no frame, since the yield comes only after a repair.
            if (m_CarAttack.GetAttacker() == null) continue;
            m_CarAttack.SetAttacker(Driver[i]);
            CarRepair(PatrolCars[i]);
            yield return null;
        }
    }

    //手持ち車のリセット
    public void ResetMyCars()
    {
        // All player cars are repaired within the same frame.
        for (int i = 0; i < MyCars.GetLength(0); i++)
        {
            CarRepair(MyCars[i]);
        }
    }

    public void ResetMyCars(int index)
    {
        // index must be within MyCars.
        CarRepair(MyCars[index]);
    }

    //可変車のリセット
    public void ResetMobCars()
    {
    }

    //車の修理
    public void CarRepair(GameObject CarObj)
    {
        //壊れ状態初期化
        if (CarObj.GetComponent<EVP.VehicleDamage>() != null)
        {
            CarObj.GetComponent<EVP.VehicleDamage>().Repair();
        }

        //プレイヤーの車をリスポーン
        //白いプレイヤー所有の車
        if (CarObj.name.IndexOf("CompactCar (White") >= 0)
        {
            CarObj.transform.SetPositionAndRotation(new Vector3(30.35f, 0.1f, -80.39f), Quaternion.identity);
        }

        if (CarObj.name.IndexOf("Car_SportsCar1") >= 0)
        {
            CarObj.transform.SetPositionAndRotation(new Vector3(43.39f, 0.14f, -67.59f), Quaternion.Euler(0, 90f, 0));
        }

        if (CarObj.name.IndexOf("SedanCar1") >= 0)
        {
            CarObj.transform.SetPositionAndRotation(new Vector3(288.2f, -0.015f, 4.3f), Quaternion.Euler(0, -90f, 0));
        }

        if(CarObj.name.IndexOf("KeitoraCar1") >= 0)
        {
            CarObj.transform.SetPositionAndRotation(new Vector3(242.13f, 0f, 339.68f), Quaternion.Euler(0, -180f, 0));
        }

        if(CarObj.name.IndexOf("MiniBanCar1") >= 0)
        {
            CarObj.transform.SetPositionAndRotation(new Vector3(315.61f, -0.015f, 339.85f), Quaternion.Euler(0, -92.7f, 0));
        }

        if (CarObj.name.IndexOf("KyukyuSyaNew1") >= 0)
        {
            CarObj.transform.SetPositionAndRotation(new Vector3(198.5f, 0.31f, -180.46f), Quaternion.Euler(0, 90f, 0));
        }

        if (CarObj.name.IndexOf("PatoCar(Compact)1") >= 0)
        {
            CarObj.transform.SetPositionAndRotation(new Vector3(236.65f, -0.015f, -229.42f), Quaternion.Euler(0, -180f, 0));
        }

        if (CarObj.name.IndexOf("CompactCar (Blue)") >= 0)
        {
            CarObj.transform.SetPositionAndRotation(new Vector3(236.65f, -0.015f, -229.42f), Quaternion.Euler(0, -90f, 0));
        }

        if (CarObj.name.IndexOf("SedanCar (2)") >= 0)
        {
            CarObj.transform.SetPositionAndRotation(new Vector3(110.41f, -0.015f, 23.94f), Quaternion.Euler(0, -90f, 0));
        }

        if (CarObj.name.IndexOf("SedanCar (yakuza)") >= 0)
        {
            CarObj.transform.SetPositionAndRotation(new Vector3(-33.32f, -0.015f, 119.66f), Quaternion.Euler(0, -180f, 0));
        }

        //パトロールカーをスタート地点にワープさせてステータスを元に戻してリセット
        var m_VehicleController = CarObj.GetComponent<EVP.VehicleController>();
        if (m_VehicleController != null)
        {
            // Enabled before Heal so that Heal's audio check finds the controller on.
            m_VehicleController.enabled = true;
        }

        CarHealth m_CarHp = CarObj.GetComponent<CarHealth>();
        // A car at zero health was frozen by CarHealth and may be hidden by it; the repair undoes both.
        bool isWreck = m_CarHp != null && m_CarHp.CurrentHealth <= 0f;
        if (m_CarHp != null)
        {
            // A hidden wreck is shown again, and its pending hide is dropped.
            if (isWreck) CarObj.SetActive(true);
            // Cancels every pending Invoke on that CarHealth, including HideCar and HideAIPatoCar.
            m_CarHp.CancelInvoke();
            // Healing by the full maximum also stops the smoke and fire effects, and with the
            // controller already on it turns the vehicle audio back on.
            m_CarHp.Heal(m_CarHp.MaxHealth);
        }

        var m_Rigidbody = CarObj.GetComponent<Rigidbody>();
        // GetComponent is not null-checked here, so every repaired car needs a Rigidbody.
        m_Rigidbody.velocity = Vector3.zero;
        m_Rigidbody.angularVelocity = Vector3.zero;
        m_Rigidbody.ResetInertiaTensor();


        var m_CarAttack = CarObj.GetComponent<CarAttack>();

        if (m_CarAttack != null)
        {
            m_CarAttack.enabled = true;
        }

        // The wreck froze an AI car's body and stopped its AI, so both come back.
        var m_AgentController = CarObj.GetComponent<AgentController>();
        if (isWreck && m_AgentController != null)
        {
            // Only AI wrecks get a non-kinematic body back here.
            m_Rigidbody.isKinematic = false;
            m_AgentController.enabled = true;

            var m_AICarDriver = CarObj.GetComponent<AICarDriver>();
            if (m_AICarDriver != null)
            {
                m_AICarDriver.enabled = true;
            }
            var m_AgentPolice = CarObj.GetComponent<AgentPolice>();
            if (m_AgentPolice != null)
            {
                m_AgentPolice.enabled = true;
            }
            var m_USR_AICar = CarObj.GetComponent<USR_AICar>();
            if (m_USR_AICar != null)
            {
                m_USR_AICar.enabled = true;
            }
        }

        //IKの持ち手を変更を戻す
        DriveEdyVehicle m_DriveEdy = SystemManager.Instance.m_Character.GetComponent<DriveEdyVehicle>();
        // Runs on every CarRepair whatever car is repaired, and depends only on the player
        // character's DriveEdyVehicle being active.
        if (m_DriveEdy.IsActive)
        {
            m_DriveEdy.ColliderOFF();
            SystemManager.Instance.FogOFF();
        }
    }

}
