/*
 * Holds one BGM_MainID chosen in the inspector, with no behaviour.
 */
using UnityEngine;

public class ChangeBgmOnDamage : MonoBehaviour
{
    public SystemManager.BGM_MainID BgmID;
}
