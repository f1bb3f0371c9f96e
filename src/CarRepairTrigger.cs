/*
 * Charges Price_CarRepair to repair a car that drives into this trigger. A collider tagged Car is
 * traced up two parents to the car root. A shared 5-second cooldown, a full-health check and a
 * money check come before the repair and the full heal.
 */
using UnityEngine;

public class CarRepairTrigger : MonoBehaviour
{
    /// <summary>
    /// One timestamp shared by every car, so any entry blocks all others for 5 seconds.
    /// </summary>
    private float LastTime;
    public int Price_CarRepair = 3000;

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Car"))
        {
            // Assumes the tagged collider sits exactly two levels below the car root.
            GameObject Car = col.gameObject.transform.parent.parent.gameObject;

            //1回用
            if (Time.time - LastTime < 5f) return;
            // Stamped before the full-health check, so a car that needs nothing still uses the
            // cooldown. An entry at t=10 blocks everyone until t=15.
            LastTime = Time.time;

            CarHealth xCarHealth = Car.GetComponent<CarHealth>();
            if (xCarHealth != null)
            {
                // Exact float equality: any fractional loss counts as damaged.
                if (xCarHealth.CurrentHealth == xCarHealth.MaxHealth) return;
            }

            //壊れ状態初期化
            if (Car.GetComponent<EVP.VehicleDamage>() != null)
            {
                CharacterStatus cs = SystemManager.Instance.m_Character.GetComponent<CharacterStatus>();
                // Money is checked only for cars with VehicleDamage; a car without it skips
                // payment and is only healed.
                if (cs.Money < Price_CarRepair)
                {
                    SystemManager.Instance.MessageAdd(Localize.Instance.FindKey("You dont have enough money"));
                    SoundManager.Instance.PlaySe("buis");
                    return;
                }

                Car.GetComponent<EVP.VehicleDamage>().Repair();

                SystemManager.Instance.MessageAdd(Localize.Instance.FindKey("Car Repaired!") + "\n-￥" + Price_CarRepair);
                // A negative amount passed to MoneyAddPay deducts the price.
                SystemManager.Instance.MoneyAddPay(-Price_CarRepair, true);
            }

            // The heal comes after the money check, so a refused repair heals nothing.
            if (xCarHealth != null && xCarHealth.DamagedEffectON)
            {
                // Healing only happens when the car's effects are enabled.
                xCarHealth.Heal(xCarHealth.MaxHealth);
            }
        }
    }

}
