/*
 * Relays integer flags. AttackSwitch turns the child CarAttack's attack on for 1 and off for any
 * other value. NoribaClose sets the NoribaA animator's ON bool for 1 or 0 and ignores other
 * values.
 */
using UnityEngine;
using RootMotion.FinalIK;
using Opsive.ThirdPersonController;
using Opsive.ThirdPersonController.Wrappers;

public class YuenchiFreeFallNoribaMove : MonoBehaviour
{
    public Animator NoribaA;
    CarAttack m_CarAttack;
    private void Awake()
    {
        m_CarAttack = GetComponentInChildren<CarAttack>();
    }
    public void AttackSwitch(int state)
    {
        bool on = false;
        if (state == 1) on = true;
        m_CarAttack.AttackSwitch(on, on);
    }
    public void NoribaClose(int state)
    {
        if (state == 1) NoribaA.SetBool("ON", true);
        else if (state == 0) NoribaA.SetBool("ON", false);
    }
}
