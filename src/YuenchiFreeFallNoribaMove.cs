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
    /// <summary>
    /// Int argument so it can be called from an animation event; 1 turns attack on, any other value
    /// off.
    /// </summary>
    public void AttackSwitch(int bl)
    {
        bool f = false;
        if (bl == 1) f = true;
        m_CarAttack.AttackSwitch(f, f);
    }
    /// <summary>
    /// Only 1 and 0 change the animator flag; other values are ignored.
    /// </summary>
    public void NoribaClose(int bl)
    {
        if (bl == 1) NoribaA.SetBool("ON", true);
        else if (bl == 0) NoribaA.SetBool("ON", false);
    }
}
